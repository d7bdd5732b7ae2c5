// Stand-in for SharpDevelop's core library (ICSharpCode.Core): commands, and the menus and
// toolbars built from MenuItem and ToolbarItem codons of the add-in tree.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ICSharpCode.Core
{
    public interface ICommand
    {
        object Owner { get; set; }

        void Run();
    }

    public abstract class AbstractCommand : ICommand
    {
        public object Owner { get; set; }

        public abstract void Run();
    }

    public abstract class AbstractMenuCommand : AbstractCommand
    {
    }

    /// <summary>A menu or toolbar entry made from a codon: runs its command, follows its conditions.</summary>
    class CodonItem
    {
        readonly Codon codon;
        readonly object owner;

        CodonItem(Codon codon, object owner)
        {
            this.codon = codon;
            this.owner = owner;
        }

        internal static ToolStripItem Create(Codon codon, object owner)
        {
            string type = codon.Properties.Contains("type") ? codon.Properties["type"] : "Item";
            ToolStripItem item;
            if (type == "Separator")
                item = new ToolStripSeparator();
            else if (codon.Name == "ToolbarItem")
                item = new ToolStripButton();
            else
                item = new ToolStripMenuItem();
            item.Name = codon.Id;
            item.Tag = new CodonItem(codon, owner);
            if (type == "Separator")
                return item;
            string label = StringParser.Parse(codon.Properties["label"]);
            string tooltip = StringParser.Parse(codon.Properties["tooltip"]);
            if (codon.Name == "ToolbarItem" && codon.Properties.Contains("icon"))
                item.Image = ResourceService.GetBitmap(codon.Properties["icon"]);
            if (codon.Name == "ToolbarItem" && item.Image != null)
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;
            item.Text = label.Length > 0 ? label : tooltip;
            item.ToolTipText = tooltip.Length > 0 ? tooltip : label;
            ToolStripMenuItem menu = item as ToolStripMenuItem;
            if (type == "Menu" && menu != null)
            {
                foreach (Codon sub in codon.SubItems)
                    menu.DropDownItems.Add(Create(sub, owner));
                menu.DropDownOpening += delegate { MenuService.UpdateStatus(menu.DropDownItems); };
            }
            else if (codon.Properties.Contains("class"))
                item.Click += delegate { ((CodonItem)item.Tag).Run(); };
            return item;
        }

        void Run()
        {
            // This stub makes a new command object on every click, while SharpDevelop's menu
            // command creates its command on the first click and reuses it after that.
            ICommand command = (ICommand)codon.CreateObject();
            command.Owner = owner;
            command.Run();
        }

        internal void UpdateStatus(ToolStripItem item)
        {
            ConditionFailedAction action = codon.GetFailedAction(owner);
            item.Visible = action != ConditionFailedAction.Exclude;
            item.Enabled = action != ConditionFailedAction.Disable;
        }
    }

    public static class MenuService
    {
        public static void AddItemsToMenu(ToolStripItemCollection collection, object owner, string addInTreePath)
        {
            foreach (Codon codon in AddInTree.GetCodonsAt(addInTreePath))
                collection.Add(CodonItem.Create(codon, owner));
            UpdateStatus(collection);
        }

        public static ContextMenuStrip CreateContextMenu(object owner, string addInTreePath)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            AddItemsToMenu(menu.Items, owner, addInTreePath);
            menu.Opening += delegate { UpdateStatus(menu.Items); };
            return menu;
        }

        /// <summary>Shows, hides, enables and disables the items as their conditions say now.</summary>
        public static void UpdateStatus(ToolStripItemCollection collection)
        {
            foreach (ToolStripItem item in collection)
            {
                CodonItem codonItem = item.Tag as CodonItem;
                if (codonItem != null)
                    codonItem.UpdateStatus(item);
            }
        }
    }
}
