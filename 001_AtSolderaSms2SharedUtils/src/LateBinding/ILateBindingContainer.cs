using System;
using System.Reflection;
using System.Collections.Generic;

namespace At.Soldera.Sms2.Shared.Utils.LateBinding
{

  /// <summary>
  /// Delegate to execute a method
  /// </summary>
  /// <param name="instance">instance</param>
  /// <param name="arguments">arguments to pass</param>
  /// <returns>result of the method</returns>
  public delegate object LateBoundGetter(object instance, params object[] arguments);

  /// <summary>
  /// Delegate to execute a method without result
  /// </summary>
  public delegate void LateBoundSetter(object instance, params object[] arguments);
  
  /// <summary>
  /// Provides information about the objects that are the target of generating late binding delegates
  /// </summary>
  public interface ILateBindingContainer
  {

    /// <summary>
    /// Gets the type the class extensions are generated for
    /// </summary>
    Type TargetType { get; }

    /// <summary>
    /// Holds read/writable propertyinfos found. Maps propertyname to <see cref="PropertyInfo"/>
    /// </summary>
    Dictionary<string, PropertyInfo> ReadWriteProperties { get; }

    /// <summary>
    /// Holds all read-only property infos found. Maps propertyname to <see cref="PropertyInfo"/>
    /// </summary>
    Dictionary<string, PropertyInfo> ReadableProperties { get; }

    /// <summary>
    /// Holds all write-only property infos found. Maps propertyname to <see cref="PropertyInfo"/>
    /// </summary>
    Dictionary<string, PropertyInfo> WritableProperties { get; }
    /// <summary>
    /// Holds all methods found. maps methodname -> signaturename -> <see cref="MethodInfo"/>
    /// </summary>
    Dictionary<string, Dictionary<string, MethodInfo>> Methods { get; }

    /// <summary>
    /// Holds all static methods found. maps methodname -> signaturename -> <see cref="MethodInfo"/>
    /// </summary>
    Dictionary<string, Dictionary<string, MethodInfo>> StaticMethods { get; }

    /// <summary>
    /// Holds all Property getter delegates.
    /// </summary>
    Dictionary<string, LateBoundGetter> PropertyGetters { get; }

    /// <summary>
    /// Holds all property setter delegates.
    /// </summary>
    Dictionary<string, LateBoundSetter> PropertySetters { get; }

    /// <summary>
    /// Holds all method delegates. Maps methodname -> signaturename -> <see cref="DynamicMethodDelegate"/>
    /// </summary>
    Dictionary<string, Dictionary<string, DynamicMethodDelegate>> MethodDelegates { get; }

    /// <summary>
    /// Holds all static method delegates. Maps methodname -> signaturename -> <see cref="DynamicMethodDelegate"/>
    /// </summary>
    Dictionary<string, Dictionary<string, DynamicMethodDelegate>> StaticMethodDelegates { get; }

  }
}
