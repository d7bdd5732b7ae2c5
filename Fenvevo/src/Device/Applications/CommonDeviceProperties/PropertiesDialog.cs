/*
 * Builds a modal Properties dialog for the selected devices out of the sections registered in the
 * add-in tree. Every section gets its Owner and then the same property table, and only after that
 * is its panel measured and stacked in a scrolling area above a button bar. OK first asks every
 * section for an error; saving starts only when none has one, and the dialog then closes with OK.
 * PropertiesCommand opens the dialog for the active view's selection, and does nothing when that
 * selection is empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using ICSharpCode.Core;

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// A section of the devices' Properties dialog, registered under
    /// /Fenvevo/Workbench/PropertiesSections. It is given "deviceid" (one device) or
    /// "deviceidlist" (a List&lt;string&gt;, several), and shows its SectionPanel.
    /// </summary>
    public interface IPropertiesSection
    {
        /// <summary>The dialog (a Form).</summary>
        object Owner { get; set; }
        Panel SectionPanel { get; }
        /// <summary>
        /// The constructor calls this once, after setting Owner and before reading SectionPanel's
        /// size.
        /// </summary>
        void SetProperties(IDictionary prop);
        /// <summary>Why the section's values can't be saved; null where they can.</summary>
        string GetErrorMessage();
        bool Save();
    }

    /// <summary>The Properties of the selected devices: the registered sections, one under the other; OK saves each.</summary>
    public class PropertiesDialog : Form
    {
        public const string SectionsPath = "/Fenvevo/Workbench/PropertiesSections";
        readonly List<IPropertiesSection> sections;

        public PropertiesDialog(List<string> deviceIds)
        {
            Name = "PropertiesDialog";
            // With one device the title is its DISPLAY_NAME, or its id when that is null; with
            // three devices it reads "Properties - 3 devices".
            Text = deviceIds.Count == 1 ? "Properties - " + (Data.DeviceInfoData.DeviceInfoMemoryDB.GetPropertyByColumnName(deviceIds[0], "DISPLAY_NAME") ?? deviceIds[0])
                : "Properties - " + deviceIds.Count + " devices";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            Panel content = new Panel { Name = "Sections", Dock = DockStyle.Fill, AutoScroll = true };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            // DialogResult is None so that a click alone doesn't close the dialog; Save sets OK
            // only after every check has passed.
            Button ok = new Button { Name = "OK", Text = "OK", Anchor = AnchorStyles.Top | AnchorStyles.Right, DialogResult = DialogResult.None };
            Button cancel = new Button { Name = "Cancel", Text = "Cancel", Anchor = AnchorStyles.Top | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            ok.Click += delegate { Save(); };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            // Docking runs from the last control added, so the bottom button bar is placed first
            // and the content fills whatever space is left.
            Controls.Add(content);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Hashtable properties = new Hashtable();
            if (deviceIds.Count == 1)
                properties["deviceid"] = deviceIds[0];
            else
                properties["deviceidlist"] = deviceIds;
            int width = 300, height = 0;
            sections = AddInTree.BuildItems<IPropertiesSection>(SectionsPath, this);
            foreach (IPropertiesSection section in sections)
            {
                section.Owner = this;
                section.SetProperties(properties);
                width = System.Math.Max(width, section.SectionPanel.Width);
                height += section.SectionPanel.Height;
                // Each panel docked at the top and brought to the front lands below the ones
                // before it, so the sections appear in add-in tree order.
                section.SectionPanel.Dock = DockStyle.Top;
                content.Controls.Add(section.SectionPanel);
                section.SectionPanel.BringToFront();
            }
            // The width is at least 300 and gets 16 more; the height is capped at 600 and
            // AutoScroll shows the rest. Panels 250 and 400 high give 600 + 40 = 640.
            ClientSize = new Size(width + 16, System.Math.Min(height, 600) + buttons.Height);
            // The buttons are right-aligned with 8 px gaps: at a width of 316, OK sits at x 150
            // and Cancel at x 233.
            ok.SetBounds(ClientSize.Width - 166, 8, 75, 24);
            cancel.SetBounds(ClientSize.Width - 83, 8, 75, 24);
        }

        void Save()
        {
            // Checks every section before any of them saves. The first error is shown and the
            // dialog stays open.
            foreach (IPropertiesSection section in sections)
            {
                string message = section.GetErrorMessage();
                if (message != null)
                {
                    MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            foreach (IPropertiesSection section in sections)
                section.Save();
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>Properties of the devices selected in the shown view.</summary>
    public class PropertiesCommand : AbstractKMToolCommand
    {
        public override void Run()
        {
            List<string> deviceIds = WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds;
            if (deviceIds.Count == 0)
                return;
            using (PropertiesDialog dialog = new PropertiesDialog(deviceIds))
                dialog.ShowDialog(WorkbenchForm.Instance);
        }
    }
}
