using System.Windows.Forms;

namespace VRSUI
{
    /// <summary>
    /// Helpers shared by the form and its tabs.
    /// </summary>
    public static class Utility
    {
        private static Form s_Form = null;
        private static IButtonControl s_AcceptButton = null;

        /// <summary>
        /// Makes the button the form's accept button, which the tabs switch off while a number is
        /// being typed so that Enter commits the number instead of clicking the button.
        /// </summary>
        public static void SetAcceptButton(Form form, IButtonControl button)
        {
            s_Form = form;
            s_AcceptButton = button;
            form.AcceptButton = button;
        }

        public static bool AcceptButtonEnabled
        {
            get { return (s_Form == null) || (s_Form.AcceptButton != null); }
        }

        public static void EnableAcceptButton(bool enable)
        {
            if (s_Form != null)
            {
                s_Form.AcceptButton = enable ? s_AcceptButton : null;
            }
        }

        // The engine takes flags and numbers as integers.
        public static object ConvertToObject(bool value)
        {
            return value ? 1 : 0;
        }

        public static object ConvertToObject(int value)
        {
            return value;
        }

        public static void EnableCommandButton(ToolBarButton button, bool enable)
        {
            button.Enabled = enable;
        }
    }
}
