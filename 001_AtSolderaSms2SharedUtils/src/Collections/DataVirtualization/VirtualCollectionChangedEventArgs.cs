namespace At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization
{
    using System;

    /// <summary>
    /// Arguments of a change of a virtual collection; Reset tells that the whole collection changed.
    /// </summary>
    public class VirtualCollectionChangedEventArgs : EventArgs
    {
        public bool Reset { get; set; }
    }
}
