/*
 * A quick view is a named, typed snapshot of one manager view, stored as a bag of string
 * properties. TakeFromView fills that bag from the live view: the search criteria for a dynamic
 * view, or the selected item ids for a manual one. It also stores the columns and sort order when
 * the view is a ManagerView. Load and Save move the whole list of quick views to and from one XML
 * file. The file has a QuickViews root, and each QuickView element has id, name, type and
 * manager-view attributes plus one Property element per key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ICSharpCode.Core;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// A saved view of one manager view: type 1 (dynamic) keeps the view's search criteria under
    /// "Criteria", type 2 (manual) keeps the chosen items' ids, ';'-separated, under the view's id.
    /// </summary>
    public class QuickView
    {
        /// <summary>
        /// Values of Type. Any type other than Dynamic is handled as manual by TakeFromView.
        /// </summary>
        public const int Dynamic = 1;
        public const int Manual = 2;
        public const string Criteria = "Criteria";

        public QuickView(string viewId, string viewName, int type, IManagerView managerView)
        {
            // Properties start out empty. Load fills them after construction.
            ViewID = viewId;
            ViewName = viewName;
            Type = type;
            ManagerView = managerView;
            Properties = new Properties();
        }

        /// <summary>
        /// This is the quick view's own id, which the workbench makes as a new GUID. The owning
        /// view's id is ManagerView.ViewId.
        /// </summary>
        public string ViewID { get; private set; }
        public string ViewName { get; set; }
        public int Type { get; private set; }
        public IManagerView ManagerView { get; private set; }
        public Properties Properties { get; private set; }

        /// <summary>Takes the view's search criteria or its selected items, as the type says, and its columns and sort.</summary>
        public void TakeFromView()
        {
            // For example, a manual view with items "a" and "b" selected stores "a;b" under the
            // manager view's id.
            if (Type == Dynamic)
                Properties[Criteria] = ManagerView.SearchCriteria;
            else
                Properties[ManagerView.ViewId] = string.Join(";", ManagerView.SelectedItemIds.ToArray());
            // The columns and sort are kept only for views of the ManagerView class, which exposes
            // its list control. Other implementations keep only criteria or ids.
            ManagerView view = ManagerView as ManagerView;
            if (view != null)
            {
                Properties[QVProperty.Columns] = view.control.ViewColumns;
                Properties[QVProperty.SortColumn] = view.control.SortColumn;
            }
        }

        /// <summary>The quick views kept in the workspace folder, for the given manager views.</summary>
        public static List<QuickView> Load(string file, IEnumerable<IManagerView> views)
        {
            List<QuickView> quickViews = new List<QuickView>();
            // With no file yet, the result is an empty list.
            if (!File.Exists(file))
                return quickViews;
            Dictionary<string, IManagerView> byId = new Dictionary<string, IManagerView>();
            foreach (IManagerView view in views)
                byId[view.ViewId] = view;
            XmlDocument document = new XmlDocument();
            // A malformed file makes XmlDocument.Load throw, and the exception leaves this method.
            document.Load(file);
            foreach (XmlElement element in document.SelectNodes("/QuickViews/QuickView"))
            {
                IManagerView view;
                // Entries whose manager view is not among those given are skipped. Because Save
                // writes only the list it receives, such entries are not written back.
                if (!byId.TryGetValue(element.GetAttribute("managerView"), out view))
                    continue;
                QuickView quickView = new QuickView(element.GetAttribute("id"), element.GetAttribute("name"),
                    int.Parse(element.GetAttribute("type")), view);
                foreach (XmlElement property in element.SelectNodes("Property"))
                    quickView.Properties[property.GetAttribute("key")] = property.InnerText;
                quickViews.Add(quickView);
            }
            return quickViews;
        }

        public static void Save(string file, IEnumerable<QuickView> quickViews)
        {
            XmlDocument document = new XmlDocument();
            // Every save rebuilds and overwrites the whole file.
            XmlElement root = document.CreateElement("QuickViews");
            document.AppendChild(root);
            foreach (QuickView quickView in quickViews)
            {
                XmlElement element = document.CreateElement("QuickView");
                element.SetAttribute("id", quickView.ViewID);
                element.SetAttribute("name", quickView.ViewName);
                element.SetAttribute("type", quickView.Type.ToString());
                element.SetAttribute("managerView", quickView.ManagerView.ViewId);
                foreach (string key in quickView.Properties.Keys)
                {
                    XmlElement property = document.CreateElement("Property");
                    property.SetAttribute("key", key);
                    property.InnerText = quickView.Properties[key];
                    element.AppendChild(property);
                }
                root.AppendChild(element);
            }
            document.Save(file);
        }
    }
}
