/*
 * Lets a call be chained on any object: With runs the action and returns the object it was called on.
 */
namespace Lantenix.Common.ExtensionMethods;

public static class ObjectExtensions
{
    public static T With<T>(this T target, Action action)
    {
        action();
        return target;
    }
}
