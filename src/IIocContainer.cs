/*
 * Resolves services: the generic Get throws when the service cannot be resolved, while the Type
 * overload returns null instead.
 */
namespace Lantenix.Common.Ioc;

public interface IIocContainer
{
    T Get<T>() where T : class;

    object? Get(Type type);
}
