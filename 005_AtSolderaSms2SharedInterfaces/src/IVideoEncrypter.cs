using At.Soldera.Sms2.Shared.Interfaces.Exceptions;
using At.Soldera.Sms2.Shared.Utils.WCF;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract(
        ConfigurationName = "SmsVideoEncrypter",
        SessionMode = SessionMode.Required,
        CallbackContract = typeof(IVideoEncrypterProxyCallback)
    )]
    public interface IVideoEncrypter : IVideoEncryptionProvider, IWcfBase, IBaseService
    {
        /// <summary>
        /// Shutdown this instance.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Shutdown();
    }
    
    public interface IVideoEncrypterProxy : IVideoEncryptionProvider
    {
        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <value>
        /// The URI.
        /// </value>
        string Uri { get; }
        /// <summary>
        /// Gets the is online.
        /// </summary>
        /// <value>
        /// The is online.
        /// </value>
        bool IsOnline { get; }
        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Start();
        /// <summary>
        /// Stops this instance.
        /// </summary>
        void Stop();
        /// <summary>
        /// Determines whether this instance is connected.
        /// </summary>
        /// <returns>
        /// True if this instance is connected; otherwise, false.
        /// </returns>
        bool IsConnected();
        /// <summary>
        /// Shutdown this instance.
        /// </summary>
        void Shutdown();
        /// <summary>
        /// Occurs, when Online is changing.
        /// </summary>
        event System.EventHandler OnlineChanged;
    }

    /// <summary>
    /// Callbacks from server proxy to clients
    /// </summary>
    [ServiceKnownType(typeof(ClientSecurityException))]
    [ServiceKnownType(typeof(ClientNotFoundException))]
    [ServiceKnownType(typeof(ClientRemovedException))]
    [ServiceKnownType(typeof(ClientAlreadyConnectedException))]
    [ServiceKnownType(typeof(ClientRetryLaterException))]
    public interface IVideoEncrypterProxyCallback : IBaseNotification
    {
        /// <summary>
        /// Compressions the state.
        /// </summary>
        /// <param name="sourceFile">The source file.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="percentDone">The percent done.</param>
        /// <param name="percentDelta">The percent delta.</param>
        /// <param name="canceled">if set to <c>true</c> [canceled].</param>
        [OperationContract(IsOneWay = true)]
        void Compressing(string sourceFile, long fileSize, double percentDone, double percentDelta, bool canceled);
        /// <summary>
        /// Occurs when compressing is finished.
        /// </summary>
        /// <param name="sourceFiles">The source files.</param>
        /// <param name="destinationFiles">The destination files.</param>
        /// <param name="result">if set to <c>true</c> [result].</param>
        /// <param name="canceled">if set to <c>true</c> [canceled].</param>
        [OperationContract(IsOneWay = true)]
        void CompressionFinished(string[] sourceFiles, string[] destinationFiles, bool result, bool canceled);
    }
}
