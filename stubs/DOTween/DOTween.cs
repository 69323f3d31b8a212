// DG.Tweening stand-in: the two files that import this namespace (CommonGuide.cs, GuideBodyUI.cs) call none of its
// members (their tweens are the game's own TweenScale/TweenPosition), so only the namespace and its entry class exist.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
