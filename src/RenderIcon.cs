/*
 * Renders a preview of a BuildingObject's first prefab into that object's BuildingTexture through
 * the child camera. UpdateData removes every child except the camera, instantiates the prefab at a
 * fixed 197-degree yaw and moves its renderers to the "T_Icon" layer. It swaps
 * MaterialFromReplacing for MaterialForReplacing on non-skinned renderers and renames this object
 * after the prefab. In play mode the object stays active for 10 frames, or int.MaxValue frames for
 * animated icons, then deactivates itself.
 */
using CompleteProject;
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteAlways]
public class RenderIcon : MonoBehaviour
{
    int frames;
    public BuildingObject renderedObject;

    public Material MaterialFromReplacing;
    public Material MaterialForReplacing;

    public void Awake()
    {
        frames = 10;
        if (renderedObject.IsAnimatedIcon == true)
        {
            frames = int.MaxValue;
        }
    }

    public void UpdateData ()
    {
        Camera cam = GetComponentInChildren<Camera>();

        List<GameObject> AllChildren = new List<GameObject>();
        foreach (Transform child in transform)
        {
            if (child.gameObject != cam.gameObject)
                AllChildren.Add(child.gameObject);
        }

        if (Application.isPlaying)
        {
            AllChildren.ForEach(child => Destroy(child));
        }
        else
        {
            AllChildren.ForEach(child => DestroyImmediate(child));
        }

        int index = 0;

        GameObject instance = Instantiate(renderedObject.BuildingPrefabs[index], transform.position, Quaternion.Euler(0f, 197f, 0f), transform);

        Renderer[] allRenderer = instance.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < allRenderer.Length; i++)
        {
            allRenderer[i].gameObject.layer = LayerMask.NameToLayer("T_Icon");

            if ((allRenderer[i] is SkinnedMeshRenderer) == false)
            {
                if (allRenderer[i].sharedMaterial == MaterialFromReplacing && MaterialForReplacing != null)
                {
                    allRenderer[i].sharedMaterial = MaterialForReplacing;
                }
            }
        }

        cam.targetTexture = renderedObject.BuildingTexture;
        // The clone suffix is removed, so a prefab named House gives Renderer_House.
        name = "Renderer_" + instance.name.Replace("(Clone)", string.Empty);
    }

    public void Update()
    {
        if (Application.isPlaying)
        {
            frames--;
            if (frames <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
