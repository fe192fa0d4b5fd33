/*
 * Session-based WCF duplex contract for diagnosing a process. A client initialises diagnostics,
 * reads the process id and the list of callable diagnostic methods, and then invokes one by name
 * with untyped arguments. The callback contract carries one-way calls back to the client,
 * including asynchronous information for a given diagnostic method.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Diagnostic;
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.Utils.WCF;
using System.Collections.Generic;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract(
        ConfigurationName = "ProcessDiagnosticService",
        SessionMode = SessionMode.Required,
        CallbackContract = typeof(IGenericProcessDiagnosticServiceCallback)
    )]
    [ServiceKnownType(typeof(string[]))]
    [ServiceKnownType(typeof(uint[]))]
    [ServiceKnownType(typeof(int[]))]
    [ServiceKnownType(typeof(long[]))]
    [ServiceKnownType(typeof(long[]))]
    [ServiceKnownType(typeof(SmsObjectId))]
    [ServiceKnownType(typeof(DiagnosticParameterTyp))]
    [ServiceKnownType(typeof(float[]))]
    [ServiceKnownType(typeof(double[]))]
    public interface IGenericProcessDiagnosticService : IWcfBase
    {
        [OperationContract(IsOneWay = false)]
        bool InitProcessDiagnostic();

        [OperationContract(IsOneWay = false)]
        SmsObjectId GetProcessId();

        [OperationContract(IsOneWay = false)]
        List<DiagnosticMethodInfo> GetProcessDiagnosticMethods();

        /// <summary>
        /// The arguments travel as object[], so each element must be one of the ServiceKnownType
        /// types listed on this contract, or WCF cannot serialize it.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        string CallMethod(string methodName, object[] parm);

    }

    public interface IGenericProcessDiagnosticServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void EmptyCallback();

        [OperationContract(IsOneWay = true)]
        void AsyncProcessDiagnostic(DiagnosticMethodInfo method, string info);
    }

}
