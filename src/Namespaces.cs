// Namespaces that the game's files import but use nothing from. A namespace exists only with a
// declaration inside it, so each holds an empty internal placeholder.

namespace NORLETECUnityLibrary
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace BraroNia.InfinityRoad.Data
{
    internal static class NamespacePlaceholder
    {
    }
}

