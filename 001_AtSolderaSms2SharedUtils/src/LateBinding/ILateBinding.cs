
/*
 * Contract for name-based late binding: reading and setting properties and invoking methods by
 * string name, with extra arguments passed through. Each call has an untyped form and a generic
 * typed form.
 */
using System.Collections.Concurrent;
using System.Reflection.Emit;

namespace At.Soldera.Sms2.Shared.Utils.LateBinding
{
    public interface ILateBinding
    {
        ILateBindingContainer LateBinding { get; }

        object GetProperty(string name, params object[] arguments);

        T GetProperty<T>(string name, params object[] arguments);

        void SetProperty(string name, object value, params object[] arguments);

        object Invoke(string name, params object[] arguments);

        T Invoke<T>(string name, params object[] arguments);

    }
}
