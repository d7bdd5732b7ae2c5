// Namespaces that the parts import and that hold no type of their own in the build.

namespace Fenvevo.Core.Common { }

namespace Fenvevo.Host.Common.PluginPoints { }

namespace Fenvevo.Host.Feature { }

namespace Fenvevo.Core.Modules.Loggers { }

namespace Fenvevo.Account.Controllers.AccountController.OidHandling { }
