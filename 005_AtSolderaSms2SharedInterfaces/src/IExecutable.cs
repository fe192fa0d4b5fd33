/*
 * Generic contract for an object that performs its work on each Execute call and yields a result
 * of type T.
 */
namespace At.Soldera.Sms2.Shared.Interfaces
{
    public interface IExecutable<T>
    {
        T Execute();
    }
}
