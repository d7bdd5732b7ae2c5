/*
 * Menu command that builds a fresh ScheduledDiscoveryDialog on each Run and shows it modally.
 */
using Fenvevo.Core.Workbench;
using Fenvevo.Host.Applications.HostDiscoveryApp.Gui;

namespace Fenvevo.Host.Applications.HostDiscoveryApp
{
	/// <summary>
	/// Description of AutomaticDiscovery.
	/// </summary>
	public sealed class AutomaticDiscoveryCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			ScheduledDiscoveryDialog scheduleDialog = new ScheduledDiscoveryDialog();
			// ShowDialog blocks Run until the dialog closes, and the returned DialogResult is not
			// inspected.
			scheduleDialog.ShowDialog();
		}
	}
}
