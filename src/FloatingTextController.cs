/*
 * Drives one pooled number label in screen space that follows a world object. Prepare binds it to
 * a target and an offset, the ShowValue methods set its text, color and scale, LateUpdate keeps it
 * over the target each frame, and Reset hands it back to FloatingTextPooler. OnActivate and
 * OnDeActivate scale it in and out along animation curves, and both share eTime, so a reversed
 * transition resumes from the mirrored point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CompleteProject;

public class FloatingTextController : MonoBehaviour
{
    public AnimationCurve InTransition;
    public AnimationCurve OutTransition;
    /// <summary>
    /// Time left in the running transition. It stays above zero only while a transition is
    /// unfinished or was cut off.
    /// </summary>
    float eTime;

    [SerializeField]
    Transform TrackingGameObject;
    Vector3 WorldPosition;
    Vector3 l_StartOffset;
    public float transitionTime = 0.25f;
    RectTransform SelfRectTransform;
    public TextMeshProUGUI text;

    public bool TrackBackSideOfHead;

    public void OnActivate()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(InTransitionCoroutine());
    }

    public void OnDeActivate()
    {
        StopAllCoroutines();
        StartCoroutine(OutTransitionCoroutine());
    }

    /// <summary>
    /// If a transition was cut off with time left, the new one starts at the mirrored point. With
    /// transitionTime 0.25, an out transition stopped at eTime 0.1 (progress 0.6) sets eTime to
    /// 0.15 here, so this one starts at progress 1 - 0.15/0.25 = 0.4.
    /// </summary>
    IEnumerator InTransitionCoroutine()
    {
        if (eTime > 0)
        {
            eTime = transitionTime - eTime;
        }
        else
        {
            eTime = transitionTime;
        }

        while (eTime > 0.0f)
        {
            transform.localScale = GlobalConst.BaseNumbersTextSize * InTransition.Evaluate(1.0f - eTime / transitionTime);

            // The frame is yielded before deltaTime is subtracted, so the first frame shows the
            // starting progress.
            yield return null;
            eTime -= Time.deltaTime;
        }

        // The loop exits once eTime drops to zero or below, usually short of progress 1, so the
        // scale is snapped to the curve's end value.
        transform.localScale = GlobalConst.BaseNumbersTextSize * InTransition.Evaluate(1.0f);// in transition evaluate on ending
    }

    IEnumerator OutTransitionCoroutine()
    {
        if (eTime > 0)
        {
            eTime = transitionTime - eTime;
        }
        else
        {
            eTime = transitionTime;
        }

        while (eTime > 0.0f)
        {
            transform.localScale = GlobalConst.BaseNumbersTextSize * OutTransition.Evaluate(1.0f - eTime / transitionTime);

            yield return null;
            eTime -= Time.deltaTime;
        }
        transform.localScale = GlobalConst.BaseNumbersTextSize * OutTransition.Evaluate(1.0f);// out transition evaluate on ending
        // The out transition ends with the object hidden; OnActivate must run again to show it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Finds the text component on first use if none was assigned. ShowValueEx2 writes the text
    /// directly and skips this lookup.
    /// </summary>
    public string Text 
    {
        set
        {
            if (text == null) 
            {
                text = GetComponentInChildren<TextMeshProUGUI>();
            }

            text.text = value;
        }
    }

    /// <summary>
    /// The object is made inactive and disabled, so LateUpdate stops, before it goes back onto the
    /// pool's stack.
    /// </summary>
    public void Reset() 
    {
        gameObject.SetActive(false);
        enabled = false;
        FloatingTextPooler.InsertObject(gameObject);
    }

    /// <summary>
    /// Binds the target and places the object at the target's screen point without the offset;
    /// LateUpdate adds l_StartOffset on its later runs. The object is left inactive but enabled,
    /// and SelfRectTransform is cached here for LateUpdate.
    /// </summary>
    public void Prepare(Vector3 StartOffset, Transform trackedGameObject) 
    {
        TrackingGameObject = trackedGameObject;
        WorldPosition = trackedGameObject.position;
        l_StartOffset = StartOffset;
        
        if (SelfRectTransform == null) 
        {
            SelfRectTransform = GetComponent<RectTransform>();
        }

        if (Camera.main != null) 
        {
            SelfRectTransform.position = Camera.main.WorldToScreenPoint(WorldPosition);
        }

        gameObject.SetActive(false);
        enabled = true;
    }

    /// <summary>
    /// Zero shows nothing unless isMainText is set, in which case it takes the negative color. Main
    /// text gets the center size and a "+" for positive values and is shown at once, so 5 gives
    /// "+5" and 0 gives "0". Other values keep the base size, get no sign prefix and are handed to
    /// Statistics instead of being activated here.
    /// </summary>
    public void ShowValue(int value, bool isMainText = false) 
    {
        if (value > 0)
        {
            text.color = Statistics.PositiveScoreTextColor();
        }
        else if (value < 0 || ( value == 0 && isMainText))
        {
            text.color = Statistics.NegativeScoreTextColor();
        }
        else 
        {
            return;
        }

        if (isMainText)
        {
            transform.localScale = GlobalConst.BaseCenterNumbersSize;
        }
        else 
        {
            transform.localScale = GlobalConst.BaseNumbersTextSize;
        }

        if (isMainText)
        {
            if (value > 0)
            {
                Text = "+" + value.ToString();
            }
            else 
            {
                Text = value.ToString();
            }
            gameObject.SetActive(true);
        }
        else 
        {
            Text = value.ToString();
            Statistics.sRegisterScoreValue(this);
        }
    }

    /// <summary>
    /// Zero counts as negative for the color. The half-size suffix is appended only when both
    /// values are positive: 3 and 2 give "+3(+2)" with the suffix in its own color, while -1 and 2
    /// give just "-1".
    /// </summary>
    public void ShowValueEx(int value, int subValue)
    {
        if (value > 0)
        {
            text.color = Statistics.PositiveScoreTextColor();
        }
        else if (value < 0 || value == 0 )
        {
            text.color = Statistics.NegativeScoreTextColor();
        }

        transform.localScale = GlobalConst.BaseCenterNumbersSize;

        string subtext = string.Empty;
        if (subValue > 0)
        {
            subtext = string.Format("<color=#009D18FF><size=50%>(+{0})</size></color>", subValue);
        }

        if (value > 0)
        {
            Text = "+" + value.ToString() + subtext;
        }
        else
        {
            Text = value.ToString();
        }

        gameObject.SetActive(true);
    }

    Vector3 FloatToBaseScale(float scale) 
    {
        return new Vector3(scale, scale, 1.0f);
    }

    /// <summary>
    /// format receives {0} value and {1} subValue. BaseSize scales x and y, and z stays 1.
    /// </summary>
    public void ShowValueEx2(int value, int subValue, Color color, float BaseSize, string format) 
    {
        text.color = color;
        text.text = string.Format(format, value, subValue);
        transform.localScale = FloatToBaseScale(BaseSize);
        gameObject.SetActive(true);
    }

    public void Hide() 
    {
        OnDeActivate();
    }

    void LateUpdate()
    {
        if (Camera.main != null) 
        {
            if (TrackingGameObject != null) 
            {
                WorldPosition = TrackingGameObject.position;
                SelfRectTransform.position = Camera.main.WorldToScreenPoint(this.WorldPosition + l_StartOffset);

                // The magnitude of SignedAngle is the full angle between the camera's forward and
                // the direction to the target. At 90° or more the target is beside or behind the
                // camera, and only the text child is hidden.
                if (TrackBackSideOfHead) 
                {
                    Vector3 CameraToObjectDiraction = (WorldPosition - Camera.main.transform.position);
                    float angle = Vector3.SignedAngle(Camera.main.transform.forward, CameraToObjectDiraction, Vector3.up);
                    text.gameObject.SetActive(Mathf.Abs(angle) < 90.0f);
                }
            }
        }
    }
}
