/*
 * Session-based WCF duplex contract for an agent that updates a client installation. The caller
 * can set the update server, trigger an update to a version, stop the data access service, start a
 * database upgrade, or run a named function, all as one-way calls. It reads the installed, binary
 * and config versions through two-way calls. The callback carries state changes with optional
 * arguments, script output, and a completion call holding the three version strings.
 */
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;
using At.Soldera.Sms2.Shared.Utils.WCF;
using System.Collections.Generic;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract(
        ConfigurationName = "SmsUpdateAgent",
        SessionMode = SessionMode.Required,
        CallbackContract = typeof(IUpdateAgentCallback)
    )]
    public interface IUpdateAgent : IWcfBase, IBaseService
    {
        [OperationContract(IsOneWay = true)]
        void UpdateClient(string version);

        [OperationContract(IsOneWay = true)]
        void SetUpdateServer(string address);

        [OperationContract(IsOneWay = false)]
        string GetInstalledVersion();

        [OperationContract(IsOneWay = false)]
        string GetBinaryVersion();

        [OperationContract(IsOneWay = false)]
        string GetConfigVersion();

        [OperationContract(IsOneWay = true)]
        void StopDataAccessService(string version);

        [OperationContract(IsOneWay = true)]
        void StartDatabaseUpgrade(string version);

        /// <summary>
        /// The args parameter defaults to null, so a function that needs no arguments can be sent
        /// without a list.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ExecuteFunction(string function, IList<object> args = null);
    }

    [ServiceKnownType(typeof(ClientRemovedException))]
    [ServiceKnownType(typeof(ClientNotFoundException))]
    [ServiceKnownType(typeof(ClientAlreadyConnectedException))]
    [ServiceKnownType(typeof(ClientSecurityException))]
    [ServiceKnownType(typeof(ClientRetryLaterException))]
    public interface IUpdateAgentCallback : IBaseNotification
    {
        [OperationContract(IsOneWay = true)]
        void UpdateCompleteCallBack(string installedVersion, string binaryVersion, string configVersion);

        [OperationContract(IsOneWay = true)]
        void UpdateStateCallBack(string currentState, IList<object> args = null);

        [OperationContract(IsOneWay = true)]
        void ScriptOutputCallBack(string output);
    }
}
