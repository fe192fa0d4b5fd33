/*
 * Contract for any object that exposes its SmsObjectId through a read-only Id property.
 */
using At.Soldera.Sms2.Shared.DynamicObjects.Element;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface ISmsObjectIdContainer
    {
        SmsObjectId Id { get; }
    }
}
