// Stand-in for DOTween (namespace DG.Tweening). The game's files import the namespace but call
// none of its members, so it holds only the DOTween class itself.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
