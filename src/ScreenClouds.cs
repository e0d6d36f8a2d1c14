/*
 * Scatters cloud images over this RectTransform and animates them in and out as a screen cover,
 * together with a background panel whose alpha follows its own curves. GenerateClouds fills the
 * cloud list, and GenerateVirtualClouds gives each cloud two helper transforms. Every index in
 * Clouds needs a matching entry in VirtualCloud, VirtualCloudBase and CloudsImages. EaseIn and
 * EaseOut each start a coroutine that, over EaseOutTime seconds, drives scale, alpha and a lerp
 * between the two helper positions from animation curves. Awake snaps straight to the finished
 * ease-in state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenClouds : MonoBehaviour
{
    public GameObject[] CloudsPrefabs;
    public Image AdditionalBgPanel;

    public AnimationCurve AdditionalAInAnimation;
    public AnimationCurve SizeInAnimation;
    public AnimationCurve PosInAnimation;
    public AnimationCurve AInAnimation;

    public AnimationCurve AdditionalAOutAnimation;
    public AnimationCurve SizeOutAnimation;
    public AnimationCurve PosOutAnimation;
    public AnimationCurve AOutAnimation;


    /// <summary>
    /// Highest index GenerateClouds fills up to, inclusive: starting from an empty list with 20, it
    /// ends with 21 clouds.
    /// </summary>
    public int RndCount = 20;
    public List<GameObject> Clouds = new List<GameObject>();
    public List<Image> CloudsImages = new List<Image>();


    /// <summary>
    /// Helper transforms matched to Clouds by index: a cloud sits at VirtualCloud when the ease-in
    /// position curve reads 0 or the ease-out one reads 1, and at VirtualCloudBase in the opposite
    /// cases.
    /// </summary>
    public List<GameObject> VirtualCloud = new List<GameObject>();
    public List<GameObject> VirtualCloudBase = new List<GameObject>();

    public Color BaseColor = Color.white;

    /// <summary>
    /// Length in seconds of both transitions; at zero or below, both loops are skipped and only the
    /// steps before and after them run.
    /// </summary>
    public float EaseOutTime = 2.5f;

    /// <summary>
    /// Turns true only when an ease-in coroutine finishes; an ease-out clears it as it starts.
    /// </summary>
    [ReadOnly] public bool isInCloudsState = true;
    // The state that the last request heads for, so a request against a running transition
    // turns it round.
    bool isCloudsRequested = true;

    public void GenerateClouds()
    {
        // Prefabs are hidden here, so the copies instantiated below also start inactive.
        for (int i = 0; i < CloudsPrefabs.Length; i++)
        {
            CloudsPrefabs[i].SetActive(false);
        }

        RectTransform rectTransform = GetComponent<RectTransform>();
        int ClCount = 0;

        // Clouds already in the list are only moved to a random point of the rect and given a
        // random rotation; ClCount records how many there were.
        for (int i = 0; i < Clouds.Count; i++)
        {
            ClCount++;
            Clouds[i].transform.position = new Vector3(
                Random.Range(rectTransform.rect.xMin, rectTransform.rect.xMax),
                Random.Range(rectTransform.rect.yMin, rectTransform.rect.yMax),
                0);

            Clouds[i].transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        }

        // Each pass appends one copy of a randomly picked prefab, so Clouds[i] is the new copy.
        // With 5 existing clouds and RndCount 20, indices 5 to 20 are added, for 21 in all; if the
        // list already holds more than RndCount entries, nothing is added.
        for (int i = ClCount; i <= RndCount; i++)
        {
            GameObject o = Instantiate(CloudsPrefabs[Random.Range(0, CloudsPrefabs.Length)], transform);
            Clouds.Add(o);

            o.transform.position = new Vector3(
                Random.Range(rectTransform.rect.xMin, rectTransform.rect.xMax),
                Random.Range(rectTransform.rect.yMin, rectTransform.rect.yMax),
                0);

            Clouds[i].transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        }



    }
    public void GenerateVirtualClouds()
    {
        // Appends one base helper and one cloud helper per cloud, both parented here and starting
        // at that cloud's position. A second call appends another full set, so lookups by index
        // keep using the first set.
        for (int i = 0; i < Clouds.Count; i++)
        {
            {
                // Base Transform
                GameObject o = new GameObject($"VirtualCloudBase[{i.ToString()}]");
                o.transform.parent = transform;
                o.transform.position = Clouds[i].transform.position;
                VirtualCloudBase.Add(o);
            }
            {
                // Cloud Transform
                GameObject o = new GameObject($"VirtualCloud[{i.ToString()}]");
                o.transform.parent = transform;
                o.transform.position = Clouds[i].transform.position;
                VirtualCloud.Add(o);
            }
        }

    }

    public void InitImages()
    {
        // Rebuilds the cache only when there are more clouds than cached images; a cache that is
        // equal in size or larger is kept as it is.
        if (Clouds.Count > CloudsImages.Count)
        {
            CloudsImages.Clear();
            for (int i = 0; i < Clouds.Count; i++)
            {
                CloudsImages.Add(Clouds[i].GetComponent<Image>());
            }
        }
    }

    public void EaseIn()
    {
        // isCloudsRequested starts true, so EaseIn does nothing until EaseOut has been called.
        if (isCloudsRequested)
        {
            return;
        }
        isCloudsRequested = true;

        // Stops an unfinished transition in the other direction so two coroutines never write the
        // same transforms. A repeat call mid-transition is ignored.
        StopAllCoroutines();

        InitImages();

        StartCoroutine(EaseIn_Coroutine());
    }
    IEnumerator EaseIn_Coroutine()
    {
        // The panel is enabled before the first frame because EaseOut_Coroutine disables it at its
        // end.
        AdditionalBgPanel.enabled = true;
        for (int i = 0; i < Clouds.Count; i++)
        {
            // Each ease-in restarts the clouds from their VirtualCloud positions with a new random
            // rotation, so an interrupted ease-out does not leave them part way.
            Clouds[i].transform.position = VirtualCloud[i].transform.position;
            Clouds[i].transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        }

        Color CloudColor = BaseColor;
        Color PanelColor = BaseColor;

        float time = EaseOutTime;
        while (time > 0)
        {
            // Progress from 0 toward 1: with EaseOutTime 2.5 and 1 s elapsed, time is 1.5 and the
            // curves are read at 1 - 1.5 / 2.5 = 0.4.
            float TimeCoeff = 1 - time / EaseOutTime;
            float Scale = SizeInAnimation.Evaluate(TimeCoeff);
            float PosOut = PosInAnimation.Evaluate(TimeCoeff);
            CloudColor.a = AInAnimation.Evaluate(TimeCoeff);
            Vector3 ScaleVector3 = new Vector3(Scale, Scale, 1);

            for (int i = 0; i < Clouds.Count; i++)
            {
                Clouds[i].transform.localScale = ScaleVector3;
                Clouds[i].transform.position = Vector3.Lerp(VirtualCloud[i].transform.position, VirtualCloudBase[i].transform.position, PosOut);
                CloudsImages[i].color = CloudColor;
            }

            PanelColor.a = AdditionalAInAnimation.Evaluate(TimeCoeff);
            AdditionalBgPanel.color = PanelColor;

            yield return null;
            // Time is counted down only after the yield, so the first frame always uses
            // coefficient 0.
            time -= Time.deltaTime;
        }

        // Reached only if the loop finishes without StopAllCoroutines cutting it off.
        isInCloudsState = true;
    }

    public void EaseOut()
    {
        if (!isCloudsRequested)
        {
            return;
        }
        isCloudsRequested = false;
        isInCloudsState = false;

        StopAllCoroutines();

        InitImages();

        StartCoroutine(EaseOut_Coroutine());
    }
    IEnumerator EaseOut_Coroutine()
    {
        for (int i = 0; i < Clouds.Count; i++)
        {
            // Clouds start the ease-out from their base positions and keep the rotation from the
            // ease-in.
            Clouds[i].transform.position = VirtualCloudBase[i].transform.position;
        }

        Color CloudColor = BaseColor;
        Color PanelColor = BaseColor;

        float time = EaseOutTime;
        while (time > 0)
        {
            float TimeCoeff = 1 - time / EaseOutTime;
            float Scale = SizeOutAnimation.Evaluate(TimeCoeff);
            float PosOut = PosOutAnimation.Evaluate(TimeCoeff);
            CloudColor.a = AOutAnimation.Evaluate(TimeCoeff);
            Vector3 ScaleVector3 = new Vector3(Scale, Scale, 1);

            for (int i = 0; i < Clouds.Count; i++)
            {
                Clouds[i].transform.localScale = ScaleVector3;
                Clouds[i].transform.position = Vector3.Lerp(VirtualCloudBase[i].transform.position, VirtualCloud[i].transform.position, PosOut);
                CloudsImages[i].color = CloudColor;
            }

            PanelColor.a = AdditionalAOutAnimation.Evaluate(TimeCoeff);
            AdditionalBgPanel.color = PanelColor;

            yield return null;
            time -= Time.deltaTime;
        }
        // Hides the panel once the loop ends, whatever alpha its curve reached.
        AdditionalBgPanel.enabled =false;
        isInCloudsState = false;
    }

    void Awake()
    {
        // Awake does not generate helpers, so CloudsImages, VirtualCloud and VirtualCloudBase must
        // already hold an entry per cloud.
        InitImages();

        #region Final In State

        Color CloudColor = BaseColor;
        Color PanelColor = BaseColor;

        // Reads the ease-in curves at their end point and applies them in one step.
        float TimeCoeff = 1;

        float Scale = SizeInAnimation.Evaluate(TimeCoeff);
        float PosOut = PosInAnimation.Evaluate(TimeCoeff);
        CloudColor.a = AInAnimation.Evaluate(TimeCoeff);
        Vector3 ScaleVector3 = new Vector3(Scale, Scale, 1);

        for (int i = 0; i < Clouds.Count; i++)
        {
            Clouds[i].transform.localScale = ScaleVector3;
            Clouds[i].transform.position = Vector3.Lerp(VirtualCloud[i].transform.position, VirtualCloudBase[i].transform.position, PosOut);
            CloudsImages[i].color = CloudColor;
        }

        PanelColor.a = AdditionalAInAnimation.Evaluate(TimeCoeff);
        AdditionalBgPanel.color = PanelColor;

        AdditionalBgPanel.enabled = true;
        #endregion

        isInCloudsState = true;
    }
}
