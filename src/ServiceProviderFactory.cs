/*
 * Implements the host's two-step factory contract: CreateBuilder pairs a new Microsoft-compatible
 * LightInject container with the service collection, and CreateServiceProvider later attaches the
 * filtered fallback and builds the provider from both.
 */
using LightInject;
using LightInject.Microsoft.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.LightInject;

public class ServiceProviderFactory : IServiceProviderFactory<(ServiceContainer container,IServiceCollection)>
{
    readonly Func<Type, bool> _typesToAllowFallback;

    public ServiceProviderFactory(Func<Type, bool> typesToAllowFallback)
    {
        _typesToAllowFallback = typesToAllowFallback;
    }

    public (ServiceContainer container, IServiceCollection) CreateBuilder(IServiceCollection services)
    {
        var options = new ContainerOptions().Clone().WithMicrosoftSettings();
        // No fallback is registered here, so the container has none until CreateServiceProvider
        // runs.
        var container = new ServiceContainer(options);

        return (container, services);
    }

    public IServiceProvider CreateServiceProvider((ServiceContainer container, IServiceCollection) args)
    {
        var (container, services) = args;
        var unregisterTypeHandler = new UnregisterTypeHandler(container, new IUnregisteredTypeResolver[]
        {
            new UnregisteredTypeResolverAbstractieWithSingleImplementation(
                new GetImplementationsInLoadedTypes()),
            new UnregisteredTypeResolverAllImplementations()
        }, _typesToAllowFallback
        );
        container.RegisterFallback(unregisterTypeHandler.Supports,
            unregisterTypeHandler.Handle);

        // Services registered in the collection are served from this container, and anything
        // missing goes through the fallback.
        return container.CreateServiceProvider(services);
    }
}
