/*
 * Hides the review prompt at start. Every 120 seconds of scaled time plus one frame, it checks
 * whether a review is still pending, and if so shows the prompt once and stops checking.
 * Left-clicking the prompt hides it and updates the stored review data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DAX.Extensions;

[DefaultExecutionOrder(99999)]
public class Review : MonoBehaviour
{
    public GameObject reviewBody;

    public void Awake()
    {
        reviewBody.SetActive(false);
        var clickAction = reviewBody.AddComponent<ClickAction>();
        clickAction.OnLeftClickEvent = OnLeftClickEvent;
        StartCoroutine(ReviewUpdate_Coroutine());
    }

    private void OnLeftClickEvent()
    {
        reviewBody.SetActive(false);
        MainGameDataController.sUpdateReviewData();
    }

    private IEnumerator ReviewUpdate_Coroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(120);
            yield return null;
            if (MainGameDataController.sIsReviewNotWrited())
            {
                reviewBody.SetActive(true);
                break;
            }
        }
    }
}
