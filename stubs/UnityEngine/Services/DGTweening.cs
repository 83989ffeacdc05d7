// Stand-in for the tween library's namespace DG.Tweening: four scripts import it but use nothing of it.
namespace DG.Tweening
{
    internal static class NamespaceAnchor
    {
    }
}
