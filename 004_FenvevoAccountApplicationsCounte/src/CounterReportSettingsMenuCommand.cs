/*
 * Handles the menu command that edits the counter report settings for the quick view selected in
 * the workbench. It first checks that a mail server and a sender address are configured; if not,
 * it warns the user and stops. Otherwise it loads the stored settings for the view's ID from
 * ReportMemoryDB, or creates new ones, and shows the CounterReportSettings dialog. On OK it saves
 * the settings and then adds or updates the export schedule.
 */
using System;
using System.Windows.Forms;

using ICSharpCode.Core;

using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Services.Messaging.Interface;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.STCDisplay;
using Fenvevo.Core.Style;
using Fenvevo.Device.Applications.CommonDeviceProperties.Events;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Core.Server;
using System.Globalization;

using Fenvevo.Account.Applications.CounterReport.Data;

namespace Fenvevo.Account.Applications.CounterReport
{
    /// <summary>
    /// Class for real time menu commands
    /// </summary>
    public sealed class CounterReportSettingsMenuCommand : AbstractKMToolCommand
    {
        /// <summary>
        /// Method which will be called when user click on the menu item
        /// </summary>
        public override void Run()
        {
            // With no quick view selected the command does nothing; the view's ID is the key for
            // its report settings.
            QuickView qv = WorkbenchForm.Instance.SelectedQuickView;
            if(qv != null)
            {
                try
                {
                    // Passing an empty Properties as the default means a missing
                    // MAIL_SETTINGS_PROPERTY reads as unconfigured, not as null.
                    ICSharpCode.Core.Properties mailServerSettings = PropertyService.Get<ICSharpCode.Core.Properties>("MAIL_SETTINGS_PROPERTY", new ICSharpCode.Core.Properties());
                    // Both Server and SenderAddress must be non-empty; if either is missing or
                    // empty, the user is warned and no dialog opens.
                    if (mailServerSettings != null && (string.IsNullOrEmpty(mailServerSettings.Get<string>("Server", string.Empty)) || string.IsNullOrEmpty(mailServerSettings.Get<string>("SenderAddress", string.Empty))))
                    {
                        // A right-to-left UI culture gets the RightAlign and RtlReading options so
                        // the warning reads correctly.
                        if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(WorkbenchForm.Instance,
                                LocalizeManager.GetLocalized("report_message_mail_settings_option_not_configured"),
                                WorkbenchForm.Instance.ApplicationName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1,
                                MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        }
                        else
                        {
                            MessageBox.Show(WorkbenchForm.Instance,
                                LocalizeManager.GetLocalized("report_message_mail_settings_option_not_configured"),
                                WorkbenchForm.Instance.ApplicationName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                        }
                        // Leaves before any settings are read or created, so nothing is saved or
                        // scheduled.
                        return;
                    }

                    ReportSettingsValue reportSettings = null;
                    bool isNewEntry = false ;

                    // A view with no stored row gets a fresh ReportSettingsValue keyed by the same
                    // view ID, and isNewEntry later chooses AddSchedule over UpdateSchedule.
                    if ((reportSettings = ReportMemoryDB.GetReportSettings(qv.ViewID)) == null )
                    {
                        reportSettings = new ReportSettingsValue( qv.ViewID );
                        isNewEntry = true ;
                    }

                    // The same reportSettings object is saved after OK, so the dialog's edits
                    // reach the database only through that object.
                    CounterReportSettings counterReportSettings = new CounterReportSettings(reportSettings, isNewEntry);
                    if (counterReportSettings.ShowDialog() == DialogResult.OK)
                    {
                        // Settings are written to the database before the schedule changes; if the
                        // save throws, the schedule call is skipped and the catch logs the error.
                        ReportMemoryDB.SaveReportSettings(reportSettings);
                        if (isNewEntry)
                            ExportData.AddSchedule(reportSettings);
                        else
                            ExportData.UpdateSchedule( reportSettings );
                    }
                    // Runs whatever the dialog result, but an exception thrown before this point
                    // skips it.
                    counterReportSettings.Close();
                }
                catch (Exception ex)
                {
                    // Any failure, including database errors rethrown by ReportMemoryDB, is logged
                    // here and not shown to the user.
                    ExportData.logger.Error("CounterReport.CounterReportSettingsMenuCommand.Run().", ex);
                }
            }
        }
    }
}
