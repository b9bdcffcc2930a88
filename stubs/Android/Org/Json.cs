// Stand-in for Org.Json (Mono.Android): the org.json peers that the bindings name.
using Android.Runtime;

namespace Org.Json
{
    [Register("org/json/JSONObject", DoNotGenerateAcw = true)]
    public class JSONObject : Java.Lang.Object
    {
    }

    [Register("org/json/JSONStringer", DoNotGenerateAcw = true)]
    public class JSONStringer : Java.Lang.Object
    {
    }
}
