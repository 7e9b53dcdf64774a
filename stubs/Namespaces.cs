// Stand-in for TextMesh Pro (TMPro) and UnityEngine.EventSystems: the game's scripts only name these
// namespaces, so each holds one internal marker type that makes the namespace exist.
namespace TMPro
{
    internal class Marker
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal class Marker
    {
    }
}
