/*
 * Finds the implementation type to build for a service type nobody registered, or null when it has
 * none.
 */
namespace Lantenix.Common.Ioc.LightInject;

public interface IUnregisteredTypeResolver
{
    Type? Resolve(Type serviceType);
}
