using System.Linq;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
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
            Assert.Equal(menuIds, form.MainMenu.Items.Cast<ToolStripItem>().Select(item => item.Name));
            Assert.NotEmpty(Program.Activators);
            Assert.All(Program.Activators, activator => Assert.Same(form, activator.Owner));
            Assert.Equal(AddInTree.GetCodonsAt(WorkbenchForm.ManagerViewsPath).Select(codon => codon.Id), form.ManagerViews.Select(view => view.ViewId));
        }
    }
}
