// Replacement for the outside asset DuloGames UI (not available here), written from its callers: runs a tween in a coroutine.
using System.Collections;
using UnityEngine;

namespace DuloGames.UI.Tweens
{
    public class TweenRunner<T> where T : struct, ITweenValue
    {
        private MonoBehaviour container;
        private Coroutine running;
        private int runs;

        public void Init(MonoBehaviour coroutineContainer)
        {
            container = coroutineContainer;
        }

        /// <summary>
        /// Stops the running tween and starts this one on the container given to Init.
        /// </summary>
        public void StartTween(T info)
        {
            StopTween();
            int run = ++runs;
            Coroutine started = container.StartCoroutine(Run(info));
            // A tween of no length ends inside StartCoroutine, and its finish callback may already
            // have started the next one.
            if (run == runs)
            {
                running = started;
            }
        }

        public void StopTween()
        {
            if (running != null)
            {
                container.StopCoroutine(running);
                running = null;
            }
        }

        private IEnumerator Run(T info)
        {
            float elapsed = 0f;
            while (elapsed < info.duration)
            {
                elapsed += info.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                info.TweenValue(elapsed < info.duration ? elapsed / info.duration : 1f);
                yield return null;
            }
            // The finish callback may start the next tween, which must not stop this one.
            running = null;
            runs++;
            info.TweenValue(1f);
            info.Finished();
        }
    }
}
