// Stand-in for iTween (not its code): each call adds a tween to the object that the frame loop
// runs over that many seconds of game time, ending exactly where iTween ends.
using System;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Func<float, Vector3> at;
    bool scale;
    float time, elapsed;

    static void Run(GameObject target, bool scale, float time, Func<float, Vector3> at)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.scale = scale;
        tween.time = time;
        tween.at = at;
        tween.Apply();
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        Vector3 from = target.transform.localPosition;
        // Moves linearly; iTween's default easing is easeOutExpo, so intermediate positions
        // differ.
        Run(target, false, time, p => from + amount * p);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveBy(target, position - target.transform.position, time);
    }

    public static void MoveFrom(GameObject target, Vector3 position, float time)
    {
        Vector3 to = target.transform.localPosition;
        Vector3 offset = position - target.transform.position;
        Run(target, false, time, p => to + offset * (1 - p));
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Vector3 from = target.transform.localScale;
        Run(target, true, time, p => from + amount * (float)(Math.Sin(p * Math.PI * 4) * (1 - p)));
    }

    void Apply()
    {
        Vector3 value = at(elapsed / time);
        if (scale)
        {
            transform.localScale = value;
        }
        else
        {
            transform.localPosition = value;
        }
    }

    void Update()
    {
        elapsed = Math.Min(elapsed + Time.deltaTime, time);
        Apply();
        // Disabling leaves the component on the object; iTween removes its component when a tween
        // completes.
        enabled = elapsed < time;
    }
}
