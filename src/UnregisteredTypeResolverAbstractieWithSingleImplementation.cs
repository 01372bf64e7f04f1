/*
 * Resolves an interface or abstract class to its one implementation among the loaded types; null when
 * it has none or more than one, and for a concrete class.
 */
namespace Lantenix.Common.Ioc.LightInject;

public class UnregisteredTypeResolverAbstractieWithSingleImplementation : IUnregisteredTypeResolver
{
    readonly GetImplementationsInLoadedTypes _getImplementations;

    public UnregisteredTypeResolverAbstractieWithSingleImplementation(GetImplementationsInLoadedTypes getImplementations)
    {
        _getImplementations = getImplementations;
    }

    public Type? Resolve(Type serviceType)
    {
        if (!serviceType.IsAbstract)
        {
            return null;
        }
        var implementations = _getImplementations.Get(serviceType);
        return implementations.Count == 1 ? implementations[0] : null;
    }
}
