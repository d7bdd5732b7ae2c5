/*
 * Menu command that opens the notification settings dialog modally; Run returns only after the
 * dialog is closed.
 */
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Workbench;
using Fenvevo.Account.Applications.Notification.Gui;

namespace Fenvevo.Account.Applications.Notification
{
	public sealed class NotifSettingsCommand : AbstractKMMenuCommand
	{

		public override void Run ()
		{
            	NotifSettingsDialog settingsDialog = new NotifSettingsDialog();
		settingsDialog.ShowDialog ();
	}

	}
}
