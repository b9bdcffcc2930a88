// Stand-in for Java.Util and Java.IO (Mono.Android): the java.util and java.io peers that the code names.
using Android.Runtime;

namespace Java.Util
{
    /// <summary>
    /// Date, UUID and Logger are empty here, while the real java.util peers carry constructors and
    /// methods.
    /// </summary>
    [Register("java/util/Date", DoNotGenerateAcw = true)]
    public class Date : Java.Lang.Object
    {
    }

    [Register("java/util/UUID", DoNotGenerateAcw = true)]
    public sealed class UUID : Java.Lang.Object
    {
    }
}

namespace Java.Util.Logging
{
    [Register("java/util/logging/Logger", DoNotGenerateAcw = true)]
    public class Logger : Java.Lang.Object
    {
    }
}

namespace Java.Util.Concurrent
{
    [Register("java/util/concurrent/Executor", "", "Java.Util.Concurrent.IExecutorInvoker")]
    public interface IExecutor : IJavaObject, Java.Interop.IJavaPeerable
    {
    }
}

namespace Java.IO
{
    [Register("java/io/Closeable", "", "Java.IO.ICloseableInvoker")]
    public interface ICloseable : IJavaObject, Java.Interop.IJavaPeerable
    {
        void Close();
    }
}
