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

namespace Fenvevo.Core.Services.Log { }
