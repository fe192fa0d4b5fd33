/*
 * License request contracts. The session-based WCF duplex service takes a one-way RequestLicense
 * for a site, software version, feature type and feature id. The callback's OnLicenseResponse
 * carries the same four values plus a unit count, so a response can be matched to its request.
 * IPolicyServiceProxy wraps the request with Start, Stop, a connection check and an OnlineChanged
 * event.
 */
using At.Soldera.Sms2.Shared.Utils.WCF;
using System.ServiceModel;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    [ServiceContract(
        ConfigurationName = "SmsPolicyService",
        SessionMode = SessionMode.Required,
        CallbackContract = typeof(IPolicyServiceCallback)
    )]
    public interface IPolicyService : IWcfBase, IBaseService
    {
        [OperationContract(IsOneWay = true)]
        void RequestLicense(int site, int softwareVersion, int featureType, string featureId);
    }

    public interface IPolicyServiceProxy
    {
        string Uri { get; }
        bool IsOnline { get; }

        void Start();

        void Stop();

        bool IsConnected();

        void RequestLicense(int site, int softwareVersion, int featureType, string featureId);
        /// <summary>
        /// Occurs, when Online is changing.
        /// </summary>
        event System.EventHandler OnlineChanged;
    }

    [ServiceContract]
    public interface IPolicyServiceCallback : IBaseNotification
    {
        [OperationContract(IsOneWay = true)]
        void OnLicenseResponse(int site, int softwareVersion, int featureType, string featureId, int units);
    }
}
