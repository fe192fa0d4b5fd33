/*
 * Untyped method call delegate taking boxed arguments and returning object.
 */
namespace At.Soldera.Sms2.Shared.Utils.LateBinding {
    public delegate object DynamicMethodDelegate(object instance, params object[] arguments);
}
