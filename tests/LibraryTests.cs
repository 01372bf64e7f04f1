/*
 * Each job of the library through its own classes, and the rules by which the fallback takes an
 * unregistered type.
 */
using Lantenix.Tests;
using LightInject;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Lantenix.Common.Ioc.LightInject.Tests;

public class LibraryTests
{
    /// <summary>
    /// Every test registers one Registered instance, because SingleImplementation needs one in its
    /// constructor.
    /// </summary>
    static IHost Build(IHostBuilder builder)
    {
        return builder.ConfigureServices(services => services.AddSingleton(new Registered())).Build();
    }

    [Fact]
    public async Task UseLightInjectServesHostAndUnregisteredLantenixServices()
    {
        // With no filter, only types in namespaces under Lantenix. are accepted:
        // Lantenix.Tests.Concrete is served, while InLantenixItself (namespace Lantenix) and
        // InGlobalNamespace are not.
        using var host = Build(Host.CreateDefaultBuilder().UseLightInject());
        await host.StartAsync();
        var services = host.Services;

        Assert.NotNull(services.GetService<ILogger<LibraryTests>>());
        Assert.NotNull(services.GetService<IHostApplicationLifetime>());
        // Records compare by value, so both sides are equal when they hold the same singleton
        // Registered.
        Assert.Equal(new SingleImplementation(services.GetRequiredService<Registered>()), services.GetService<ISingle>());
        Assert.NotNull(services.GetService<Concrete>());
        // ITwice has two implementations, First and Second, so the single-implementation resolver
        // gives null.
        Assert.Null(services.GetService<ITwice>());
        Assert.Null(services.GetService<Random>());
        Assert.Null(services.GetService<InGlobalNamespace>());
        Assert.Null(services.GetService<InLantenixItself>());
        await host.StopAsync();
    }

    [Fact]
    public void UseLightInjectTakesTheGivenFilter()
    {
        // The given filter replaces the default, so Concrete, which the default accepts, is
        // refused here.
        var services = Build(Host.CreateDefaultBuilder().UseLightInject(type => type == typeof(InGlobalNamespace))).Services;

        Assert.NotNull(services.GetService<InGlobalNamespace>());
        Assert.Null(services.GetService<Concrete>());
    }

    [Fact]
    public void ServiceProviderFactoryAttachesTheFallback()
    {
        // The factory is attached directly to a bare HostBuilder, to show it works without
        // UseLightInject.
        var services = Build(new HostBuilder().UseServiceProviderFactory(new ServiceProviderFactory(type => type == typeof(ISingle)))).Services;

        Assert.IsType<SingleImplementation>(services.GetService<ISingle>());
        Assert.Null(services.GetService<Concrete>());
    }

    [Fact]
    public void ServiceContainerFactoryServesAcceptedTypes()
    {
        var container = new ServiceContainerFactory(type => type != typeof(InGlobalNamespace)).Create();

        // The second request shows that a type the fallback accepted is served again.
        Assert.IsType<Concrete>(container.GetInstance(typeof(Concrete)));
        Assert.IsType<Concrete>(container.GetInstance(typeof(Concrete)));
        // For a refused type, TryGetInstance gives null instead of throwing.
        Assert.Null(container.TryGetInstance(typeof(InGlobalNamespace)));
    }

    [Fact]
    public void IocContainerAdapterThrowsOrGivesNull()
    {
        var container = IocContainerAdapter.Create(Build(Host.CreateDefaultBuilder().UseLightInject()).Services);

        Assert.IsType<SingleImplementation>(container.Get<ISingle>());
        // Random is outside Lantenix., so the generic Get throws while the Type overload below
        // returns null.
        Assert.Throws<InvalidOperationException>(() => container.Get<Random>());
        Assert.Null(container.Get(typeof(Random)));
    }

    [Fact]
    public void HandlerSupportsAcceptedTypesThatAResolverAnswers()
    {
        // This resolver has no list of loaded types: asked for an interface, it would throw.
        var handler = UnregisterTypeHandler.Create(new ServiceContainer(), type => type != typeof(ISingle),
            new IUnregisteredTypeResolver[] { new UnregisteredTypeResolverAbstractieWithSingleImplementation(null!) });

        // The filter refuses ISingle before the resolver is asked, which is why its null list is
        // never touched.
        Assert.False(handler.Supports(typeof(ISingle), ""));
        // Concrete passes the filter, but this resolver returns null for a non-abstract type
        // without reading its list.
        Assert.False(handler.Supports(typeof(Concrete), ""));
        // The concrete-class resolver rejects interfaces, so combining the two resolvers covers
        // both kinds of type.
        Assert.Null(new UnregisteredTypeResolverAllImplementations().Resolve(typeof(ISingle)));
    }
}
