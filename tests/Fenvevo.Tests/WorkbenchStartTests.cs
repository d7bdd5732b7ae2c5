/*
 * Checks the started workbench against its add-in file: the main menu and manager views are built
 * in the tree's order, each activator owns the window, the Output menu follows the shown view, and
 * a failing command is reported in a message box without closing the window. All three tests share
 * the fixture's one window, so a test that changes a setting puts it back before it ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workbench;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
    /// <summary>
    /// Joins the collection whose fixture starts the workbench once; xUnit hands that same fixture
    /// to every test class in the collection.
    /// </summary>
    [Collection("Workbench")]
    public class WorkbenchStartTests
    {
        readonly WorkbenchFixture workbench;

        public WorkbenchStartTests(WorkbenchFixture workbench)
        {
            this.workbench = workbench;
        }

        [Fact]
        public void StartBuildsTheMenusFromTheAddInFileAndHandsTheActivatorsTheWindow()
        {
            WorkbenchForm form = workbench.Form;
            string[] menuIds = AddInTree.GetCodonsAt(WorkbenchForm.MainMenuPath).Select(codon => codon.Id).ToArray();
            Assert.NotEmpty(menuIds);
            // The comparison is in order, so item Names must match codon ids one for one, and a
            // missing, extra or reordered item fails.
            Assert.Equal(menuIds, form.MainMenu.Items.Cast<ToolStripItem>().Select(item => item.Name));
            Assert.NotEmpty(Program.Activators);
            Assert.All(Program.Activators, activator => Assert.Same(form, activator.Owner));
            Assert.Equal(AddInTree.GetCodonsAt(WorkbenchForm.ManagerViewsPath).Select(codon => codon.Id), form.ManagerViews.Select(view => view.ViewId));
        }

        [Fact]
        public void TheOutputMenuShowsWhileAHostViewIsShownAndNotOnTheAccountViews()
        {
            WorkbenchForm form = workbench.Form;
            ToolStripItem output = form.MainMenu.Items["Output"];
            workbench.Show(form.ManagerViews.Single(view => view.ViewId == "hostView"));
            // Pumps instead of asserting at once, because the menu's availability changes only
            // after the invoked events have run.
            WorkbenchFixture.PumpUntil(() => output.Available);
            workbench.Show(form.ManagerViews.Single(view => view.ViewId == "Accounts"));
            WorkbenchFixture.PumpUntil(() => !output.Available);
        }

        [Fact]
        public void AnExceptionInACommandIsShownAndTheMainWindowStaysOpen()
        {
            WorkbenchForm form = workbench.Form;
            string folder = Configuration.WorkspaceDirectory, caption = null, message = null;
            ToolStripMenuItem workspace = (ToolStripMenuItem)form.MainMenu.Items["Workspace"];
            ToolStripItem clearOut = workspace.DropDownItems["ClearOut"];
            // Clear Out Data fails: the workspace named has no database
            Configuration.WorkspaceDirectory = Path.Combine(folder, "missing");
            try
            {
                // The drop-down is opened first so the click below lands on a shown strip, as a
                // user's click would.
                workspace.ShowDropDown();
                Dialogs.Answer(() => Click(workspace.DropDown, clearOut), box =>
                {
                    caption = box.Text;
                    message = Dialogs.Text(box);
                    box.Close();
                });
            }
            finally
            {
                // Restored in finally so the later tests on the shared workbench see its real
                // workspace, even when the click or the answer throws.
                Configuration.WorkspaceDirectory = folder;
            }
            Assert.Equal(form.ApplicationName, caption);
            Assert.NotEmpty(message);
            Assert.True(form.Visible);
            Assert.False(form.IsDisposed);
        }

        /// <summary>A left click on the item, as the window's messages bring it (Mono's XplatUI).</summary>
        static void Click(Control strip, ToolStripItem item)
        {
            Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            // The centre of the item is packed into the message's lParam, with y in the high word
            // and x in the low word. For example, Bounds X 10, Width 40, Y 2 and Height 20 give x
            // 30 and y 12, so the value is (12 << 16) | 30.
            IntPtr position = (IntPtr)((item.Bounds.Y + item.Bounds.Height / 2) << 16 | (item.Bounds.X + item.Bounds.Width / 2));
            // Only the button-down message carries wParam 1, the left-button flag; the move and
            // button-up messages pass 0.
            foreach (int message in new[] { 0x200, 0x201, 0x202 }) // WM_MOUSEMOVE, WM_LBUTTONDOWN, WM_LBUTTONUP
                xplatUI.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
                    .Invoke(null, new object[] { strip.Handle, Enum.ToObject(msg, message), (IntPtr)(message == 0x201 ? 1 : 0), position });
        }
    }
}
