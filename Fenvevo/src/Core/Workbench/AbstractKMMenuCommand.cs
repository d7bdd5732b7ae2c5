using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
    /// <summary>Base of the commands that the add-in tree puts into menus.</summary>
    public abstract class AbstractKMMenuCommand : AbstractMenuCommand
    {
    }

    /// <summary>Base of the commands that the add-in tree puts into the toolbar.</summary>
    public abstract class AbstractKMToolCommand : AbstractMenuCommand
    {
    }
}
