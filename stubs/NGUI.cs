// Stand-in for NGUI: widgets, tweeners, grid, drag and drop, scroll view, spring panel and the
// NGUITools the game calls. No rendering: a label writes each new text to the console instead.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = new Color(1, 1, 1);
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UILabel : UIWidget
{
    string mText;
    public string text
    {
        get => mText;
        set
        {
            if (value == mText) return;
            mText = value;
            Debug.Log(name.Trim() + ": " + value);
        }
    }
}

public class UIButton : MonoBehaviour
{
    public string normalSprite, hoverSprite, disabledSprite;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
    public bool isSelected;
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback call) => callback = call;
    public void Execute() => callback();
}

/// <summary>Plays from 0 to 1 (forward) or back over duration, then calls onFinished.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 0.3f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    bool forward;
    bool playing;

    /// <summary>Plays the other way from the last play.</summary>
    public void Toggle() => Play(!forward);
    public void PlayForward() => Play(true);
    void Play(bool toEnd)
    {
        forward = toEnd;
        playing = true;
    }

    void Update()
    {
        if (!playing) return;
        factor = Math.Clamp(factor + (forward ? 1 : -1) * Time.deltaTime / duration, 0, 1);
        Sample(factor);
        if (factor == (forward ? 1 : 0))
        {
            playing = false;
            foreach (var d in onFinished.ToList()) d.Execute();
        }
    }

    protected abstract void Sample(float factor);
}

/// <summary>A popup: scale 0 when played back, 1 when played forward.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.zero, to = Vector3.one;
    protected override void Sample(float f) => transform.localScale = Vector3.Lerp(from, to, f);
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f));
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 100;

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        return list;
    }

    public Transform GetChild(int index) => transform.GetChild(index);

    /// <summary>Orders the children by local x (ties keep their order) and lays them out cellWidth apart.</summary>
    public void Reposition()
    {
        var list = GetChildList().OrderBy(t => t.localPosition.x).ToList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].SetSiblingIndex(i);
            list[i].localPosition = new Vector3(i * cellWidth, 0, 0);
        }
    }
}

public class UIDragDropItem : MonoBehaviour
{
    protected virtual void OnDragDropStart() { }

    /// <summary>The grid the item sits in repositions, so its new x decides its place.</summary>
    protected virtual void OnDragDropEnd() => GetComponentInParent<UIGrid>()?.Reposition();

    void OnDragStart() => OnDragDropStart();
    void OnDrag(Vector2 delta) => transform.localPosition = transform.localPosition + delta;
    void OnDragEnd() => OnDragDropEnd();
}

public class UIScrollBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue;
    public float value
    {
        get => mValue;
        set
        {
            if (value == mValue) return;
            mValue = value;
            foreach (var d in onChange.ToList()) d.Execute();
        }
    }
}

/// <summary>The content moves with this object; the view's centre is at its parent's origin.</summary>
public class UIScrollView : MonoBehaviour
{
    public UIScrollBar horizontalScrollBar;

    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
        UpdateScrollbars();
    }

    /// <summary>The scroll bar's value runs from 0 to 1 as the view crosses the content's widgets.</summary>
    public void UpdateScrollbars()
    {
        if (horizontalScrollBar == null) return;
        var xs = Widgets(transform).Select(w => w.position.x - transform.position.x).ToList();
        float min = xs.DefaultIfEmpty().Min(), max = xs.DefaultIfEmpty().Max();
        horizontalScrollBar.value = max > min ? Math.Clamp((-transform.localPosition.x - min) / (max - min), 0, 1) : 0;
    }

    static IEnumerable<Transform> Widgets(Transform t) =>
        Enumerable.Range(0, t.childCount).Select(t.GetChild)
            .SelectMany(c => (c.GetComponent<UIWidget>() != null ? new[] { c } : new Transform[0]).Concat(Widgets(c)));
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        var pos = Vector3.Lerp(transform.localPosition, target, 1 - MathF.Exp(-strength * Time.deltaTime));
        if ((target - pos).magnitude < 1)
        {
            pos = target;
            enabled = false;
        }
        transform.localPosition = pos;
        GetComponent<UIScrollView>()?.UpdateScrollbars();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8;

    /// <summary>Springs the scroll view to the child nearest the view's centre.</summary>
    public void Recenter()
    {
        var sv = GetComponentInParent<UIScrollView>();
        if (sv == null || transform.childCount == 0) return;
        var svt = sv.transform;
        float offset = Enumerable.Range(0, transform.childCount)
            .Select(i => transform.GetChild(i).position.x - svt.position.x)
            .OrderBy(x => Math.Abs(svt.localPosition.x + x)).First();
        SpringPanel.Begin(sv.gameObject, new Vector3(-offset, svt.localPosition.y, svt.localPosition.z), springStrength);
    }
}

public static class NGUITools
{
    // Nothing to redo without a renderer.
    public static void MarkParentAsChanged(GameObject go) { }
    /// <summary>Both ends included.</summary>
    public static int RandomRange(int min, int max) => UnityEngine.Random.Range(min, max + 1);
}
