/*
 * Client-side counterpart of IMsgRenderService. It offers the same five render calls, plus Start
 * and Stop for the connection, an IsConnected check, the endpoint Uri, and an IsOnline flag whose
 * changes are announced through OnlineChanged.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using System;
using System.Collections.Generic;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface IMsgRenderServiceProxy
    {
        string Uri { get; }
        bool IsOnline { get; }

        void Start();

        void Stop();

        bool IsConnected();

        string RenderStatusText(SmsEvent smsEvent, IEnumerable<int> localeIds);

        string RenderObjectTypePortText(SmsEvent smsEvent, IEnumerable<int> localeIds);

        string RenderDeviceSetPortText(SmsEvent smsEvent, IEnumerable<int> localeIds);

        string GetLocationText(SmsEvent smsEvent, IEnumerable<int> localeIds);

        string RenderGenericText(SmsEvent smsEvent, string text, IEnumerable<int> localeIds);

        /// <summary>
        /// Occurs, when Online is changing.
        /// </summary>
        event EventHandler OnlineChanged;
    }
}
