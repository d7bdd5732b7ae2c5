using System;
using System.Windows.Forms;

namespace VRSUIBasic
{
    /// <summary>
    /// Reports an exception to the user under a caption that says what was being done.
    /// </summary>
    public static class VRSMessageBox
    {
        public static void Show(string message, Exception exception)
        {
            MessageBox.Show(exception.Message, message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
