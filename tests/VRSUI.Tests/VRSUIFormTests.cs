/*
 * Drives the settings window inside its own message loop. RunForm builds a form, initializes it on
 * a given engine and calls ShowForm; RunMain calls the private Main and fetches the window it
 * created from the static c_Form. In both, a 200 ms timer fires once and runs the steps on the UI
 * thread, and the steps end the loop by clicking OK or Cancel. An exception thrown in the steps is
 * kept, the loop is left with ExitThread, and the exception is rethrown after Terminate. Slider
 * and counter changes reach the engine only after a delay, so the steps pump messages for 800 ms
 * before reading the engine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CONDORCENTRALLib;
using KfxConfigIOcls;
using VRSUI;
using Xunit;

namespace VRSUI.Tests
{
    // The settings window as Main starts it (Initialize on an engine, then ShowForm), driven from a
    // timer inside its message loop; through Main itself where the host's updates or the engine's
    // store take part.
    public class VRSUIFormTests
    {
        private static readonly eCondor_SettingID Gamma = eCondor_SettingID.CSI_KLUT_GAMMA_;
        /// <summary>
        /// This id is declared in another enum and cast, so it can go through the same GetSetting
        /// calls as the others.
        /// </summary>
        private static readonly eCondor_SettingID Sensitivity = (eCondor_SettingID)eCONDORSettingID.SID_CONDOR_DISCARD_BLANKS_SENSITIVITY;

        // Each test has its own engine store.
        public VRSUIFormTests()
        {
            // xUnit builds a new instance for each test, so every test gets a fresh random store
            // path. The three RunMain calls inside one test share that path.
            Environment.SetEnvironmentVariable("CONDORENGINE_STORE", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        }

        // The program as it starts (Main), with the steps run from a timer inside its message loop.
        private static void RunMain(Action<VRSUIForm> steps)
        {
            VRSUIForm form = null;
            Exception failure = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                // Stopped on the first tick so the steps run only once, even though they pump
                // messages while the timer would keep firing.
                timer.Stop();
                form = (VRSUIForm)typeof(VRSUIForm).GetField("c_Form", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                try { steps(form); }
                catch (Exception ex) { failure = ex; Application.ExitThread(); }
            };
            timer.Start();
            // Main takes no arguments, hence the null parameter array; the call returns once the
            // window's loop ends.
            typeof(VRSUIForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            form.Terminate();
            if (failure != null)
                throw new Exception("step failed", failure);
        }

        private static void RunForm(CondorAll engine, Action<VRSUIForm> steps)
        {
            VRSUIForm form = new VRSUIForm();
            form.Initialize(engine);
            Exception failure = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                timer.Stop();
                try { steps(form); }
                catch (Exception ex) { failure = ex; Application.ExitThread(); }
            };
            timer.Start();
            form.ShowForm();
            form.Terminate();
            if (failure != null)
                throw new Exception("step failed", failure);
        }

        private static T Field<T>(object owner, string name)
        {
            // Reads a private instance field by name. If the name does not match the declaration,
            // GetField returns null and the call throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Runs pending messages every 10 ms until the time is up, so the window's timers and
            // invoked updates can run while the steps wait.
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private static void Set(CondorAll engine, eCondor_SettingID id, int value)
        {
            // SetSetting takes its value by reference as an object, so the int is boxed into a
            // local first.
            object boxed = value;
            engine.SetSetting(id, ref boxed, 0, 0);
        }

        private static int Get(CondorAll engine, eCondor_SettingID id)
        {
            return (int)engine.GetSetting(id, 0, 0);
        }

        [Fact]
        public void LicenceLevelComesFromTheEngineFlagsAndDecidesTheTabs()
        {
            CondorAll engine = new CondorAll();
            Set(engine, eCondor_SettingID.CC_Licensing_Level_Standard, 1);
            RunForm(engine, form =>
            {
                Assert.Equal(VRSUIForm.eLicenseLevel.eStandard, form.LicenseLevel);
                Assert.Null(Field<BlankPage>(form, "m_BlankPage").Tag);
                Assert.True(Field<MenuItem>(form, "EnablePlusFeaturesMenu").Visible);
                Assert.Equal(1, Field<ViewerControl>(form, "m_ViewerCtl").PrivateScanHID);

                // Each row holds the Standard flag, the Demo flag and the level expected after
                // Update. Both flags set give StandardDemo, Demo alone gives Plus, neither gives
                // Demo, and Standard alone gives Standard.
                int[,] table = { { 1, 1, (int)VRSUIForm.eLicenseLevel.eStandardDemo }, { 0, 1, (int)VRSUIForm.eLicenseLevel.ePlus },
                                 { 0, 0, (int)VRSUIForm.eLicenseLevel.eDemo }, { 1, 0, (int)VRSUIForm.eLicenseLevel.eStandard } };
                for (int i = 0; i < table.GetLength(0); i++)
                {
                    Set(engine, eCondor_SettingID.CC_Licensing_Level_Standard, table[i, 0]);
                    Set(engine, eCondor_SettingID.CC_Licensing_Level_Demo, table[i, 1]);
                    // After each pair of flags is written, Update must bring LicenseLevel in line
                    // with them.
                    form.Update(0);
                    Assert.Equal((VRSUIForm.eLicenseLevel)table[i, 2], form.LicenseLevel);
                }
                Field<Button>(form, "m_OK").PerformClick();
            });
        }

        [Fact]
        public void SliderWritesItsSettingAndCancelResetAndOkDoWhatTheySay()
        {
            CondorAll engine = new CondorAll();
            RunForm(engine, form =>
            {
                TrackBar gamma = Field<TrackBar>(Field<Clarity>(form, "m_Clarity"), "GammaSlider");
                gamma.Value = 40;
                Pump(800);
                Assert.Equal(40, Get(engine, Gamma));

                Field<Button>(form, "m_Reset").PerformClick();
                // Without any pumping, Reset has already written 0 to the engine, moved the slider
                // back and cleared Changed.
                Assert.Equal(0, Get(engine, Gamma));
                Assert.Equal(0, gamma.Value);
                Assert.False(VRSUIForm.Changed);

                gamma.Value = -30;
                Pump(800);
                Assert.Equal(-30, Get(engine, Gamma));
                Field<Button>(form, "m_Cancel").PerformClick();
            });
            // Cancel restores the value the engine held when the window opened, 0, even though -30
            // had already been sent.
            Assert.Equal(0, Get(engine, Gamma));

            // OK clicked while the change still waits for the delay: taken after it is sent.
            RunForm(engine, form =>
            {
                Field<TrackBar>(Field<Clarity>(form, "m_Clarity"), "GammaSlider").Value = 25;
                Field<Button>(form, "m_OK").PerformClick();
                // While a slider change is still pending, OK leaves the window open. The change is
                // sent first, and afterwards the engine holds 25 and the static Changed flag is
                // set.
                Assert.True(form.Visible);
            });
            Assert.Equal(25, Get(engine, Gamma));
            Assert.True(VRSUIForm.Changed);
        }

        [Fact]
        public void GammaMovedInGrayscaleTurnsAutoBrightnessOffOnScreenAndInTheEngine()
        {
            CondorAll engine = new CondorAll();
            Set(engine, eCondor_SettingID.CSI_OUT_IMAGINGMODE_TYPESPEC, 2);   // grayscale output
            // Auto brightness starts on with grayscale output, so the gamma move below must turn
            // it off.
            Set(engine, eCondor_SettingID.CSI_SYSTEM_AUTOBRIGHTNESS, 1);
            RunForm(engine, form =>
            {
                Clarity clarity = Field<Clarity>(form, "m_Clarity");
                CheckBox autoBrightness = Field<CheckBox>(clarity, "chkAutoBrightness");
                Assert.True(autoBrightness.Checked);
                Field<TrackBar>(clarity, "GammaSlider").Value = 40;
                Pump(800);
                Assert.False(autoBrightness.Checked);
                Assert.Equal(0, Get(engine, eCondor_SettingID.CSI_SYSTEM_AUTOBRIGHTNESS));
                Field<Button>(form, "m_OK").PerformClick();
            });
        }

        [Fact]
        public void BlankPageTickEnablesSensitivityAndEachRescanShowsTheEnginesVerdict()
        {
            RunMain(form =>
            {
                // Main creates its own engine, so the engine is read from the window's field
                // rather than made here.
                ICondorAll engine = Field<ICondorAll>(form, "m_CondorSettings");
                BlankPage blankPage = Field<BlankPage>(form, "m_BlankPage");
                NumericUpDown counter = Field<NumericUpDown>(blankPage, "ContentSensitivityCounter");
                Label verdict = Field<Label>(blankPage, "lblBlankPageDetermination");
                Assert.Equal(50m, counter.Value);   // engine 128 of 255
                Assert.False(counter.Enabled);

                Field<CheckBox>(blankPage, "chkEnableDeletion").Checked = true;
                Pump(300);
                Assert.True(counter.Enabled);
                counter.Value = 10;
                Pump(800);
                // The counter's 10 lands on the same 0–255 scale as the 128 noted above: 10 × 255
                // / 100 = 25.5, expected as 26.
                Assert.Equal(26, (int)engine.GetSetting(Sensitivity, 0, 0));
                Assert.Equal(StringResourceManager.getString("Info.BlankPage.PageIsBlank"), verdict.Text);
                // At a counter of 10 the verdict is blank, shown both on the page and in the
                // viewer's notification. Raising the counter to 50 below reverses the verdict.
                Assert.True(Field<Label>(Field<ViewerControl>(form, "m_ViewerCtl"), "lblBlankPageNotification").Visible);

                counter.Value = 50;
                Pump(800);
                Assert.Equal(StringResourceManager.getString("Info.BlankPage.PageIsNotBlank"), verdict.Text);
                Field<Button>(form, "m_OK").PerformClick();
            });
        }

        [Fact]
        public void AdvancedThresholdingTickEnablesItsPerformanceControls()
        {
            RunMain(form =>
            {
                Clarity clarity = Field<Clarity>(form, "m_Clarity");
                TrackBar performance = Field<TrackBar>(clarity, "AdvThreshSlider");
                // The performance slider and its counter stay disabled until advanced thresholding
                // is ticked.
                Assert.False(performance.Enabled);
                Field<CheckBox>(clarity, "chkAdvThresh").Checked = true;
                Pump(300);
                Assert.True(performance.Enabled);
                Assert.True(Field<NumericUpDown>(clarity, "AdvThreshCounter").Enabled);
                Field<Button>(form, "m_OK").PerformClick();
            });
        }

        [Fact]
        public void GammaAcceptedWithOkIsShownAtTheNextStartAndACancelledOneIsNot()
        {
            RunMain(form =>
            {
                Field<TrackBar>(Field<Clarity>(form, "m_Clarity"), "GammaSlider").Value = 40;
                Pump(800);
                Field<Button>(form, "m_OK").PerformClick();
            });
            // Each RunMain starts the program afresh on the store this test shares, so the value
            // kept by OK is read back here.
            RunMain(form =>
            {
                TrackBar gamma = Field<TrackBar>(Field<Clarity>(form, "m_Clarity"), "GammaSlider");
                Assert.Equal(40, gamma.Value);
                gamma.Value = -30;
                Pump(800);
                Field<Button>(form, "m_Cancel").PerformClick();
            });
            // The -30 set before Cancel must not have been kept, so the third start still shows
            // 40.
            RunMain(form =>
            {
                Assert.Equal(40, Field<TrackBar>(Field<Clarity>(form, "m_Clarity"), "GammaSlider").Value);
                Field<Button>(form, "m_Cancel").PerformClick();
            });
        }
    }
}
