/*
 * Fades a spawned bird in, moves it straight ahead each frame, and fades it out and destroys it
 * once it is found outside the spawner's bounds. Awake takes one material instance from the first
 * renderer and gives it to every child renderer, so a single colour write fades the whole bird.
 * Init must be called after instantiation. It stores the curves, the ease time and the
 * bounds-check delegate, then starts both fade coroutines. The fade-out coroutine calls that
 * delegate, so it needs the argument Init received.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Birds : MonoBehaviour
{
    [ReadOnly]
    public Material FirstBirdMaterial;
    [ReadOnly]
    public Color BaseMaterialColor;

    [ReadOnly]
    public AnimationCurve EaseIn;
    [ReadOnly]
    public AnimationCurve EaseOut;
    [ReadOnly]
    public float EaseTime;

    public float MovementSpeed = 2f;

    BirdsSpawner.CheckPointInBounds BoundsCheckFunc;

    public void Awake ()
    {
        Renderer[] NestedRenderers = GetComponentsInChildren<Renderer>();
        // With no renderers the material stays null, and both fade coroutines end on their first
        // step.
        if (NestedRenderers.Length == 0)
        {
            return;
        }

        // Reading .material gives this renderer its own copy. Assigning that copy as
        // sharedMaterial to every renderer, index 0 included, makes all of them use the one copy.
        FirstBirdMaterial = NestedRenderers[0].material;

        for (int i = 0; i < NestedRenderers.Length; i++)
        {
            NestedRenderers[i].sharedMaterial = FirstBirdMaterial;
        }

        BaseMaterialColor = FirstBirdMaterial.color;
    }

    void OnDestroy ()
    {
        // The material copy made in Awake goes with the bird.
        if (FirstBirdMaterial != null)
        {
            Destroy(FirstBirdMaterial);
        }
    }

    public void Init (AnimationCurve _EaseIn, AnimationCurve _EaseOut, float _EaseTime, BirdsSpawner.CheckPointInBounds _BoundsCheckFunc)
    {
        EaseIn = _EaseIn;
        EaseOut = _EaseOut;
        EaseTime = _EaseTime;

        BoundsCheckFunc = _BoundsCheckFunc;

        StartCoroutine(EaseIn_Coroutine());
        StartCoroutine(EaseOut_Coroutine());
    }

    public void Update()
    {
        transform.position += transform.forward * Time.deltaTime * MovementSpeed;
    }

    IEnumerator EaseIn_Coroutine ()
    {
        if (FirstBirdMaterial == null)
        {
            yield break;
        }

        float targetTime, timer;
        // The fade is capped at 8 seconds. EaseTime 3 gives a 3-second fade, while EaseTime 12
        // gives an 8-second one.
        targetTime = timer = Mathf.Min(8f,EaseTime);

        Color resColor = BaseMaterialColor;

        while (timer > 0)
        {
            // The curve input rises from 0 to 1 as timer counts down. At timer = targetTime / 2
            // the curve is evaluated at 0.5.
            resColor.a = EaseIn.Evaluate(1f - (timer / targetTime));
            FirstBirdMaterial.color = resColor;

            yield return null;
            timer -= Time.deltaTime;
        }
    }

    IEnumerator EaseOut_Coroutine()
    {
        if (FirstBirdMaterial == null)
        {
            yield break;
        }

        float targetTime, timer;
        targetTime = timer = Mathf.Min(8f, EaseTime);

        while (true)
        {
            // The bounds check runs only once every 10 seconds, so a bird can fly outside the
            // bounds for up to that long before its fade starts.
            yield return new WaitForSeconds(10f);

            if (!BoundsCheckFunc(transform.position))
            {
                Color resColor = BaseMaterialColor;

                while (timer > 0)
                {
                    resColor.a = EaseOut.Evaluate (1f - (timer / targetTime));
                    FirstBirdMaterial.color = resColor;

                    yield return null;
                    timer -= Time.deltaTime;
                }

                Destroy(gameObject);
            }
        }
    }
}
