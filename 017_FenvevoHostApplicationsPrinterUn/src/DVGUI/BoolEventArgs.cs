/*
 * Event data that carries one boolean. The constructor sets it, and Trigger can read or replace it
 * later, so a handler can both receive the flag raised with an event and change it.
 */
using System;
using System.Windows.Forms;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.CoreServices;
using Fenvevo.Core.AppImages;
using Fenvevo.Host.Applications.PrinterUnInstallationWizard.Resources;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Host.GUI;
using Fenvevo.Core.UI;

namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.DVGUI
{
    public class BoolEventArgs : EventArgs
    {
        private bool trigger;
        public BoolEventArgs(bool trigger)
        {
            this.trigger = trigger;
        }
        public bool Trigger
        {
            get { return trigger; }
            set { trigger = value; }
        }

    }
}
