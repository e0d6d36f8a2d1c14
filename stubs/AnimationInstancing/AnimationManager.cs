// Replacement for the outside asset Animation Instancing (GPU animation renderer, not rebuilt here), written from its callers: the baked animation loader.
using System.Collections;
using System.Collections.Generic;

namespace AnimationInstancing
{
    public class AnimationManager
    {
        private static AnimationManager instance;

        public static AnimationManager Instance => instance ??= new AnimationManager();

        /// <summary>
        /// The bundles loaded so far, by path. There is no baked data to read here.
        /// </summary>
        public readonly List<string> loadedBundles = new List<string>();

        public IEnumerator LoadAnimationAssetBundle(string path)
        {
            loadedBundles.Add(path);
            yield break;
        }
    }
}
