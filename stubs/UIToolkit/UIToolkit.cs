// Small working replacement for prime31's UIToolkit, written for this project from the game's calls (not the original source).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class UI
{
    static UIToolkit _toolkit;

    // Made on first use, and again after a scene load destroyed the old one.
    public static UIToolkit firstToolkit
    {
        get
        {
            if (!_toolkit)
            {
                var go = new GameObject("UIToolkit");
                go.AddComponent<AudioSource>();
                _toolkit = go.AddComponent<UIToolkit>();
            }
            return _toolkit;
        }
    }
}

// Holds every sprite, text instance and control the menus make, runs their tweens each frame and
// takes touches (screen pixels from the top-left, y down; one touch at a time).
// A hidden object takes no touch and is not shown; hiding a parent does not hide its children
// (the menus hide and show every piece themselves).
public class UIToolkit : MonoBehaviour
{
    // The size in pixels of every image (no textures here).
    public static Vector2 defaultImageSize = new Vector2(64f, 64f);

    public readonly List<UIObject> objects = new List<UIObject>();
    readonly List<UIAnimation> animations = new List<UIAnimation>();
    UITouchableSprite touched;

    internal T add<T>(T o) where T : UIObject
    {
        o.toolkit = this;
        o.order = objects.Count;
        objects.Add(o);
        return o;
    }

    public UISprite addSprite(string filename, int xPos = 0, int yPos = 0, int depth = 1)
    {
        return add(new UISprite(filename, xPos, yPos, depth));
    }

    internal void addAnimation(UIAnimation a)
    {
        animations.RemoveAll(old => old.target == a.target && old.property == a.property);
        animations.Add(a);
    }

    internal void playSound(AudioClip clip)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null)
            source.PlayOneShot(clip);
    }

    void Update()
    {
        float dt = Time.deltaTime;
        foreach (UIAnimation a in animations.ToArray())
        {
            if (a.createdAt != Time.time)
                a.step(dt);
        }
        animations.RemoveAll(a => a.finished);
    }

    // Front first: lower zIndex first, then the newer object.
    IEnumerable<T> frontFirst<T>(IEnumerable<T> items) where T : UIObject
    {
        return items.OrderBy(o => o.zIndex).ThenByDescending(o => o.order);
    }

    // ---- Driver API (host and tests) ----

    public IEnumerable<UIObject> visibleObjects { get { return objects.Where(o => o.isShown); } }

    // The control a touch at this screen point would hit, or null.
    public UITouchableSprite hitTest(Vector2 point)
    {
        if (point.x < 0f || point.y < 0f || point.x > Screen.width || point.y > Screen.height)
            return null;
        return frontFirst(objects.OfType<UITouchableSprite>().Where(c => !c.hidden && c.contains(point))).FirstOrDefault();
    }

    // Starts a touch (ending one still held); the control hit gets it.
    public void touchDown(Vector2 screenPoint)
    {
        touchUp();
        touched = hitTest(screenPoint);
        if (touched != null)
            touched.touchBegan(screenPoint);
    }

    public void touchUp()
    {
        UITouchableSprite c = touched;
        touched = null;
        if (c != null)
            c.touchEnded();
    }

    public void tap(Vector2 screenPoint)
    {
        touchDown(screenPoint);
        touchUp();
    }

    // A shown control whose userData reads label (a text instance as userData reads as its text),
    // else a shown text instance whose trimmed text is label; front first; null if none.
    public UIObject findLabel(string label)
    {
        List<UIObject> shown = visibleObjects.ToList();
        UIObject found = frontFirst(shown.OfType<UITouchableSprite>().Where(c => UIObject.labelOf(c.userData) == label)).FirstOrDefault();
        return found ?? frontFirst(shown.OfType<UITextInstance>().Where(t => t.text != null && t.text.Trim() == label)).FirstOrDefault();
    }

    // Taps the centre of findLabel(label); false if there is none.
    public bool tapLabel(string label)
    {
        UIObject o = findLabel(label);
        if (o == null)
            return false;
        tap(o.screenCenter);
        return true;
    }
}
