using System;

namespace Fenvevo.Host.Applications.PrinterUpgradeWizard
{
    /// <summary>
    /// A step's answer to a Next click: the dialog moves on only while AllowProceed is true.
    /// </summary>
    internal class NextClickEventArgs : EventArgs
    {
        public bool AllowProceed = true;
    }

    internal class BoolEventArgs : EventArgs
    {
        public BoolEventArgs(bool trigger)
        {
            Trigger = trigger;
        }

        public bool Trigger { get; set; }
    }
}
