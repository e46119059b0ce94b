// Stand-in for the NGUI tweens (TweenPosition, TweenScale): PlayForward and PlayReverse move the
// transform's position or scale between from and to over duration, in scaled time. A tween is
// off until played and turns itself off when done.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
    public float tweenFactor;
    bool forward = true;

    protected UITweener() { enabled = false; }

    protected abstract void Apply(Vector3 value);

    public void PlayForward() => Play(true);
    public void PlayReverse() => Play(false);

    void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    void Update()
    {
        tweenFactor = Mathf.Clamp01(tweenFactor + (forward ? 1f : -1f) * Time.deltaTime / duration);
        Apply(Vector3.Lerp(from, to, tweenFactor));
        if (tweenFactor == (forward ? 1f : 0f)) enabled = false;
    }
}

public class TweenPosition : UITweener
{
    protected override void Apply(Vector3 value) => transform.position = value;
}

public class TweenScale : UITweener
{
    protected override void Apply(Vector3 value) => transform.localScale = value;
}
