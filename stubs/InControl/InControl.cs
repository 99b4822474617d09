// Stand-in for InControl (the input library): the scripts only write `using InControl;` and use
// none of its types. A namespace exists for C# only if it holds a type, so this placeholder is
// here to make the namespace exist; it is internal and nothing uses it.
namespace InControl
{
    internal static class NamespacePlaceholder
    {
    }
}
