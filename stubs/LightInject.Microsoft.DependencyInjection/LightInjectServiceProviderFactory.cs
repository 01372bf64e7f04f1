/*
 * Stand-in for the LightInject.Microsoft.DependencyInjection package, which is not served here: only
 * the members that this library calls, doing their work on LightInject itself.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace LightInject.Microsoft.DependencyInjection;

public static class DependencyInjectionContainerExtensions
{
    public static ContainerOptions Clone(this ContainerOptions options)
    {
        var clone = new ContainerOptions();
        foreach (var property in typeof(ContainerOptions).GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            property.SetValue(clone, property.GetValue(options));
        }
        return clone;
    }

    public static ContainerOptions WithMicrosoftSettings(this ContainerOptions options)
    {
        options.EnableMicrosoftCompatibility = true;
        options.EnablePropertyInjection = false;
        options.EnableCurrentScope = false;
        options.EnableOptionalArguments = true;
        return options;
    }

    /// <summary>
    /// The package also registers IServiceProvider and an IServiceScopeFactory so that scopes can
    /// be created; this stub registers only the collection's descriptors.
    /// </summary>
    public static IServiceProvider CreateServiceProvider(this IServiceContainer container, IServiceCollection services)
    {
        foreach (var descriptor in services)
        {
            ILifetime? lifetime = descriptor.Lifetime switch
            {
                ServiceLifetime.Singleton => new PerContainerLifetime(),
                ServiceLifetime.Scoped => new PerScopeLifetime(),
                _ => null
            };
            if (descriptor.ImplementationType != null)
            {
                container.Register(descriptor.ServiceType, descriptor.ImplementationType, lifetime);
            }
            else
            {
                // When a descriptor has both an instance and a factory, the stub takes the
                // instance; the factory receives a provider that wraps the resolving factory.
                container.Register(descriptor.ServiceType, factory => descriptor.ImplementationInstance
                    ?? descriptor.ImplementationFactory!(new LightInjectServiceProvider(factory)), lifetime);
            }
        }
        return new LightInjectServiceProvider(container);
    }
}

public class LightInjectServiceProviderFactory : IServiceProviderFactory<IServiceContainer>
{
    readonly IServiceContainer _container;
    IServiceCollection? _services;

    public LightInjectServiceProviderFactory(IServiceContainer container)
    {
        _container = container;
    }

    public IServiceContainer CreateBuilder(IServiceCollection services)
    {
        _services = services;
        return _container;
    }

    public IServiceProvider CreateServiceProvider(IServiceContainer container)
    {
        return container.CreateServiceProvider(_services!);
    }
}

class LightInjectServiceProvider : IServiceProvider
{
    readonly IServiceFactory _factory;

    public LightInjectServiceProvider(IServiceFactory factory)
    {
        _factory = factory;
    }

    public object? GetService(Type serviceType)
    {
        return _factory.TryGetInstance(serviceType);
    }
}
