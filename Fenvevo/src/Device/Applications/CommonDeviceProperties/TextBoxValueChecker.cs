using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fenvevo.Device.Applications.CommonDeviceProperties.CharSets;

namespace Fenvevo.Device.Applications.CommonDeviceProperties.CharSets
{
    /// <summary>The characters a TextBoxValueCharSetChecker allows.</summary>
    public enum CharPatterns
    {
        /// <summary>Any character but control characters.</summary>
        Default,
        /// <summary>The digits 0-9.</summary>
        Digits
    }
}

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>
    /// A rule for the text of the text boxes registered with it. CheckAllAndAlarm checks each box;
    /// a box that fails gets ValueDescription beside it (an error icon with its tooltip) and the focus.
    /// </summary>
    public abstract class TextBoxValueChecker
    {
        readonly List<TextBox> textBoxes = new List<TextBox>();
        readonly ErrorProvider alarms = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        public virtual string ValueDescription
        {
            get { return LocalizeManager.GetLocalized("incorrectValue"); }
        }

        public abstract bool CheckValue(string value);

        public void RegisterTextBox(TextBox textBox)
        {
            textBoxes.Add(textBox);
        }

        /// <summary>Whether every registered box passes; unless silent, the failing ones are marked and the first takes the focus.</summary>
        public bool CheckAllAndAlarm(bool silent)
        {
            bool passed = true;
            foreach (TextBox box in textBoxes)
            {
                bool ok = CheckValue(box.Text);
                if (!silent)
                {
                    alarms.SetError(box, ok ? string.Empty : ValueDescription);
                    if (!ok && passed)
                        box.Focus();
                }
                passed &= ok;
            }
            return passed;
        }
    }

    /// <summary>Text, not empty, of the characters of a pattern only.</summary>
    public class TextBoxValueCharSetChecker : TextBoxValueChecker
    {
        readonly CharPatterns pattern;
        bool empty;

        public TextBoxValueCharSetChecker(CharPatterns pattern)
        {
            this.pattern = pattern;
        }

        public override string ValueDescription
        {
            get { return LocalizeManager.GetLocalized(empty ? "empty_value" : "invalid_chars_" + pattern); }
        }

        public override bool CheckValue(string value)
        {
            empty = string.IsNullOrEmpty(value);
            return !empty && value.All(c => pattern == CharPatterns.Digits ? c >= '0' && c <= '9' : !char.IsControl(c));
        }
    }

    /// <summary>Text that is not empty or blank.</summary>
    public class EmptyStringEditBoxChecker : TextBoxValueChecker
    {
        public override string ValueDescription
        {
            get { return LocalizeManager.GetLocalized("empty_value"); }
        }

        public override bool CheckValue(string value)
        {
            return !string.IsNullOrEmpty(value) && value.Trim().Length > 0;
        }
    }

    /// <summary>
    /// Single-byte text (printable ASCII, as the SF devices keep it) of at most maxLength
    /// characters, empty where allowed, with none of invalidChars (null: no others are refused).
    /// </summary>
    public class B1Cheker : TextBoxValueChecker
    {
        readonly int maxLength;
        readonly bool allowEmpty;
        readonly string invalidChars;

        public B1Cheker(int maxLength, bool allowEmpty, string invalidChars)
        {
            this.maxLength = maxLength;
            this.allowEmpty = allowEmpty;
            this.invalidChars = invalidChars;
        }

        public override string ValueDescription
        {
            get { return string.Format(LocalizeManager.GetLocalized("single_byte_value"), maxLength); }
        }

        public override bool CheckValue(string value)
        {
            value = value ?? string.Empty;
            return (allowEmpty || value.Length > 0) && value.Length <= maxLength
                && value.All(c => c >= ' ' && c <= '~' && (invalidChars == null || invalidChars.IndexOf(c) < 0));
        }
    }

    /// <summary>An account's sub-name: empty, or at most 32 characters with no control characters.</summary>
    public class SubnameCheker : TextBoxValueChecker
    {
        public const int MaxLength = 32;

        public override string ValueDescription
        {
            get { return string.Format(LocalizeManager.GetLocalized("subname_value"), MaxLength); }
        }

        public override bool CheckValue(string value)
        {
            value = value ?? string.Empty;
            return value.Length <= MaxLength && !value.Any(char.IsControl);
        }
    }

    /// <summary>What the user interface's locale offers.</summary>
    public static class LocaleChecker
    {
        /// <summary>Whether accounts have sub-names in this locale (every locale of the workbench has them).</summary>
        public static bool IsSubnameAvailable { get; set; } = true;
    }

    /// <summary>A tool-strip text box in which Ctrl+A selects the whole text; it keeps its width (Mono would size an empty one to nothing).</summary>
    public class ToolStripTextBoxCtrlA : ToolStripTextBox
    {
        public ToolStripTextBoxCtrlA()
        {
            TextBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.Control && e.KeyCode == Keys.A)
                {
                    SelectAll();
                    e.SuppressKeyPress = true;
                }
            };
        }

        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
        {
            return new System.Drawing.Size(Width, base.GetPreferredSize(constrainingSize).Height);
        }
    }
}

namespace Fenvevo.Device.Applications.CommonDeviceProperties
{
    /// <summary>An e-mail address.</summary>
    public class MailTextBoxCheker : TextBoxValueChecker
    {
        public override string ValueDescription
        {
            get { return LocalizeManager.GetLocalized("invalid_email_address"); }
        }

        public override bool CheckValue(string value)
        {
            return Fenvevo.Core.Common.Util.NetUtil.ValidateEmail(value);
        }
    }
}
