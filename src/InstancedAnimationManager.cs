/*
 * At Start, turns instancing on in the AnimationInstancingMgr singleton and starts a coroutine
 * that loads the animation texture asset bundle from streaming assets. The static sCreateInstance
 * clones a prefab at the origin, optionally under a parent, and gives the clone the prototype of
 * the prefab's AnimationInstancing.
 */
using UnityEngine;
using AnimationInstancing;


/// <summary>
/// Order 5 makes this Start run after scripts with a lower execution order.
/// </summary>
[DefaultExecutionOrder(5)]
public class InstancedAnimationManager : MonoBehaviour
{
    void Start()
    {
        AnimationInstancingMgr.Instance.UseInstancing = true;

        LoadAB();

    }

    void LoadAB()
    {
        StartCoroutine(AnimationManager.Instance.LoadAnimationAssetBundle(Application.streamingAssetsPath + "/AssetBundle/animationtexture"));
    }

    void Clear()
    {

    }

    public static GameObject sCreateInstance(GameObject prefab, Transform parent = null)
    {
        GameObject clone;
        if(parent == null)
        {
            clone = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        }
        else
        {
            clone = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity, parent);
        }

        AnimationInstancing.AnimationInstancing ani = clone.GetComponent<AnimationInstancing.AnimationInstancing>();
        AnimationInstancing.AnimationInstancing aniTemplate = prefab.GetComponent<AnimationInstancing.AnimationInstancing>();
        // Both the clone and the prefab must carry an AnimationInstancing, or GetComponent yields
        // null here.
        ani.prototype = aniTemplate.prototype;

        return clone;
    }
}
