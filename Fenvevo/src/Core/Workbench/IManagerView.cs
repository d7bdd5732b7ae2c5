using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// A list view of the main window, registered under /Fenvevo/Workbench/ManagerViews; the
    /// add-in file's id is its ViewId.
    /// </summary>
    public interface IManagerView
    {
        string ViewId { get; set; }
        /// <summary>The control shown in the view's tab.</summary>
        Control Control { get; }
        int DisplayItemTotalCount { get; }
        int SelectedItemCount { get; }
        List<string> SelectedItemIds { get; }
        Image DefaultViewImage { get; }
        Image ManualViewImage { get; }
        Image DynamicViewImage { get; }
        /// <summary>The criteria of the view's search, kept by a dynamic quick view.</summary>
        string SearchCriteria { get; }
        void Search(string searchCriteria);
        /// <summary>Shows a quick view's properties; null shows the whole view.</summary>
        void Select(Properties quickViewProperties);
    }
}
