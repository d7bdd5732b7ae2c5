using Fenvevo.Host.Services.HostDiscovery;

namespace Fenvevo.Host.Applications.HostDiscoveryApp.Gui
{
    /// <summary>A step of the discovery wizard: a UserControl that shows and takes part of the parameters.</summary>
    public interface IDiscoveryStep
    {
        void SetData(DiscoveryParam param);

        /// <summary>Takes the step's input into param; false keeps the wizard on the step.</summary>
        bool GetData(DiscoveryParam param);

        string GetInstruction1();

        string GetInstruction2();

        bool ShowingExcludedHost();
    }
}
