// Stand-in for the in-app-purchase service's namespace (UnityEngine.Purchasing), imported by carBodyManager, which uses none of its types.
namespace UnityEngine.Purchasing { internal static class NamespaceAnchor { } }
