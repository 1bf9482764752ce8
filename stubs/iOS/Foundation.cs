// Stand-in for the iOS Foundation framework: only the members the project calls.
using System;
using System.IO;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.All)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute(string selector)
        {
        }
    }

    public class NSObject : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }

    public class NSError : NSObject
    {
        public NSError(string description = "")
        {
            LocalizedDescription = description;
        }

        public string LocalizedDescription { get; }
    }

    public class NSErrorEventArgs : EventArgs
    {
        public NSErrorEventArgs(NSError error)
        {
            Error = error;
        }

        public NSError Error { get; }
    }

    public class NSString : NSObject
    {
        internal readonly string Value;

        public NSString(string value)
        {
            Value = value;
        }
    }

    public class NSData : NSObject
    {
        readonly byte[] bytes;

        public NSData(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static NSData FromArray(byte[] buffer)
        {
            return new NSData((byte[])buffer.Clone());
        }

        public nuint Length => (nuint)bytes.Length;

        public byte[] ToArray()
        {
            return (byte[])bytes.Clone();
        }

        /// <summary>
        /// Writes the bytes to the file; an error comes back as false with error set.
        /// </summary>
        public bool Save(string path, bool auxiliaryFile, out NSError error)
        {
            error = null;
            try
            {
                // auxiliaryFile is ignored and the bytes go straight to path; Foundation, given
                // true, writes a temporary file first and then moves it into place.
                File.WriteAllBytes(path, bytes);
                return true;
            }
            catch (Exception)
            {
                error = new NSError();
                return false;
            }
        }
    }
}
