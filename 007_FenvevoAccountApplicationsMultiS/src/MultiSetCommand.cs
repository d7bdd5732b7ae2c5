/*
 * Lets the user pick a copier built from the add-in tree, pick where its settings come from (a
 * managed accounting device, a file, or nothing for new settings), and send them to checked
 * devices and/or a file. MultiSetCommand opens the form modally over the workbench, and the
 * account view's selected ids preselect the source device and the destinations. View and Edit and
 * Copy both start with SetSource, which loads the source into the copier once and sets sourceSet.
 * Any change to the copier or the source choice clears sourceSet and edited, so the next action
 * reloads. SetDestinations then gives the copier the checked ids, their model and the output file
 * before it edits or copies.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Account.Applications.MultiSet.Copiers;
using Fenvevo.Account.Data.AccountInfoData;
using Fenvevo.Core.Workbench;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.CommonMultiSet.Copiers;
using ICSharpCode.Core;

namespace Fenvevo.Account.Applications.MultiSet
{
    /// <summary>Multi-Set on the accounting devices: the selected devices are offered as source and destinations.</summary>
    public class MultiSetCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            // The using block disposes the form once the modal dialog closes. SelectedIds decides
            // which devices start as the source and which start checked as destinations.
            using (MultiSetForm form = new MultiSetForm(AccountInfo.AccountInfo.Instance.SelectedIds))
                form.ShowDialog(WorkbenchForm.Instance);
        }
    }

    /// <summary>
    /// Runs a copier registered under /Fenvevo/AccountInfo/MultiSet/Copiers: its source (a managed
    /// device, a template file or nothing), View and Edit, and the copy to the checked devices
    /// and/or a file.
    /// </summary>
    public class MultiSetForm : Form
    {
        public const string CopiersPath = "/Fenvevo/AccountInfo/MultiSet/Copiers";

        /// <summary>
        /// List entry that pairs an id (a copier name or a device id) with its display text. The
        /// combo and list boxes show items through ToString, so it returns that text.
        /// </summary>
        sealed class Item
        {
            public string Id, Text;

            public override string ToString()
            {
                return Text;
            }
        }

        readonly ComboBox copiers = new ComboBox { Name = "copiers", DropDownStyle = ComboBoxStyle.DropDownList };
        readonly RadioButton fromDevice = new RadioButton { Name = "fromDevice", Checked = true }, fromFile = new RadioButton { Name = "fromFile" }, fromNew = new RadioButton { Name = "fromNew" };
        readonly ComboBox sourceDevice = new ComboBox { Name = "sourceDevice", DropDownStyle = ComboBoxStyle.DropDownList };
        readonly TextBox sourceFile = new TextBox { Name = "sourceFile" }, destinationFile = new TextBox { Name = "destinationFile" };
        readonly CheckedListBox destinations = new CheckedListBox { Name = "destinations", CheckOnClick = true };
        readonly CheckBox toFile = new CheckBox { Name = "toFile" }, deletePrevious = new CheckBox { Name = "deletePrevious" };
        /// <summary>
        /// sourceSet means the copier already holds the current source, so SetSource skips reading
        /// it again. edited means View and Edit has run since the last change, so Copy does not
        /// open it a second time for new settings.
        /// </summary>
        bool sourceSet, edited;

        public MultiSetForm(List<string> selectedIds)
        {
            Text = LocalizeManager.GetLocalized("tool_multiset_prop");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(500, 430);
            // Each copier's Name is both the item id and the localization key for its text. The
            // instances built here only fill the list; Copier builds its own.
            foreach (AccountBaseCopier copier in AddInTree.BuildItems<AccountBaseCopier>(CopiersPath, this))
                copiers.Items.Add(new Item { Id = copier.Name, Text = LocalizeManager.GetLocalized(copier.Name) });
            // Only devices whose DEV_MANAGE column is 1 are listed. The text is the display name
            // followed by the IP address and model in parentheses.
            List<Item> devices = AccountInfoMemoryDB.GetAccountingDevices().Select(AccountInfoDBConstant.DEV_MANAGE + " = 1")
                .Select(row => new Item { Id = (string)row[AccountInfoDBConstant.DEVICE_ID],
                    Text = row[AccountInfoDBConstant.DEV_DISPLAYNAME] + " (" + row[AccountInfoDBConstant.DEV_IPADDRESS] + ", " + row[AccountInfoDBConstant.DEV_MODELNAME] + ")" }).ToList();
            sourceDevice.Items.AddRange(devices.ToArray());
            // The first listed device whose id is among the selected ids becomes the source. When
            // no selected device is listed, SelectedItem is null and no source device is chosen.
            sourceDevice.SelectedItem = devices.FirstOrDefault(d => selectedIds.Contains(d.Id));
            // Every other selected device starts checked, so with selected ids A and B, A is the
            // source and only B is checked as a destination.
            foreach (Item device in devices)
                destinations.Items.Add(device, selectedIds.Contains(device.Id) && device != sourceDevice.SelectedItem);

            Add(new Label { Text = LocalizeManager.GetLocalized("multiset_copier") }, 12, 12, 120);
            Add(copiers, 140, 10, 348);
            Add(new Label { Text = LocalizeManager.GetLocalized("multiset_source") }, 12, 44, 476);
            Add(fromDevice, 24, 66, 110);
            fromDevice.Text = LocalizeManager.GetLocalized("multiset_from_device");
            Add(sourceDevice, 140, 66, 348);
            Add(fromFile, 24, 96, 110);
            fromFile.Text = LocalizeManager.GetLocalized("multiset_from_file");
            Add(sourceFile, 140, 96, 268);
            Add(Button("browseSource", "multiset_browse", BrowseSource), 414, 94, 74);
            Add(fromNew, 24, 126, 300);
            fromNew.Text = LocalizeManager.GetLocalized("multiset_new");
            Add(Button("viewAndEdit", "multiset_view_edit", ViewAndEdit), 338, 124, 150);
            Add(new Label { Text = LocalizeManager.GetLocalized("multiset_destinations") }, 12, 160, 476);
            Add(destinations, 24, 182, 464);
            destinations.Height = 120;
            Add(toFile, 24, 312, 110);
            toFile.Text = LocalizeManager.GetLocalized("multiset_to_file");
            Add(destinationFile, 140, 312, 268);
            Add(Button("browseDestination", "multiset_browse", BrowseDestination), 414, 310, 74);
            Add(deletePrevious, 24, 342, 464);
            deletePrevious.Text = LocalizeManager.GetLocalized("multiset_delete_previous");
            Add(Button("copy", "multiset_copy", Copy), 332, 392, 75);
            Button close = Button("close", "Close", delegate { Close(); });
            Add(close, 413, 392, 75);
            CancelButton = close;

            // Changing the copier shows the delete-previous option only for copiers that implement
            // IAddableSettingsCopier, and makes the newly chosen copier load the source again.
            copiers.SelectedIndexChanged += delegate
            {
                deletePrevious.Visible = Copier is IAddableSettingsCopier;
                sourceSet = edited = false;
            };
            // Any change of a source option's text or of the chosen source path invalidates the
            // loaded source and any edit made on it.
            foreach (Control control in new Control[] { fromDevice, fromFile, fromNew, sourceDevice, sourceFile })
                control.TextChanged += delegate { sourceSet = edited = false; };
            // Checking fromNew needs no handler of its own, because it unchecks fromDevice or
            // fromFile and their CheckedChanged handler runs.
            fromDevice.CheckedChanged += delegate { sourceSet = edited = false; };
            fromFile.CheckedChanged += delegate { sourceSet = edited = false; };
            sourceDevice.SelectedIndexChanged += delegate { sourceSet = edited = false; };
            // Setting index 0 raises SelectedIndexChanged, which sets the delete-previous
            // visibility for the first copier. With no copiers the index stays -1 and Copier
            // returns null.
            copiers.SelectedIndex = copiers.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// Cached copier instance that Copier returns while the same copier stays chosen.
        /// </summary>
        AccountBaseCopier copier;

        /// <summary>A new instance of the chosen copier, kept until another is chosen.</summary>
        AccountBaseCopier Copier
        {
            get
            {
                // Builds the copiers again only when the chosen name differs from the cached
                // copier's Name. The source and destinations already loaded therefore carry over
                // between View and Edit and Copy. First throws if no built copier has that name;
                // null is returned when nothing is chosen.
                Item chosen = (Item)copiers.SelectedItem;
                if (chosen != null && (copier == null || copier.Name != chosen.Id))
                    copier = AddInTree.BuildItems<AccountBaseCopier>(CopiersPath, this).First(c => c.Name == chosen.Id);
                return copier;
            }
        }

        /// <summary>
        /// Places the control at x, y with the given width, keeps its default height, and adds it
        /// to the form.
        /// </summary>
        void Add(Control control, int x, int y, int width)
        {
            control.Location = new Point(x, y);
            control.Width = width;
            Controls.Add(control);
        }

        static Button Button(string name, string key, System.EventHandler click)
        {
            Button button = new Button { Name = name, Text = LocalizeManager.GetLocalized(key) };
            button.Click += click;
            return button;
        }

        void Warn(string key)
        {
            MessageBox.Show(this, LocalizeManager.GetLocalized(key), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Choosing a file sets the path text, which clears sourceSet through TextChanged, and
        /// switches the source option to file.
        /// </summary>
        void BrowseSource(object sender, System.EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = LocalizeManager.GetLocalized(Copier.SourceFileFilter) })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    sourceFile.Text = dialog.FileName;
                    fromFile.Checked = true;
                }
        }

        /// <summary>
        /// The chosen path is only used when toFile is checked, so picking a file also checks it.
        /// </summary>
        void BrowseDestination(object sender, System.EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = Copier.DestinationFileFilter })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    destinationFile.Text = dialog.FileName;
                    toFile.Checked = true;
                }
        }

        /// <summary>Reads the chosen source into the copier once; false (after a warning) when it can't be.</summary>
        bool SetSource()
        {
            // A source that is already loaded is not read again. Repeated View and Edit or Copy
            // calls therefore work on the same loaded settings and keep any edits.
            if (sourceSet)
                return true;
            try
            {
                if (fromDevice.Checked)
                {
                    Item device = (Item)sourceDevice.SelectedItem;
                    // No chosen device and a device the copier can't read from give the same
                    // warning.
                    if (device == null || !Copier.IsSupportedAsSourceDevice(device.Id))
                    {
                        Warn("multiset_source_not_supported");
                        return false;
                    }
                    Copier.SetSourceDevice(device.Id);
                }
                else if (fromFile.Checked)
                {
                    // Only a path whose extension is .xml, in any case, is checked against the
                    // copier's file type; other paths go straight to SetSourceFile. For example,
                    // settings.XML that fails IsCorrectFileType gives a warning, while
                    // settings.dat is passed on unchecked.
                    if (Path.GetExtension(sourceFile.Text).ToLower() == ".xml" && !Copier.IsCorrectFileType(sourceFile.Text))
                    {
                        Warn("wrongSourceFile");
                        return false;
                    }
                    Copier.SetSourceFile(sourceFile.Text);
                }
                else
                    Copier.SetSourceDevice(null);
            }
            catch (SourceCommunicationException)
            {
                // Only a SourceCommunicationException becomes a warning. Other exceptions pass to
                // the caller and leave sourceSet false.
                Warn("multiset_source_failed");
                return false;
            }
            // Assigns sourceSet and returns true in one step.
            return sourceSet = true;
        }

        List<string> SetDestinations()
        {
            List<string> ids = destinations.CheckedItems.Cast<Item>().Select(d => d.Id).ToList();
            // The destination model comes from the first checked device. With none checked it
            // falls back to the source device when reading from a device, and otherwise to null.
            // For example, with B and C checked, B's model name is the destination type even if C
            // has another model.
            string modelOf = ids.Count > 0 ? ids[0] : fromDevice.Checked && sourceDevice.SelectedItem != null ? ((Item)sourceDevice.SelectedItem).Id : null;
            Copier.SetDestinationType(modelOf == null ? null : AccountInfo.AccountInfo.Instance.GetPropertyById(modelOf, AccountInfoDBConstant.DEV_MODELNAME));
            Copier.SetDestinationDevices(ids);
            // The path text is passed only when toFile is checked; otherwise the copier gets null.
            Copier.SetDestinationFile(toFile.Checked ? destinationFile.Text : null);
            return ids;
        }

        void ViewAndEdit(object sender, System.EventArgs e)
        {
            if (!SetSource())
                return;
            SetDestinations();
            Copier.ViewAndEdit();
            // Marks the loaded source as edited, so Copy won't open the editor again for new
            // settings.
            edited = true;
        }

        void Copy(object sender, System.EventArgs e)
        {
            if (!SetSource())
                return;
            List<string> ids = SetDestinations();
            // The checks run in order: a destination device or file is needed, then the source
            // must be supported, then the checked devices must be supported (only when there are
            // any). Each failure warns and copies nothing.
            if (ids.Count == 0 && !toFile.Checked)
                Warn("multiset_no_destination");
            else if (!Copier.IsSupportedBySource)
                Warn("multiset_source_not_supported");
            else if (ids.Count > 0 && !Copier.IsSupportedByDestination)
                Warn("multiset_destination_not_supported");
            else
            {
                // New settings are opened in View and Edit first when that hasn't run since the
                // last change. In that call SetSource returns at once and SetDestinations sets the
                // same values again.
                if (fromNew.Checked && !edited)
                    ViewAndEdit(sender, e);
                // The delete-previous flag is read from the checkbox only at copy time.
                if (Copier is IAddableSettingsCopier)
                    ((IAddableSettingsCopier)Copier).DeletePreviousSettings = deletePrevious.Checked;
                // PreCopy runs right before each Copy.
                Copier.PreCopy();
                Copier.Copy();
            }
        }
    }
}
