using System.Collections.Generic;
using SubjectNerd.Utilities;
using UnityEngine;

/// <summary>
/// Animation Instancing Controller to easily use Animation Instancing as Animators.
/// </summary>
public class AnimationInstancingController : MonoBehaviour
{
    /// <summary>
    /// Possible animation types.
    /// </summary>
    public enum AnimationState
    {
        standNormal,         //Normal standing state.
        walkNormal,          //Normal walking state.
        standPointing,       //Standing state while pointing a tool.
        standPointingRelease //Release character when still pointing.
    }

    /// <summary>
    /// Animation Instancing Controller.
    /// </summary>
    [ReadOnly] private AnimationInstancing.AnimationInstancing animationInstansingController;

    //Reorderable list of AnimationInfo.
    [Reorderable]
    public List<AnimationInfo> animationInfo = new List<AnimationInfo>();

    /// <summary>
    /// Controllers animation info.
    /// </summary>
    [System.Serializable]
    public class AnimationInfo
    {
        /// <summary>
        /// Every state that is played should have an entry; walkNormal is played as soon as Init
        /// runs.
        /// </summary>
        public AnimationState animationState;
        public string animationName;
        /// <summary>
        /// Stays -1 until Init resolves it, and PlayAnimation treats -1 as a missing animation.
        /// </summary>
        [ReadOnly]
        public int animationIndex = -1;
    }

    /// <summary>
    /// Initialize the controller.
    /// </summary>
    /// <param name="InputAnimationInstansingController">Animation Instancing Controller.</param>
    public void Init(AnimationInstancing.AnimationInstancing InputAnimationInstansingController)
    {
        // Kept for later PlayAnimation calls, which are only meaningful after Init.
        animationInstansingController = InputAnimationInstansingController;

        //Set all animation info.
        for (int i = 0; i < animationInfo.Count; i++)
        {
            // Resolved once here; renaming an animation later needs another Init before
            // PlayAnimation finds it.
            animationInfo[i].animationIndex = InputAnimationInstansingController.GetyAnimationIndex(animationInfo[i].animationName);
        }

        //Play default state.
        PlayAnimation(AnimationState.walkNormal);
    }

    /// <summary>
    /// Play a animation.
    /// </summary>
    /// <param name="animState">Animation state.</param>
    public void PlayAnimation(AnimationState animState)
    {
        // Scans from the end, so when several entries share a state, the last one in the list is
        // played.
        for (int i = animationInfo.Count - 1; i >= 0; i--)
        {
            //Check if animation exist inside animator.
            if (animationInfo[i].animationState == animState)
            {
                //Invalid animation index.
                if (animationInfo[i].animationIndex == -1)
                {
                    Debug.LogError("PlayAnimation() - No animation inside Animator!");
                    break;
                }

                //Set new animation.
                animationInstansingController.PlayAnimation(animationInfo[i].animationIndex);
                // Returning here skips the missing-state error below.
                return;
            }
        }

        //No animation state found error.
        Debug.LogError("PlayAnimation() - No animation state inside controller! " + animState.ToString());
    }
}
