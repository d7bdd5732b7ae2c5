/*
 * Edits one device's accounting settings in place. The controller carries the device model, the
 * AccountsDeviceValue and the flags. The form reads the value's properties into its controls,
 * partly by reflection on property names. When it closes with OK, it writes them back into the
 * same object, so the caller sees the edits through controller.Value. Any other close leaves the
 * value unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Account.Controllers.AccountController.ModelHandling;
using Fenvevo.Account.Controllers.AccountController.ValueObjects;
using Fenvevo.Device.Applications.CommonDeviceProperties;

namespace Fenvevo.Account.Applications.DeviceAccountingSettings
{
    /// <summary>
    /// The accounting settings a form edits, for a device model: what the model has (the main
    /// account mode only where it supports it) and the values, written back on Apply.
    /// </summary>
    public class DeviceAccountingSettingsPropertyController
    {
        /// <summary>
        /// Nothing is checked here, and model may be null.
        /// </summary>
        public DeviceAccountingSettingsPropertyController(AccountModel model, AccountsDeviceValue value, bool editable, bool multiSet, string deviceId)
        {
            Model = model;
            Value = value;
            Editable = editable;
            MultiSet = multiSet;
            DeviceId = deviceId;
        }

        public AccountModel Model { get; private set; }

        public AccountsDeviceValue Value { get; private set; }

        public bool Editable { get; private set; }

        /// <summary>The settings go to the multi-set's destinations, not to one device.</summary>
        public bool MultiSet { get; private set; }

        public string DeviceId { get; private set; }

        /// <summary>
        /// A null Model counts as support, so with no model the main account mode stays editable as
        /// long as Editable is true.
        /// </summary>
        public bool HasAccountModeMain
        {
            get { return Model == null || Model.Support_AccountModeMain; }
        }
    }
}

namespace Fenvevo.Account.Applications.DeviceAccountingSettings.Gui
{
    /// <summary>Edits a device's accounting settings (the controller's value, in place on OK).</summary>
    public class DeviceAccountingSettingsForm : Form
    {
        /// <summary>
        /// Each name must be a property of AccountsDeviceValue, because the form reads and writes
        /// these by reflection. The property types must be enums, because the write-back uses
        /// Enum.ToObject with the property's type.
        /// </summary>
        static readonly string[] numbers = { "AccountModeMain", "ManagementType", "ErrorReport", "ErrorCancel", "PrintPermittion" };
        readonly DeviceAccountingSettingsPropertyController controller;
        readonly Dictionary<string, NumericUpDown> numberBoxes = new Dictionary<string, NumericUpDown>();
        readonly ComboBox accountMode = new ComboBox { Name = "AccountMode", DropDownStyle = ComboBoxStyle.DropDownList };
        readonly CheckBox balanceTotal = new CheckBox { Name = "BalancePattern" };
        /// <summary>
        /// The media lists are edited as comma-separated text.
        /// </summary>
        readonly TextBox mediaTypes = new TextBox { Name = "MediaType" }, mediaSizes = new TextBox { Name = "MediaSize" };

        public DeviceAccountingSettingsForm(DeviceAccountingSettingsPropertyController controller, Form parent, bool multiSet)
        {
            this.controller = controller;
            AccountsDeviceValue value = controller.Value;
            Text = LocalizeManager.GetLocalized("acc_settings_caption");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(420, 330);
            // y is the top of the next row, and Row moves it down 30 each time. After the nine
            // rows, y is 12 + 9 × 30 = 282, so the buttons sit at 290 and end at 315, inside the
            // 330 height.
            int y = 12;
            foreach (string name in numbers)
            {
                // The box allows -1 to 99. If the stored value converts to a number outside that
                // range, setting Value throws.
                NumericUpDown box = new NumericUpDown { Name = name, Minimum = -1, Maximum = 99, Value = Convert.ToInt32(typeof(AccountsDeviceValue).GetProperty(name).GetValue(value)) };
                // The main account mode box is also disabled when the model does not support that
                // mode.
                box.Enabled = controller.Editable && (name != "AccountModeMain" || controller.HasAccountModeMain);
                Row(name, box, ref y);
                numberBoxes[name] = box;
            }
            accountMode.Items.AddRange(Enum.GetNames(typeof(accountModes)));
            // If the mode's name is not among the items, nothing is selected, and on OK the stored
            // mode is kept.
            accountMode.SelectedItem = value.AccountMode.ToString();
            Row("AccountMode", accountMode, ref y);
            // The box only tells AccountingTotal from everything else. On OK, unchecked writes 0,
            // so any other pattern is saved as 0.
            balanceTotal.Checked = value.BalancePattern == balancePatterns.AccountingTotal;
            Row("BalancePattern", balanceTotal, ref y);
            // A null list is shown as empty text, and on OK it becomes an empty list.
            mediaTypes.Text = string.Join(", ", value.MediaType ?? new List<string>());
            Row("MediaType", mediaTypes, ref y);
            mediaSizes.Text = string.Join(", ", value.MediaSize ?? new List<string>());
            Row("MediaSize", mediaSizes, ref y);
            accountMode.Enabled = balanceTotal.Enabled = mediaTypes.Enabled = mediaSizes.Enabled = controller.Editable;
            // The buttons' DialogResult closes the dialog, and OnFormClosed then copies the
            // controls back into the value.
            Button ok = new Button { Name = "ok", Text = LocalizeManager.GetLocalized("OK"), DialogResult = DialogResult.OK, Bounds = new Rectangle(252, y + 8, 75, 25) };
            Button cancel = new Button { Text = LocalizeManager.GetLocalized("Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(333, y + 8, 75, 25) };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { ok, cancel });
        }

        /// <summary>
        /// Places a localized label on the left and the control at x 190, then moves y on by one
        /// row. For example, "ErrorReport" takes the label text "acc_settings_ErrorReport".
        /// </summary>
        void Row(string name, Control box, ref int y)
        {
            Controls.Add(new Label { Text = LocalizeManager.GetLocalized("acc_settings_" + name), Bounds = new Rectangle(12, y + 3, 170, 20) });
            box.SetBounds(190, y, 218, 22);
            Controls.Add(box);
            y += 30;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                AccountsDeviceValue value = controller.Value;
                foreach (KeyValuePair<string, NumericUpDown> box in numberBoxes)
                {
                    // the typed text is taken (validated) first: Mono's Value may not have it yet
                    typeof(UpDownBase).GetMethod("ValidateEditText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box.Value, null);
                    System.Reflection.PropertyInfo property = typeof(AccountsDeviceValue).GetProperty(box.Key);
                    // The decimal is cast to int, then turned into the property's enum. For
                    // example, 3 becomes the member whose value is 3, and Enum.ToObject does not
                    // check that such a member is defined.
                    property.SetValue(value, Enum.ToObject(property.PropertyType, (int)box.Value.Value));
                }
                if (accountMode.SelectedItem != null)
                    value.AccountMode = (accountModes)Enum.Parse(typeof(accountModes), (string)accountMode.SelectedItem);
                value.BalancePattern = balanceTotal.Checked ? balancePatterns.AccountingTotal : 0;
                // Empty parts are dropped, so "A4, , Letter" is saved as ["A4", "Letter"].
                value.MediaType = mediaTypes.Text.Split(',').Select(m => m.Trim()).Where(m => m.Length > 0).ToList();
                value.MediaSize = mediaSizes.Text.Split(',').Select(m => m.Trim()).Where(m => m.Length > 0).ToList();
            }
            base.OnFormClosed(e);
        }
    }
}
