/*
 * Contract for a type that saves its state with Persist and can rebuild it from saved data.
 */
namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface IPersistance
    {
        void InitFromPersistentData(dynamic archivedUplinks = null);

        void Persist();
    }
}
