// Stand-in for the engine's UnityEngine.AI namespace: an internal placeholder, since src only imports the namespace.
// (`using UnityEngine.AI;` needs the namespace to exist; nothing of it is called.)
namespace UnityEngine.AI
{
    internal static class NamespacePlaceholder
    {
    }
}
