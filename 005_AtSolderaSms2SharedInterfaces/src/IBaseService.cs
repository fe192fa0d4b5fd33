namespace At.Soldera.Sms2.Shared.Interfaces
{
    /// <summary>
    /// Base of the service contracts of the system's services.
    /// </summary>
    public interface IBaseService
    {
    }

    /// <summary>
    /// Base of the callback contracts that the services notify their clients through.
    /// </summary>
    public interface IBaseNotification
    {
    }
}
