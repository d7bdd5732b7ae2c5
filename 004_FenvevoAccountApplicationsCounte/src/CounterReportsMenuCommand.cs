using System;
using System.Windows.Forms;

using ICSharpCode.Core;

using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Services.Messaging.Interface;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.STCDisplay;
using Fenvevo.Core.Style;
using Fenvevo.Core.Server;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// Class for real time menu commands
    /// </summary>
    public sealed class CounterReportsMenuCommand : AbstractKMToolCommand
    {
        /// <summary>
        /// Method which will be called when user click on the menu item
        /// </summary>
        public override void Run()
        {
            try
            {
                CounterReports counterReports = new CounterReports();
                // The dialog's result is not acted on; the form is only shown and then closed.
                if (counterReports.ShowDialog() == DialogResult.OK)
                {
                }
                counterReports.Close();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed so the menu command never throws to its
                // caller.
                ExportData.logger.Error("CounterReport.CounterReportsMenuCommand.Run().", ex);
            }
        }
    }
}
