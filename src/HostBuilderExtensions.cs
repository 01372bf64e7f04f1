/*
 * Installs a LightInject service provider factory on a host builder, and that factory's container
 * resolves unregistered services only for types the filter accepts.
 */
using LightInject.Microsoft.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Lantenix.Common.ExtensionMethods;

namespace Lantenix.Common.Ioc.LightInject;

public static class HostBuilderExtensions
{
    public static T UseLightInject<T>(this T builder,
        Func<Type, bool>? typesToAllowFallback = null) where T : IHostBuilder
    {
        return builder.With(() =>
            builder.UseServiceProviderFactory(
                new LightInjectServiceProviderFactory(
                    new ServiceContainerFactory(
                        typesToAllowFallback ?? OnlyLantenixTypes
                    ).Create()
                )
            )
        );
    }

    private static bool OnlyLantenixTypes(Type type)
    {
        // Types in the global namespace have a null namespace and are rejected, as are types
        // directly in Lantenix with no trailing dot.
        return type.Namespace?.StartsWith("Lantenix.") ?? false;
    }
}
