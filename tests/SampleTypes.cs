/*
 * Services for the tests, in the Lantenix. namespaces that the default filter accepts and outside them.
 */
public class InGlobalNamespace;

namespace Lantenix
{
    public class InLantenixItself;
}

namespace Lantenix.Tests
{
    public record Registered;

    public interface ISingle;

    public record SingleImplementation(Registered Registered) : ISingle;

    public class Concrete;

    public interface ITwice;

    public class First : ITwice;

    public class Second : ITwice;
}
