/*
 * Tool command whose Run makes the same DiscoveryController.Instance.ShowDiscoveryWizard call as
 * AddHostCommand.
 */
using System.Windows.Forms;

namespace Fenvevo.Host.Applications.HostDiscoveryApp
{
	/// <summary>
	/// Description of AddHostToolCommand.
	/// </summary>
	public class AddHostToolCommand : Fenvevo.Core.Workbench.AbstractKMToolCommand
	{
		public override void Run()
		{
			DiscoveryController.Instance.ShowDiscoveryWizard();
		}
	}
}
