/*
 * Declares an event handler delegate and its event data, which carries one Online flag set when it
 * is created.
 */
using System;

namespace At.Soldera.Sms2.Shared.Base
{
    public delegate void OnlineEventHandler(object sender, OnlineChangedEventArgs e);

    public class OnlineChangedEventArgs : EventArgs
    {
        public bool Online { get; private set; }

        public OnlineChangedEventArgs(bool online)
        {
            this.Online = online;
        }
    }
}
