/*
 * Resolves a concrete class to itself, as its own implementation; null for an interface or abstract
 * class.
 */
namespace Lantenix.Common.Ioc.LightInject;

public class UnregisteredTypeResolverAllImplementations : IUnregisteredTypeResolver
{
    public Type? Resolve(Type serviceType)
    {
        return serviceType.IsClass && !serviceType.IsAbstract ? serviceType : null;
    }
}
