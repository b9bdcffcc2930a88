// Stand-in for Java.Util, Java.Util.Concurrent, Java.Net and Java.Text (Mono.Android): the collection and
// future interfaces the code reads, and the two namespaces it imports without naming a type from them.
using Android.Runtime;
using Java.Interop;

namespace Java.Util
{
    /// <summary>A java.util.Collection; enumerating it gives its elements.</summary>
    [Register("java/util/Collection", "", "Java.Util.ICollectionInvoker")]
    public interface ICollection : Java.Lang.IIterable, System.Collections.IEnumerable
    {
    }

    [Register("java/util/Map", "", "Java.Util.IMapInvoker")]
    public interface IMap : IJavaObject, IJavaPeerable
    {
        Java.Lang.Object? Get(Java.Lang.Object? key);
        ICollection? KeySet();
    }
}

namespace Java.Util.Concurrent
{
    [Register("java/util/concurrent/Future", "", "Java.Util.Concurrent.IFutureInvoker")]
    public interface IFuture : IJavaObject, IJavaPeerable
    {
        /// <summary>Waits for the result and gives it.</summary>
        Java.Lang.Object? Get();
    }
}

namespace Java.Net
{
    // HtmlHelper.cs imports Java.Net and names nothing from it; this type only makes the namespace exist.
    [Register("java/net/URLEncoder", DoNotGenerateAcw = true)]
    public partial class URLEncoder : Java.Lang.Object
    {
    }
}

namespace Java.Text
{
    // PreferenceFragment.cs imports Java.Text and names nothing from it; this type only makes the namespace exist.
    [Register("java/text/SimpleDateFormat", DoNotGenerateAcw = true)]
    public partial class SimpleDateFormat : Java.Lang.Object
    {
    }
}
