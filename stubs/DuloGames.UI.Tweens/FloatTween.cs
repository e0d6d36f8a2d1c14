// Replacement for the outside asset DuloGames UI (not available here), written from its callers: a float tween.
using UnityEngine.Events;

namespace DuloGames.UI.Tweens
{
    public struct FloatTween : ITweenValue
    {
        private UnityAction<float> onChanged;
        private UnityAction onFinish;

        public float duration { get; set; }
        public float startFloat { get; set; }
        public float targetFloat { get; set; }
        public bool ignoreTimeScale { get; set; }

        public void AddOnChangedCallback(UnityAction<float> callback)
        {
            onChanged += callback;
        }

        public void AddOnFinishCallback(UnityAction callback)
        {
            onFinish += callback;
        }

        public void TweenValue(float percentage)
        {
            // Unlike the library's tween, which uses Mathf.Lerp, this stub does not clamp the
            // share to 0 to 1.
            onChanged?.Invoke(startFloat + (targetFloat - startFloat) * percentage);
        }

        public void Finished()
        {
            onFinish?.Invoke();
        }
    }
}
