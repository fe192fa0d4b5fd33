namespace At.Soldera.Sms2.Shared.Utils.Collections.DataVirtualization
{
    using System.ComponentModel;

    /// <summary>
    /// IDataWrapper Interface, providing a Data Property which holds the Entity and a NotifyPropertyChanged event
    /// </summary>
    /// <typeparam name="T">Generic</typeparam>
    public interface IDataWrapper<out T> : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the Data.
        /// </summary>
        /// <value>
        /// The Data
        /// </value>
        T Data { get; }
    }
}
