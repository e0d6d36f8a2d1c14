// Replacement for the outside asset DuloGames UI (not available here), written from its callers: a value a TweenRunner can run.
namespace DuloGames.UI.Tweens
{
    public interface ITweenValue
    {
        float duration { get; }
        bool ignoreTimeScale { get; }

        /// <summary>
        /// Applies the value at this share of the tween, 0 to 1.
        /// </summary>
        void TweenValue(float percentage);

        void Finished();
    }
}
