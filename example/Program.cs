/*
 * Example caller: a host with UseLightInject greets each name on the command line through services
 * nobody registered, and shows that a type outside Lantenix. is not served.
 */
using Lantenix.Common.Ioc.LightInject;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Lantenix.Example;

public record Salutation(string Word);

public interface IGreeter
{
    string Greet(string name);
}

/// <summary>
/// The host registers no IGreeter, and Greeter is the only class here that implements it, so the
/// host serves Greeter for IGreeter and builds it with the Salutation singleton added on the line
/// above.
/// </summary>
public record Greeter(Salutation Salutation) : IGreeter
{
    public string Greet(string name)
    {
        return $"{Salutation.Word}, {name}!";
    }
}

/// <summary>
/// LetterCounter is concrete, unregistered and in a Lantenix. namespace, so it is served as itself.
/// </summary>
public class LetterCounter
{
    public int Count(string name)
    {
        return name.Count(char.IsLetter);
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        using var host = Host.CreateDefaultBuilder().UseLightInject()
            .ConfigureServices(services => services.AddSingleton(new Salutation("Hello"))).Build();
        var container = IocContainerAdapter.Create(host.Services);
        foreach (var name in args)
        {
            // Both services are requested again for every name on the command line.
            Console.WriteLine($"{container.Get<IGreeter>().Greet(name)} {container.Get<LetterCounter>().Count(name)} letters.");
        }
        // Random lives in System, outside Lantenix., so this overload prints null.
        Console.WriteLine($"Get(typeof(Random)) gives {container.Get(typeof(Random)) ?? "null"}");
        try
        {
            // The generic overload throws for the same type that the Type overload returned null
            // for.
            container.Get<Random>();
        }
        catch (InvalidOperationException exception)
        {
            Console.WriteLine($"Get<Random> throws: {exception.Message}");
        }
    }
}
