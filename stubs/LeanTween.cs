// Stand-in for LeanTween: linear tweens run on the engine stand-in's frame loop, each ending exactly
// at its target. A tween lives as a component on the object it moves, so it dies with it.
using System;
using UnityEngine;

public class LTDescr : MonoBehaviour
{
    internal Vector3 from, to;
    internal float duration, elapsed;
    internal Action<Vector3> apply;

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
        apply(Vector3.Lerp(from, to, t));
        if (t >= 1) Destroy(this);
    }
}

public static class LeanTween
{
    static LTDescr Add(GameObject go, Vector3 from, Vector3 to, float time, Action<Vector3> apply)
    {
        var d = go.AddComponent<LTDescr>();
        d.from = from;
        d.to = to;
        d.duration = time;
        d.apply = apply;
        return d;
    }

    public static LTDescr move(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.position, to, time, v => go.transform.position = v);
    public static LTDescr moveLocal(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.localPosition, to, time, v => go.transform.localPosition = v);
    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        var t = go.transform;
        return Add(go, new Vector3(t.localPosition.x, 0, 0), new Vector3(to, 0, 0), time,
            v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z));
    }
    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.localScale, to, time, v => go.transform.localScale = v);
    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.localRotation.eulerAngles, to, time, v => go.transform.localRotation = Quaternion.Euler(v));
}
