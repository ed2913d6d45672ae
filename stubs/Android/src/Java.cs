// Stands in for the Java.* types of Mono.Android (Java.Lang, Java.IO, Java.Util) on a machine without Android; files are plain System.IO files.
using System;
using System.IO;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        /// <summary>
        /// Always zero here, since no Java peer exists; on Android this is the object's JNI
        /// reference.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public interface ICharSequence
    {
        int Length();
        char CharAt(int index);
        string ToString();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";
        readonly string path;

        public File(string pathname) { path = Normalize(pathname); }
        /// <summary>
        /// A null parent throws here, while Java's File(File, String) treats it as a path made of
        /// the child alone.
        /// </summary>
        public File(File parent, string child) { path = Normalize(parent.path.TrimEnd('/') + "/" + (child ?? "").Trim('/')); }

        static string Normalize(string p) => p.Length > 1 ? p.TrimEnd('/') : p;

        public string Path => path;
        public string Name => System.IO.Path.GetFileName(path);
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
        public string CanonicalPath => System.IO.Path.GetFullPath(path);
        public bool IsDirectory => Directory.Exists(path);
        public bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);
        /// <summary>
        /// A directory that can't be made raises an exception from Directory.CreateDirectory here,
        /// where Java's mkdirs returns false.
        /// </summary>
        public bool Mkdirs() { if (Exists()) return false; Directory.CreateDirectory(path); return true; }
        public bool Mkdir()
        {
            var parent = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            if (Exists() || !Directory.Exists(parent)) return false;
            Directory.CreateDirectory(path);
            return true;
        }
        public bool Delete()
        {
            if (System.IO.File.Exists(path)) { System.IO.File.Delete(path); return true; }
            if (Directory.Exists(path) && Directory.GetFileSystemEntries(path).Length == 0) { Directory.Delete(path); return true; }
            return false;
        }
        public long Length() => System.IO.File.Exists(path) ? new FileInfo(path).Length : 0;

        /// <summary>
        /// The prefix length is not checked, while Java throws IllegalArgumentException for a
        /// prefix shorter than three characters.
        /// </summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var dir = directory?.path ?? System.IO.Path.GetTempPath();
            var rnd = new Random();
            while (true)
            {
                var f = new File(System.IO.Path.Combine(dir, prefix + ((long)(rnd.NextDouble() * long.MaxValue)).ToString() + (suffix ?? ".tmp")));
                if (f.Exists()) continue;
                System.IO.File.WriteAllBytes(f.path, Array.Empty<byte>());
                return f;
            }
        }

        public override string ToString() => path;
    }

    public class FileOutputStream : Java.Lang.Object
    {
        readonly FileStream stream;
        public FileOutputStream(File file) { stream = new FileStream(file.Path, FileMode.Create, FileAccess.Write); }
        public void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);
        public void Flush() => stream.Flush();
        public void Close() => stream.Dispose();
        protected override void Dispose(bool disposing) { if (disposing) stream.Dispose(); }
    }

    public class IOException : System.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
        public Date() { Time = DateTimeOffset.Now.ToUnixTimeMilliseconds(); }
        public Date(long milliseconds) { Time = milliseconds; }
        // Local midnight of that day, as java.util.Date(int, int, int).
        public Date(int year, int month, int date)
        {
            Time = new DateTimeOffset(new DateTime(year + 1900, 1, 1).AddMonths(month).AddDays(date - 1)).ToUnixTimeMilliseconds();
        }
        public long Time { get; set; }
    }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }
        public Locale(string language, string country) { Language = language; Country = country; }
        public string Language { get; }
        public string Country { get; } = "";
        public override string ToString() => string.IsNullOrEmpty(Country) ? Language : Language + "_" + Country;
    }
}

// Namespaces the app imports without using a member of them.
namespace Java.Nio
{
    public abstract class ByteBuffer : Java.Lang.Object { }
}

namespace Java.Nio.Channels
{
    public abstract class FileChannel : Java.Lang.Object { }
}

namespace Java.Util.Concurrent
{
    public enum TimeUnit { Nanoseconds, Microseconds, Milliseconds, Seconds, Minutes, Hours, Days }
}
