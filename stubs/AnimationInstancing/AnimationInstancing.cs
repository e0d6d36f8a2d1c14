// Replacement for the outside asset Animation Instancing (GPU animation renderer, not rebuilt here), written from its callers: an animated object.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationInstancing
{
    public class AnimationInstancing : MonoBehaviour
    {
        public GameObject prototype;
        /// <summary>
        /// The baked animations by name; an animation's index is its place in this list.
        /// </summary>
        public List<string> animationNames = new List<string>();
        /// <summary>
        /// Attach calls, in order: the bone name and the attached object at the same place.
        /// </summary>
        public List<string> attachedBones = new List<string>();
        public List<AnimationInstancing> attachments = new List<AnimationInstancing>();
        private int currentAnimation = -1;

        public int GetAnimationCount()
        {
            return animationNames.Count;
        }

        /// <summary>
        /// -1 when there is no animation of that name.
        /// </summary>
        public int GetyAnimationIndex(string animationName)
        {
            return animationNames.IndexOf(animationName);
        }

        /// <summary>
        /// An index outside the animations is ignored.
        /// </summary>
        public void PlayAnimation(int animationIndex)
        {
            if (animationIndex >= 0 && animationIndex < animationNames.Count)
            {
                currentAnimation = animationIndex;
            }
        }

        /// <summary>
        /// -1 until an animation is played.
        /// </summary>
        public int GetCurrentAnimationIndex()
        {
            return currentAnimation;
        }

        public void Attach(string boneName, AnimationInstancing attachment)
        {
            attachedBones.Add(boneName);
            attachments.Add(attachment);
        }
    }
}
