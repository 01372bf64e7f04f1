/*
 * Creates a standalone LightInject container with Microsoft-compatible options and attaches a
 * fallback, so services nobody registered can still be resolved when the filter accepts their type
 * and a resolver finds an implementation.
 */
using LightInject;
using LightInject.Microsoft.DependencyInjection;

namespace Lantenix.Common.Ioc.LightInject;

public class ServiceContainerFactory
{
    readonly Func<Type, bool> _typesToAllowFallback;

    public ServiceContainerFactory(Func<Type, bool> typesToAllowFallback)
    {
        _typesToAllowFallback = typesToAllowFallback;
    }

    public IServiceContainer Create()
    {
        var options = new ContainerOptions().Clone().WithMicrosoftSettings();
        var container = new ServiceContainer(options);
        
        var unregisterTypeHandler = new UnregisterTypeHandler(container, new IUnregisteredTypeResolver[]
        {
            new UnregisteredTypeResolverAbstractieWithSingleImplementation(
                new GetImplementationsInLoadedTypes()),
            new UnregisteredTypeResolverAllImplementations()
        }, _typesToAllowFallback
        );
        // For each unresolved type and name, LightInject asks Supports first and calls Handle only
        // when Supports returns true.
        container.RegisterFallback(unregisterTypeHandler.Supports,
            unregisterTypeHandler.Handle);

        return container;
    }
}
