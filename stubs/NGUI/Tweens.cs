// Stand-in for the NGUI toolkit's tweens: while enabled, each frame applies the value between from
// and to for the time played; at the end it applies to and disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    float played;

    public void ResetToBeginning()
    {
        played = 0;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    /// <summary>
    /// This stub plays once and linearly on Time.deltaTime, while NGUI's tweener also offers loop
    /// and ping-pong styles, a start delay and an animation curve.
    /// </summary>
    void Update()
    {
        played += Time.deltaTime;
        float factor = duration > 0 ? Mathf.Min(1f, played / duration) : 1f;
        Sample(factor);
        if (factor >= 1)
        {
            enabled = false;
        }
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    protected override void Sample(float factor)
    {
        Vector3 value = from + (to - from) * factor;
        if (worldSpace)
        {
            transform.position = value;
        }
        else
        {
            transform.localPosition = value;
        }
    }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localEulerAngles = from + (to - from) * factor;
    }
}

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    protected override void Sample(float factor)
    {
        GetComponent<UIWidget>().alpha = from + (to - from) * factor;
    }
}
