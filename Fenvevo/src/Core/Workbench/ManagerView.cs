using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// Base of the manager views over a list control: the workbench shows the control in a tab and
    /// asks it for the selection; a manual quick view of it keeps the items' ids.
    /// </summary>
    public abstract class ManagerView : IManagerView
    {
        internal ManagerViewControl control;
        string viewId;

        protected ManagerView()
        {
            CreateContentView();
        }

        protected abstract void CreateContentView();

        public string ViewId
        {
            get { return viewId; }
            set
            {
                viewId = value;
                control.ViewId = value;
            }
        }

        public Control Control
        {
            get { return control; }
        }

        public int DisplayItemTotalCount
        {
            get { return control.TotalCount; }
        }

        public int SelectedItemCount
        {
            get { return control.SelectedCount; }
        }

        public List<string> SelectedItemIds
        {
            get { return control.GetSelectedItemIds(); }
        }

        public abstract Image ManualViewImage { get; }

        public abstract Image DynamicViewImage { get; }

        public abstract Image DefaultViewImage { get; }

        /// <summary>
        /// Filters the view's rows by the criteria (a filter expression of its columns, as
        /// "OS_INFO like '*Windows 7*'"); views that search their data themselves override it.
        /// </summary>
        public virtual void Search(string searchCriteria)
        {
            control.SearchCriteria = searchCriteria;
            WorkbenchForm.Instance.SetQuickViewChanged(true);
        }

        public virtual string SearchCriteria
        {
            get { return control.SearchCriteria; }
        }

        /// <summary>
        /// Clears the quick filter; a view whose search is the row filter gets its dynamic quick
        /// view's criteria back.
        /// </summary>
        public virtual void Select(Properties quickViewProperties)
        {
            bool filterSearch = GetType().GetMethod("Search").DeclaringType == typeof(ManagerView);
            control.QuickSearchText = string.Empty;
            control.SearchCriteria = quickViewProperties != null && filterSearch
                ? quickViewProperties[QuickView.Criteria] : string.Empty;
        }

        public virtual bool IsRemoveFromViewEnabled
        {
            get { return false; }
        }

        /// <summary>Takes the selected items out of the shown manual quick view.</summary>
        public void RemoveFromView()
        {
            QuickView quickView = WorkbenchForm.Instance.SelectedQuickView;
            if (quickView == null || !IsRemoveFromViewEnabled)
                return;
            List<string> ids = new List<string>(quickView.Properties[ViewId].Split(';'));
            foreach (string id in SelectedItemIds)
                ids.Remove(id);
            quickView.Properties[ViewId] = string.Join(";", ids.ToArray());
            WorkbenchForm.Instance.SaveQuickViews();
            Select(quickView.Properties);
        }

        public void SetSelectedItems(List<string> ids)
        {
            control.SetSelectedItems(ids);
        }

        public void ShowSelectionString()
        {
            control.ShowSelectionString();
        }
    }
}
