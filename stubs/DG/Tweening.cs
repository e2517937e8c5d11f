// Stand-in for DOTween (DG.Tweening): the namespace only, so src/PauseGamePopupControl.cs's
// "using DG.Tweening;" resolves; nothing of DOTween is called. Not the real library.
namespace DG.Tweening
{
}
