/*
 * Lists the concrete classes, among the types of the assemblies loaded in the process, that can stand
 * for a given type.
 */
using System.Collections.Immutable;

namespace Lantenix.Common.Ioc.LightInject;

public class GetImplementationsInLoadedTypes
{
    public IImmutableList<Type> Get(Type serviceType)
    {
        return AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(assembly => assembly.GetTypes())
            .Where(type => type.IsClass && !type.IsAbstract && serviceType.IsAssignableFrom(type))
            .ToImmutableArray();
    }
}
