// Small working replacement for the NGUI library's pieces that the game calls: tweeners that run
// on unscaled time, and label, sprite and panel widgets that hold their values (nothing is drawn).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseInOut }

    public Method method = Method.Linear;
    public float duration = 1f;
    float elapsed;
    bool forward = true;

    /// <summary>Restarts the clock.</summary>
    public void ResetStart() => elapsed = 0;

    /// <summary>Puts the tweened value back at the start of the direction it plays in.</summary>
    public void ResetFactor() => OnUpdate(Ease(forward ? 0 : 1));

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
    }

    protected void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        OnUpdate(Ease(forward ? t : 1 - t));
        if (t >= 1) enabled = false;
    }

    float Ease(float t) => method == Method.EaseInOut ? (1 - Mathf.Cos(t * Mathf.PI)) / 2 : t;

    protected abstract void OnUpdate(float factor);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float factor) => transform.localEulerAngles = Vector3.LerpUnclamped(from, to, factor);
}

public class TweenScale : UITweener
{
    public Vector3 from, to = new Vector3(1, 1, 1);
    /// <summary>How many damped overshoots before the scale settles on to.</summary>
    public int dampShakTimes;

    protected override void OnUpdate(float factor)
    {
        if (dampShakTimes > 0) factor = 1 - (1 - factor) * Mathf.Cos(Mathf.PI * (dampShakTimes + 0.5f) * factor);
        transform.localScale = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
    public string spriteName = string.Empty;
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}
