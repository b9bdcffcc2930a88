// Stand-in for namespaces of Mono.Android that the app imports and names nothing from (global usings in
// Diarium/JsonClasses.cs, file usings elsewhere): Android.Hardware.Lights, Android.Telephony, Android.Accounts,
// Android.Systems, Android.Net.Wifi and Android.Webkit each get one internal type, so they exist and add no
// names; Android.Preferences.Preference is the class DatabaseSettingsFragment.cs imports statically, and
// Android.Graphics.Fonts.Font the one PreferenceFragment.cs names in an alias.
using Android.Runtime;

namespace Android.Hardware.Lights { sealed class LightsNamespace { } }
namespace Android.Telephony { sealed class TelephonyNamespace { } }
namespace Android.Accounts { sealed class AccountsNamespace { } }
namespace Android.Systems { sealed class SystemsNamespace { } }
namespace Android.Net.Wifi { sealed class WifiNamespace { } }
namespace Android.Webkit { sealed class WebkitNamespace { } }

namespace Android.Preferences
{
    [Register("android/preference/Preference", DoNotGenerateAcw = true)]
    public partial class Preference : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Fonts
{
    // PreferenceFragment.cs names this class in a using alias and does not use it.
    [Register("android/graphics/fonts/Font", DoNotGenerateAcw = true)]
    public sealed partial class Font : Java.Lang.Object
    {
    }
}
