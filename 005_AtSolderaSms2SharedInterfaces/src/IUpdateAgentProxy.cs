/*
 * Client-side wrapper for the update agent. It offers connection control through Start, Stop,
 * IsConnected, Uri and IsOnline, along with the agent's update and version calls. It also provides
 * asynchronous download, customer and site requests, each of which hands back a Function through
 * an out parameter.
 */
using System;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface IUpdateAgentProxy
    {
        string Uri { get; }
        bool IsOnline { get; }

        void Start();

        void Stop();

        bool IsConnected();

        void UpdateClient(string version);

        string GetInstalledVersion();

        string GetBinaryVersion();

        string GetConfigVersion();

        void StopDataAccessService(string version);

        void StartDatabaseUpgrade(string version);

        void SetUpdateServer();

        void DownloadBinariesAsync(string version, out Function function);

        void GetCustomerAsync(out Function function);

        void GetSiteAsync(out Function function);
        /// <summary>
        /// Occurs, when Online is changing.
        /// </summary>
        event EventHandler OnlineChanged;
    }
}
