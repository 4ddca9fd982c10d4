// Stand-in for the iTween tweening library: MoveTo, RotateTo, RotateAdd, RotateBy, Hash, Pause and Resume, run in Update with Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween on its target. A new tween replaces a running one of the same kind (position
/// or rotation) on the same object; an identical request leaves the running one alone, so a caller
/// that asks every frame keeps a single tween.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop }

    private string method;
    private Vector3 from;
    // The end position or euler angles for moveTo and rotateTo; the amount in degrees for
    // rotateAdd and rotateBy.
    private Vector3 value;
    private float time;
    private LoopType loopType = LoopType.none;
    private float elapsed;
    private bool finished;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, "moveTo", position, time, LoopType.none);
    }

    public static void RotateTo(GameObject target, Vector3 eulerAngles, float time)
    {
        Launch(target, "rotateTo", eulerAngles, time, LoopType.none);
    }

    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        Launch(target, "rotateAdd", amount, time, LoopType.none);
    }

    /// <summary>
    /// "x", "y" and "z" are fractions of a full turn; "time" in seconds (default 1); "looptype".
    /// Every tween runs linear, so "easetype" is not read.
    /// </summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Vector3 amount = new Vector3(GetFloat(args, "x", 0f), GetFloat(args, "y", 0f), GetFloat(args, "z", 0f)) * 360f;
        Launch(target, "rotateBy", amount, GetFloat(args, "time", 1f), GetLoopType(args));
    }

    /// <summary>
    /// Builds the argument table from key, value pairs.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash needs key, value pairs.");
        }
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Stops every tween on the object where it is until Resume.
    /// </summary>
    public static void Pause(GameObject target)
    {
        foreach (iTween tween in TweensOn(target))
        {
            tween.enabled = false;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween tween in TweensOn(target))
        {
            tween.enabled = true;
        }
    }

    private static void Launch(GameObject target, string method, Vector3 value, float time, LoopType loopType)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween running in TweensOn(target))
        {
            if (running.finished || Kind(running.method) != Kind(method))
            {
                continue;
            }
            if (running.method == method && running.value == value && running.time == time && running.loopType == loopType)
            {
                return;
            }
            running.Finish();
        }

        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.value = value;
        tween.time = time;
        tween.loopType = time > 0f ? loopType : LoopType.none;
        tween.elapsed = 0f;
        tween.finished = false;
        tween.from = tween.CurrentValue();
    }

    private static iTween[] TweensOn(GameObject target)
    {
        if (target == null)
        {
            return new iTween[0];
        }
        return target.GetComponents<iTween>();
    }

    private static string Kind(string method)
    {
        return method == "moveTo" ? "move" : "rotate";
    }

    void Update()
    {
        if (finished)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (time <= 0f)
        {
            Apply(1f);
            Finish();
            return;
        }
        while (elapsed >= time)
        {
            if (loopType == LoopType.none)
            {
                Apply(1f);
                Finish();
                return;
            }
            elapsed -= time;
        }
        float t = elapsed / time;
        Apply(t);
    }

    private Vector3 CurrentValue()
    {
        switch (method)
        {
            case "moveTo":
                return transform.position;
            case "rotateTo":
                return transform.eulerAngles;
            default:
                return transform.localEulerAngles;
        }
    }

    private void Apply(float t)
    {
        switch (method)
        {
            case "moveTo":
                transform.position = from + (value - from) * t;
                break;
            case "rotateTo":
                // Each angle takes the short way round.
                transform.eulerAngles = new Vector3(
                    from.x + DeltaAngle(from.x, value.x) * t,
                    from.y + DeltaAngle(from.y, value.y) * t,
                    from.z + DeltaAngle(from.z, value.z) * t);
                break;
            default:
                transform.localEulerAngles = from + value * t;
                break;
        }
    }

    private void Finish()
    {
        finished = true;
        Destroy(this);
    }

    private static float DeltaAngle(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f)
        {
            d -= 360f;
        }
        else if (d < -180f)
        {
            d += 360f;
        }
        return d;
    }

    private static float GetFloat(Hashtable args, string key, float fallback)
    {
        if (args != null && args.ContainsKey(key) && args[key] != null)
        {
            return Convert.ToSingle(args[key]);
        }
        return fallback;
    }

    private static LoopType GetLoopType(Hashtable args)
    {
        object loop = args == null ? null : args["looptype"];
        return loop is LoopType ? (LoopType)loop : LoopType.none;
    }
}
