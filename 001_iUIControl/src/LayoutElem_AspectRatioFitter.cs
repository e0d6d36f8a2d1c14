using UnityEngine;

/// <summary>
/// On a card object: shrinks the card's width when it is stashed and fades it in when shown.
/// </summary>
public class LayoutElem_AspectRatioFitter : MonoBehaviour
{
    public void StartHashWidthMode(float time)
    {
    }

    public void StartShowingAlpha(float time)
    {
    }

    public void SetAlpha(float alpha)
    {
    }
}
