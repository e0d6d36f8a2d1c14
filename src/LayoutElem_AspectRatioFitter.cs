using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On a card object: keeps the card's width at its height times AspectRatio. A card new to the
/// hand first opens its room, growing from no width, then fades in.
/// </summary>
public class LayoutElem_AspectRatioFitter : MonoBehaviour
{
    public float AspectRatio = 0.7f;

    float WidthCoeff = 1f;

    void LateUpdate()
    {
        RectTransform rect = (RectTransform)transform;
        rect.sizeDelta = new Vector2(rect.sizeDelta.y * AspectRatio * WidthCoeff, rect.sizeDelta.y);
    }

    public void StartHashWidthMode(float time)
    {
        gameObject.SetActive(true);
        SetAlpha(0f);
        StartCoroutine(Animation_Coroutine(time, t => WidthCoeff = t));
    }

    public void StartShowingAlpha(float time)
    {
        StartCoroutine(Animation_Coroutine(time, SetAlpha));
    }

    public void SetAlpha(float alpha)
    {
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>(true))
        {
            Color c = graphic.color;
            c.a = alpha;
            graphic.color = c;
        }
    }

    IEnumerator Animation_Coroutine(float time, System.Action<float> apply)
    {
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            apply(t / time);
            yield return null;
        }
        apply(1f);
    }
}
