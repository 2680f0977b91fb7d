// Stand-in for the iTween tween library: ScaleTo and ValueTo, run on scaled time by a component that
// removes itself when done.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only two of iTween's ease types exist here.
    /// </summary>
    public enum EaseType { linear, easeOutBack }

    private Vector3 from, to;
    private float time, elapsed;
    private bool scale;
    private EaseType easeType;
    private GameObject onUpdateTarget, onCompleteTarget;
    private string onUpdate, onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = scale;
        tween.time = time;
        tween.scale = true;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = (Vector2)args["from"];
        tween.to = (Vector2)args["to"];
        tween.time = (float)args["time"];
        // A missing easetype gives linear, and ScaleTo never eases; real iTween defaults to
        // easeOutExpo in both cases.
        tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        tween.onUpdate = (string)args["onupdate"];
        tween.onUpdateTarget = (GameObject)args["onupdatetarget"] ?? target;
        tween.onComplete = (string)args["oncomplete"];
        tween.onCompleteTarget = (GameObject)args["oncompletetarget"] ?? target;
    }

    private void Update()
    {
        elapsed = Mathf.Min(elapsed + Time.deltaTime, time);
        float t = time > 0 ? elapsed / time : 1;
        if (easeType == EaseType.easeOutBack)
        {
            // Overshoots a little past the end, then settles on it.
            t -= 1;
            t = t * t * (2.70158f * t + 1.70158f) + 1;
        }
        Vector3 value = from + (to - from) * t;
        if (scale)
        {
            transform.localScale = value;
        }
        if (onUpdate != null)
        {
            onUpdateTarget.SendMessage(onUpdate, (Vector2)value);
        }
        if (elapsed >= time)
        {
            if (onComplete != null)
            {
                onCompleteTarget.SendMessage(onComplete);
            }
            Destroy(this);
        }
    }
}
