/*
 * Contracts for a watchdog that controls services identified by string keys. The session-based WCF
 * duplex contract starts or stops all of them or a single one, with an optional force flag on
 * start. It returns a list of strings, shuts the watchdog down, and uninstalls its services. It
 * can also stop, uninstall or kill external services and processes by name. The callback declares
 * only OperationCompleteCallBack. The proxy mirrors these calls and adds connection control and an
 * OnlineChanged event.
 */
using System.Collections.Generic;
using System.ServiceModel;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;
using At.Soldera.Sms2.Shared.Utils.WCF;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract(
        ConfigurationName = "SmsWatchdogService",
        SessionMode = SessionMode.Required,
        CallbackContract = typeof(IWatchdogServiceCallback)
    )]
    public interface IWatchdogService : IWcfBase, IBaseService
    {
        [OperationContract(IsOneWay = true)]
        void StartAll(bool force = false);

        [OperationContract(IsOneWay = true)]
        void StopAll();

        [OperationContract(IsOneWay = true)]
        void StartSingle(string key, bool force = false);

        [OperationContract(IsOneWay = true)]
        void StopSingle(string key);

        /// <summary>
        /// This is the only two-way operation in the contract, so the caller waits for the
        /// watchdog's reply, while every other call returns immediately.
        /// </summary>
        [OperationContract]
        List<string> GetAll();

        [OperationContract(IsOneWay = true)]
        void Shutdown();

        [OperationContract(IsOneWay = true)]
        void UninstallAllServices();

        [OperationContract(IsOneWay = true)]
        void UninstallSingleService(string key);

        [OperationContract(IsOneWay = true)]
        void StopExternalService(string serviceName);

        [OperationContract(IsOneWay = true)]
        void UninstallExternalService(string serviceName);

        [OperationContract(IsOneWay = true)]
        void KillExternalProcess(string processName);
    }

    public interface IWatchdogServiceProxy
    {
        string Uri { get; }
        bool IsOnline { get; }

        void Start();

        void Stop();

        bool IsConnected();

        void StartAll(bool force = false);

        void StopAll();

        void StartSingle(string key, bool force = false);

        void StopSingle(string key);

        /// <summary>
        /// The proxy exposes IEnumerable&lt;string&gt; where the contract returns
        /// List&lt;string&gt;, so callers of the proxy cannot rely on list operations.
        /// </summary>
        IEnumerable<string> GetAll();

        void Shutdown();

        void UninstallAllServices();

        void UninstallSingleService(string key);

        void StopExternalService(string serviceName);

        void UninstallExternalService(string serviceName);

        void KillExternalProcess(string processName);
        /// <summary>
        /// Occurs, when Online is changing.
        /// </summary>
        event System.EventHandler OnlineChanged;
    }

    [ServiceKnownType(typeof(ClientRetryLaterException))]
    [ServiceKnownType(typeof(ClientNotFoundException))]
    [ServiceKnownType(typeof(ClientSecurityException))]
    [ServiceKnownType(typeof(ClientRemovedException))]
    [ServiceKnownType(typeof(ClientAlreadyConnectedException))]
    public interface IWatchdogServiceCallback : IBaseNotification
    {
        [OperationContract(IsOneWay = true)]
        void OperationCompleteCallBack();
    }
}
