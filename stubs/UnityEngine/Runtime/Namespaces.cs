// Stand-in for Unity namespaces the game imports but barely uses: UNET's MatchInfo (which also makes UnityEngine.Networking exist), and one placeholder per imported-only namespace.
namespace UnityEngine.Networking.Match
{
    // Only ever the type of a field in the game.
    public class MatchInfo
    {
    }
}

namespace UnityEngine.Analytics
{
    internal static class AnalyticsNamespacePlaceholder
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespacePlaceholder
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class SerializationNamespacePlaceholder
    {
    }
}
