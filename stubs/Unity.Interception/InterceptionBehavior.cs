// Stand-in for the interfaces of Unity's interception extension that the project implements and
// calls (no registry serves the package). The interception host itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Practices.Unity.InterceptionExtension
{
    public delegate IMethodReturn InvokeInterceptionBehaviorDelegate(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

    public delegate InvokeInterceptionBehaviorDelegate GetNextInterceptionBehaviorDelegate();

    public interface IMethodInvocation
    {
        MethodBase MethodBase { get; }

        IList Inputs { get; }
    }

    public interface IMethodReturn
    {
        Exception Exception { get; set; }

        object ReturnValue { get; set; }
    }

    public interface IInterceptionBehavior
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextInterceptionBehaviorDelegate getNext);

        IEnumerable<Type> GetRequiredInterfaces();

        bool WillExecute { get; }
    }
}
