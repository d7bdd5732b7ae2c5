using System;
using System.IO;
using System.Windows.Forms;

namespace VRSUI
{
    /// <summary>
    /// Opens the help file beside the program at a topic.
    /// </summary>
    public static class VRSHelp
    {
        public static readonly string HelpFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VRS.chm");

        public static void ShowHelp(Control parent, string topic)
        {
            EventLogger.log("Help requested: " + topic);
            Help.ShowHelp(parent, HelpFile, HelpNavigator.Topic, topic);
        }

        public static void CloseHelp()
        {
            // The help viewer is owned by the control that opened it and closes with it.
        }
    }
}
