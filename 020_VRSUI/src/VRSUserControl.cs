using System.Windows.Forms;

namespace VRSUI
{
    /// <summary>
    /// Base of the settings tabs that the form stacks under its title buttons.
    /// </summary>
    public class VRSUserControl : UserControl
    {
    }

    /// <summary>
    /// A tab with no adjustments of its own yet: it keeps the engine it is given and has nothing to
    /// send when the form's settings delay expires.
    /// </summary>
    public class EngineTab : VRSUserControl
    {
        protected CONDORCENTRALLib.ICondorAll m_Engine = null;

        public void TimerExpired(object sender, System.EventArgs e)
        {
        }

        public void Terminate()
        {
            m_Engine = null;
        }
    }

    public class SkewTab : EngineTab
    {
        private bool m_PlusLicensed = false;
        private bool m_BBHScanner = false;

        public void Initialize(CONDORCENTRALLib.ICondorAll settings, bool plusLicensed, bool bbhScanner)
        {
            m_Engine = settings;
            m_PlusLicensed = plusLicensed;
            m_BBHScanner = bbhScanner;
        }
    }

    public class NoiseTab : EngineTab
    {
        private bool m_SoftwareVRS = false;

        public void Initialize(CONDORCENTRALLib.ICondorAll settings, bool softwareVRS)
        {
            m_Engine = settings;
            m_SoftwareVRS = softwareVRS;
        }
    }

    public class ColorTab : EngineTab
    {
    }

    public class BackgroundTab : EngineTab
    {
    }

    /// <summary>
    /// The profiles tab: shows the active settings profile, which is the default one.
    /// </summary>
    public class ProfilesTab : EngineTab
    {
        private const string c_DefaultProfile = "Default";
        private readonly Label m_ActiveProfileLabel = new Label();

        public ProfilesTab()
        {
            m_ActiveProfileLabel.SetBounds(8, 8, 240, 20);
            Controls.Add(m_ActiveProfileLabel);
        }

        public string ActiveProfile
        {
            get { return c_DefaultProfile; }
        }

        public void Initialize(CONDORCENTRALLib.ICondorAll settings, VRSUIForm form)
        {
            m_Engine = settings;
            Tag = form;
            m_ActiveProfileLabel.Text = ActiveProfile;
        }

        public bool IsDefaultProfile(string profile)
        {
            return profile == c_DefaultProfile;
        }
    }
}
