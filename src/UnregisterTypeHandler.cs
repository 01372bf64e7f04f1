/*
 * Decides whether the container's fallback takes an unregistered service type: the filter must
 * accept the type and at least one resolver must find an implementation for it.
 */
using System.Collections.Immutable;
using LightInject;

namespace Lantenix.Common.Ioc.LightInject;

public class UnregisterTypeHandler
{
    readonly IEnumerable<IUnregisteredTypeResolver> _unregisteredTypeResolvers;
    readonly Func<Type, bool> _typesToSupport;
    readonly ServiceContainer _container;

    public UnregisterTypeHandler(ServiceContainer container,
        IEnumerable<IUnregisteredTypeResolver> unregisteredTypeResolvers, Func<Type, bool> typesToSupport)
    {
        _unregisteredTypeResolvers = unregisteredTypeResolvers;
        _typesToSupport = typesToSupport;
        _container = container;
    }

    /// <summary>
    /// Takes the filter before the resolvers, the reverse of the constructor's order.
    /// </summary>
    public static UnregisterTypeHandler Create(ServiceContainer container, Func<Type, bool> typesToSupport,
        IEnumerable<IUnregisteredTypeResolver> unregisteredTypeResolvers)
    {
        return new UnregisterTypeHandler(container, unregisteredTypeResolvers, typesToSupport);
    }

    public bool Supports(Type serviceType, string serviceName)
    {
        // The filter runs first, so resolvers never see rejected types; the service name is
        // ignored.
        return _typesToSupport(serviceType) && GetImplementationTypes(serviceType).Any();
    }

    public object Handle(ServiceRequest request)
    {
        // The constructor is called here, its dependencies taken from the container: LightInject's
        // Create would register the type and resolve it, landing in this fallback again.
        var constructor = GetImplementationTypes(request.ServiceType)[0].GetConstructors()
            .OrderByDescending(candidate => candidate.GetParameters().Length).First();
        return constructor.Invoke(constructor.GetParameters()
            .Select(parameter => request.ServiceFactory.GetInstance(parameter.ParameterType)).ToArray());
    }

    IImmutableList<Type> GetImplementationTypes(Type serviceType)
    {
        // All resolvers are asked and null results are dropped, so an empty list means the type is
        // unsupported.
        return _unregisteredTypeResolvers.Select(resolver => resolver.Resolve(serviceType)).Where(type => type != null).ToImmutableArray();
    }
}
