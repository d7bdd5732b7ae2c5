// Namespaces that the parts import and that hold no type of their own in the build.

namespace Fenvevo.Core.Common { }

namespace Fenvevo.Host.Common.PluginPoints { }

namespace Fenvevo.Host.Feature { }

namespace Fenvevo.Core.Services { }

namespace Fenvevo.Core.Services.Exceptions { }

namespace Fenvevo.Core.Services.Util { }

namespace Fenvevo.Core.Common.Gui { }
namespace Core.CoreServices.Exception { }

namespace Fenvevo.Account.Data.AccountInfoData.Fields { }
namespace Fenvevo.Core.Modules.Loggers { }

namespace Fenvevo.Account.Controllers.AccountController.OidHandling { }

// imported by part 018
namespace Fenvevo.Core.CoreServices { }
namespace Fenvevo.Core.Base { }
namespace Fenvevo.Core.WinForms { }
namespace Fenvevo.Device.Applications.DevicePolling { }
namespace Fenvevo.Device.Applications.CoreServices { }
namespace Fenvevo.Device.Applications.Commonctrl { }
namespace Fenvevo.Device.Applications.Device { }
namespace Fenvevo.Device.Applications.DeviceInfo.DeviceQueueList { }
namespace Fenvevo.Host.Applications.HostPolling { }
namespace Fenvevo.Host.Applications.HostInfo.Dialogs { }
namespace Fenvevo.Host.Applications.Services.HostPolling { }
namespace Fenvevo.Host.Controller { }
namespace Fenvevo.Host.Controls { }
namespace Fenvevo.Host.RemoteInstallSetting { }
// part 017
namespace Fenvevo.Host.Controller.HostInformation { }
namespace Fenvevo.Device.Controller.DeviceInformation { }
namespace Fenvevo.Core.Applications.CoreServices { }
namespace Fenvevo.Device.Diagnostics { }
namespace Fenvevo.Host.Applications.SnmpGet { }
namespace Fenvevo.Core.CoreServices.BaseWizard { }
namespace Fenvevo.Core.AppImages { }
namespace Fenvevo.Core.UI { }
namespace Fenvevo.Host.GUI { }
namespace Fenvevo.Core.Workbench.Debug { }
namespace Fenvevo.Host.Applications.PrinterUnInstallationWizard.Utility { }
namespace Fenvevo.Core.Services.Log { }

// parts 003 and 008
namespace Fenvevo.Core.Data.Common { }
namespace Fenvevo.Account.Services.Api { }

// parts 006 and 007
namespace Fenvevo.Device.Services.DeviceSettings { }
namespace Fenvevo.Device.Applications.CommonMultiSet { }
// part 004
namespace Fenvevo.Core.STCDisplay { }
namespace Fenvevo.Core.Style { }
namespace Fenvevo.Core.Server { }
namespace Fenvevo.Core.Services.Messaging.Interface { }
namespace Fenvevo.Core.Manager { }
namespace Fenvevo.Device.Applications.CommonDeviceProperties.Events { }
namespace Fenvevo.Account.Applications.AccountInfo.Export.Common.Report { }
