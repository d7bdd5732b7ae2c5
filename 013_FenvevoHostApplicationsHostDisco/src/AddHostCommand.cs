/*
 * Menu command whose Run hands control to DiscoveryController.Instance.ShowDiscoveryWizard and
 * keeps no state of its own.
 */
namespace Fenvevo.Host.Applications.HostDiscoveryApp
{
	/// <summary>
	/// Description of AddHostCommand.
	/// </summary>
	public sealed class AddHostCommand : Fenvevo.Core.Workbench.AbstractKMMenuCommand
	{
		public override void Run()
		{
			DiscoveryController.Instance.ShowDiscoveryWizard();
		}
	}
}
