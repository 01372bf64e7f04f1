/*
 * Exposes an IServiceProvider through IIocContainer: the generic Get throws when the service
 * cannot be resolved, while the Type overload returns null instead.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Lantenix.Common.Ioc.LightInject;

public class IocContainerAdapter : IIocContainer
{
    readonly IServiceProvider _provider;

    public IocContainerAdapter(IServiceProvider provider)
    {
        _provider = provider;
    }

    public T Get<T>() where T : class
    {
        return _provider.GetRequiredService<T>();
    }

    public object? Get(Type type)
    {
        return _provider.GetService(type);
    }

    public static IocContainerAdapter Create(IServiceProvider provider)
    {
        return new IocContainerAdapter(provider);
    }
}
