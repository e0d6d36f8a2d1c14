/*
 * On the first Update, finds the AnimationInstancing component on this object, plays a randomly
 * picked animation, and attaches the AnimationInstancing of the attachment object to the
 * "ik_hand_r" bone.
 */
using UnityEngine;

public class AttachmentSample : MonoBehaviour
{
    public GameObject attachment;

    private bool initialize = false;

    // Update is called once per frame
    void Update()
    {
        // The flag is set before the lookup, so the setup never repeats, even when no component
        // was found.
        if (!initialize)
        {
            initialize = true;
            AnimationInstancing.AnimationInstancing ai = GetComponent<AnimationInstancing.AnimationInstancing>();
            if (ai)
            {
                int count = ai.GetAnimationCount();
                // Random.Range with int bounds excludes the upper bound: for a count of 3 it picks
                // 0, 1 or 2.
                ai.PlayAnimation(UnityEngine.Random.Range(0, count));

                AnimationInstancing.AnimationInstancing aiAttachment = attachment.GetComponent<AnimationInstancing.AnimationInstancing>();
                ai.Attach("ik_hand_r", aiAttachment);
            }
        }
    }
}
