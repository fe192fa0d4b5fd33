/*
 * Defines the WCF message shapes for file transfer: a request naming a path under a server base
 * directory with a start offset and recursion flag, a response with file metadata in headers and
 * the content as a body stream, a list of responses, and a file attributes data contract. The base
 * directory travels as a string and is parsed back to ServerDirectory on read, falling back to
 * Unknown. Disposing a ResponseFile, or a ListedResponseFile, closes the streams it holds.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Collections.Generic;
using At.Soldera.Sms2.Shared.Base;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    /// <summary>
    /// Download is set explicitly to 0 and the following members take 1 to 6 in order; Unknown is
    /// -1.
    /// </summary>
    public enum Function {
        Unknown = -1,
        Download = 0,
        GetCustomer,
        GetSite,
        StartDataAccessService,
        StopDataAccessService,
        UpgradeDatabase,
        StopAndUninstallAllProcesses
    }

    [MessageContract]
    public class ListedResponseFile : IDisposable
    {
        [MessageBodyMember]
        public List<ResponseFile> ListedFiles { get; set; }

        public void Dispose()
        {
            if (this.ListedFiles == null) return;
            // Each item is disposed in its own try block so one failing stream does not stop the
            // others from being closed.
            foreach (var item in this.ListedFiles)
            {
                try {
                    item.Dispose();
                }
                catch (Exception) { } //ganz bewust die exception ab hier kann nichts mehr gemacht werden und darf daher hier nicht nach oben provoziert werden
            }

        }
    }

    [MessageContract]
    public class ResponseFile : IDisposable
    {
        [MessageHeader]
        public String BaseDirectoryString { get; set; }

        [IgnoreDataMember]
        public ServerDirectory BaseDirectory
        {
            get
            {
                ServerDirectory result;
                // Parsing ignores case; a null or unmatched string makes TryParse return false and
                // yields Unknown, while a numeric string such as "7" parses even if no member has
                // that value.
                bool success = Enum.TryParse(this.BaseDirectoryString, true, out result);
                return success ? result : ServerDirectory.Unknown;
            }
            set
            {
                // Stores the member name, so the round trip through the header keeps the name
                // rather than the number.
                this.BaseDirectoryString = value.ToString();
            }
        }

        [IgnoreDataMember]
        public String FullPath
        {
            get
            {
                // The null Path is replaced by an empty string so Combine does not throw; for base
                // Unknown and Path "a\b.txt" on Windows the result is "\Unknown\a\b.txt", and a
                // rooted Path makes Combine drop the earlier parts.
                return System.IO.Path.Combine(System.IO.Path.DirectorySeparatorChar.ToString(), this.BaseDirectory.ToString(), this.Path ?? string.Empty);

            }
        }
     
        [MessageHeader]
        public String Path { get; set; }

        [IgnoreDataMember]
        public String Name 
        {
            get
            {
                var fullpath = this.FullPath;
                // Takes the text after the last separator: "\Unknown\a\b.txt" gives "b.txt", and a
                // path ending in a separator gives an empty string.
                return fullpath.Substring(fullpath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1); 
            }
        }

        [MessageHeader]
        public Int64 Length { get; set; }

        /// <summary>
        /// The stream is the only body member, which WCF streaming requires; every other value is
        /// carried in headers.
        /// </summary>
        [MessageBodyMember]
        public Stream FileByteStream { get; set; }

        [MessageHeader]
        public Int64 ByteStart { get; set; }

        [MessageHeader]
        public WcfFileAttributes Attributes { get; set; }
        
        [MessageHeader]
        public Boolean Exists { get; set; }

        [IgnoreDataMember]
        public Boolean IsDirectory
        {
            get
            {
                // A bit test on the flags; without Attributes the file is treated as not a
                // directory, and the same holds for IsHidden and IsReadOnly.
                return (this.Attributes != null && ((this.Attributes.FileAttributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory));
            }
        }

        [IgnoreDataMember]
        public Boolean IsHidden 
        {
            get 
            {
                return this.Attributes != null && ((this.Attributes.FileAttributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden);
            }
        }

        [IgnoreDataMember]
        public Boolean IsReadOnly
        {
            get
            {
                return this.Attributes != null && ((this.Attributes.FileAttributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly);
            }
        }

        [IgnoreDataMember]
        public DateTime CreationTimeUtc
        { 
            get {
                if (this.Attributes != null) {
                    return this.Attributes.CreationTimeUtc;
                }
                else
                {
                    // Without Attributes the time is DateTime.MinValue rather than an exception.
                    return default(DateTime);
                }
            }
        }

        [IgnoreDataMember]
        public DateTime LastAccessTimeUtc
        { 
            get {
                if (this.Attributes != null)
                {
                    return this.Attributes.LastAccessTimeUtc;
                }
                else
                {
                    return default(DateTime);
                }
            }
        }

        [IgnoreDataMember]
        public DateTime LastWriteTimeUtc
        { 
            get {
                if (this.Attributes != null)
                {
                    return this.Attributes.LastWriteTimeUtc;
                }
                else
                {
                    return default(DateTime);
                }
            }
        }

        public void Dispose()
        {
            if (this.FileByteStream == null) return;
            // Setting the stream to null afterwards makes a second Dispose return at the null
            // check.
            this.FileByteStream.Dispose();
            this.FileByteStream = null;
        }

        public override string ToString()
        {
            // Example output: "\Unknown\a.txt | ReadOnly"; without Attributes only the path is
            // shown.
            return string.Format("{0}{1}", this.FullPath, this.Attributes == null ? string.Empty : string.Format(" | {0}", this.Attributes.FileAttributes));
        }
    }

    /// <summary>
    /// Unlike ResponseFile, the request has no stream, so several body members are allowed here.
    /// </summary>
    [MessageContract()]
    public class RequestFile
    {
        [MessageHeader]
        public String BaseDirectoryString { get; set; }

        [IgnoreDataMember]
        public ServerDirectory BaseDirectory 
        {
            get {
                ServerDirectory result;
                bool success = Enum.TryParse(this.BaseDirectoryString, true, out result);
                return success ? result : ServerDirectory.Unknown; 
            }
            set {
                this.BaseDirectoryString = value.ToString();
            }
        }

        [IgnoreDataMember]
        public string FullPath
        {
            get
            {
                return System.IO.Path.Combine(System.IO.Path.DirectorySeparatorChar.ToString(), this.BaseDirectory.ToString(), this.Path ?? string.Empty);

            }
        }
        
        [MessageBodyMember]
        public String Path { get; set; }
        
        [IgnoreDataMember]
        public String Name 
        {
            get
            {
                var fullpath = this.FullPath;
                return fullpath.Substring(fullpath.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1); 
            }
        }
        
        [MessageBodyMember]
        public Int64 ByteStart { get; set; }
        
        [MessageBodyMember]
        public bool Recursive { get; set; }
    };
    

    [DataContract()]
    public class WcfFileAttributes
    {
        public WcfFileAttributes(DateTime creationTimeUtc, DateTime lastAccessTimeUtc, DateTime lastWriteTimeUtc, FileAttributes fileAttributes)
        {
            CreationTimeUtc = creationTimeUtc;
            LastAccessTimeUtc = lastAccessTimeUtc;
            LastWriteTimeUtc = lastWriteTimeUtc;
            FileAttributes = fileAttributes;
        }

        [DataMember()]
        public DateTime CreationTimeUtc { get; private set; }

        [DataMember()]
        public DateTime LastAccessTimeUtc { get; private set; }

        [DataMember()]
        public DateTime LastWriteTimeUtc { get; private set; }

        /// <summary>
        /// The flags are serialized as a plain Int32; the constructor always overwrites the -1
        /// initializer.
        /// </summary>
        [DataMember()]
        private Int32 attributes = -1;

        [IgnoreDataMember()]
        public FileAttributes FileAttributes
        {
            get
            {
                return (FileAttributes)attributes;
            }
            private set
            {
                // Convert.ToInt32 yields the enum's underlying integer, which the getter casts
                // back.
                attributes = Convert.ToInt32(value);
            }
        }
    }

}
