// Stand-in for the marker interfaces of Spring.NET AOP and AopAlliance (no registry serves them).
// Spring finds AfterThrowing(Exception) on an IThrowsAdvice by reflection.
namespace AopAlliance.Aop
{
    public interface IAdvice
    {
    }
}

namespace Spring.Aop
{
    public interface IThrowsAdvice : AopAlliance.Aop.IAdvice
    {
    }
}
