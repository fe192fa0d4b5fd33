/*
 * File transfer contracts for an update server. The WCF contract, built on a streamed base,
 * uploads and downloads ResponseFile objects, lists a directory, and creates or deletes paths
 * under a given server directory. The proxy adds overloads that take local paths, recursion and
 * overwrite flags, and a starting byte offset. It also exposes online state as a
 * ManualResetEventSlim and reports download progress through DownloadPercentChanged.
 */
using At.Soldera.Sms2.Shared.Utils.WCF;
using System.Collections.Generic;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract(ConfigurationName = "SmsUpdateServer")]
    public interface IUpdateServer : IWcfStreamedBase
    {
        /// <summary>
        /// Upload is one-way, so the caller gets no confirmation back, while the other operations
        /// are two-way and return a result.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Upload(ResponseFile request);

        [OperationContract]
        ResponseFile Download(RequestFile request);

        [OperationContract]
        ListedResponseFile ListDirectory(RequestFile fileInfo);

        [OperationContract]
        bool CreateDirectory(ServerDirectory baseDirectory, string path);

        [OperationContract]
        bool Delete(ServerDirectory baseDirectory, string path, bool recursive = true);
    }

    public interface IUpdateServerProxy
    {
        string Uri { get; }
        /// <summary>
        /// Unlike the bool flag on the other proxies, this is a wait handle, so a caller can block
        /// with Wait until it is set.
        /// </summary>
        System.Threading.ManualResetEventSlim IsOnline { get; }

        void Start();

        void Stop();

        bool IsConnected();

        void Upload(ResponseFile request);

        void Upload(ServerDirectory baseDirectory, string path, string localPath, bool recursive = true, bool overwriteExisting = true);

        ResponseFile Download(ServerDirectory baseDirectory, string path, long byteStart = 0);

        void Download(ServerDirectory baseDirectory, string path, string localPath, long byteStart = 0, bool recursive = true, bool overwriteExisting = true);

        List<ResponseFile> ListFileInfo(ServerDirectory baseDirectory, string path = null, bool recursive = false);

        bool CreateDirectory(ServerDirectory baseDirectory, string path);

        bool Delete(ServerDirectory baseDirectory, string path, bool recursive = true);
        /// <summary>
        /// Occurs, when Online is changing.
        /// </summary>
        event System.EventHandler OnlineChanged;
        /// <summary>
        /// Occurs when the DownloadPercent has been changed.
        /// </summary>
        event System.EventHandler<DownloadEventArgs> DownloadPercentChanged;
    }

    public enum ServerDirectory
    {
        /// <summary>
        /// Unknown is the first member and therefore the enum's default value of zero.
        /// </summary>
        Unknown,
        Root,
        Backup,
        Deployment,
        Import,
        Info
    }
}
