/*
 * Untyped field setter. The instance is passed by ref so the setter can replace it.
 */
namespace At.Soldera.Sms2.Shared.Utils.LateBinding
{
    public delegate void FieldSetterDelegate(ref object instance, object value);
}
