// Stand-in for Java.IO (Mono.Android): java.io files, descriptors and file streams. The streams read and
// write the host's real files, unbuffered as java.io's are, so what is written is on disk at once.
using System;
using Android.Runtime;

namespace Java.IO
{
    [Register("java/io/File", DoNotGenerateAcw = true)]
    public partial class File : Java.Lang.Object
    {
        public File(string pathname) { Path = pathname ?? throw new ArgumentNullException(nameof(pathname)); }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public override string ToString() => Path;
    }

    /// <summary>An open file of the device; on the stand-in it names a host file (set by whoever hands it out).</summary>
    [Register("java/io/FileDescriptor", DoNotGenerateAcw = true)]
    public sealed partial class FileDescriptor : Java.Lang.Object
    {
        public FileDescriptor() { }
        internal FileDescriptor(string path) { HostPath = path; }
        internal string? HostPath { get; }
    }

    [Register("java/io/IOException", DoNotGenerateAcw = true)]
    public partial class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string? message) : base(message) { }
    }

    [Register("java/io/FileNotFoundException", DoNotGenerateAcw = true)]
    public partial class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string? message) : base(message) { }
    }

    [Register("java/io/InputStream", DoNotGenerateAcw = true)]
    public abstract partial class InputStream : Java.Lang.Object, ICloseable
    {
        /// <summary>The host bytes behind the stream; null once closed or when the descriptor was bad.</summary>
        internal System.IO.Stream? HostStream;

        public virtual void Close() { HostStream?.Dispose(); HostStream = null; }

        /// <summary>Copies what is left of this stream to the output; gives the number of bytes copied.</summary>
        public long CopyTo(OutputStream output)
        {
            var source = HostStream ?? throw new IOException("read failed: EBADF (Bad file descriptor)");
            var target = output.HostStream ?? throw new IOException("write failed: EBADF (Bad file descriptor)");
            long start = target.CanSeek ? target.Position : 0;
            source.CopyTo(target);
            target.Flush();
            return target.CanSeek ? target.Position - start : 0;
        }

        protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }
    }

    [Register("java/io/OutputStream", DoNotGenerateAcw = true)]
    public abstract partial class OutputStream : Java.Lang.Object, ICloseable
    {
        internal System.IO.Stream? HostStream;

        public virtual void Close() { HostStream?.Dispose(); HostStream = null; }

        protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }
    }

    [Register("java/io/FileInputStream", DoNotGenerateAcw = true)]
    public partial class FileInputStream : InputStream
    {
        /// <summary>Reads the file the descriptor names; a descriptor that names no readable file fails on the first read, as a bad fd does.</summary>
        public FileInputStream(FileDescriptor fdObj)
        {
            if (fdObj == null) throw new ArgumentNullException(nameof(fdObj));
            if (fdObj.HostPath is string path && System.IO.File.Exists(path))
                HostStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
        }
    }

    [Register("java/io/FileOutputStream", DoNotGenerateAcw = true)]
    public partial class FileOutputStream : OutputStream
    {
        /// <summary>Creates or truncates the file; a missing folder gives FileNotFoundException, as in java.io.</summary>
        public FileOutputStream(string name)
        {
            try
            {
                HostStream = new System.IO.FileStream(name, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite, 1);
            }
            catch (Exception e) when (e is System.IO.IOException or UnauthorizedAccessException)
            {
                throw new FileNotFoundException($"{name}: open failed: {e.Message}");
            }
        }
    }
}
