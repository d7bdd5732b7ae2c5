using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Fenvevo.Account.Applications.AccountInfoPollingSettings.Resources
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class StringResource
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal StringResource()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Fenvevo.Account.Applications.AccountInfoPollingSettings.Resources.StringResource", typeof(StringResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string accountpolling_option
        {
            get
            {
                return ResourceManager.GetString("accountpolling_option", resourceCulture);
            }
        }

        internal static string last_day_of_the_month
        {
            get
            {
                return ResourceManager.GetString("last_day_of_the_month", resourceCulture);
            }
        }

        internal static string mes_warning_level_changed_start_polling
        {
            get
            {
                return ResourceManager.GetString("mes_warning_level_changed_start_polling", resourceCulture);
            }
        }
    }
}
