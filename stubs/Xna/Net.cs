// Stand-in for the namespace Microsoft.Xna.Framework.Net (XNA 4.0 networking), which MonoGame
// DesktopGL lacks. The game only names it in a using directive; a namespace exists for another
// assembly only if it holds a type, so this holds one unused internal type.
namespace Microsoft.Xna.Framework.Net
{
    internal static class NamespacePlaceholder
    {
    }
}
