// Small working replacement for prime31's UIToolkit, written for this project from the game's calls (not the original source).
using System;
using UnityEngine;

// Base of every sprite, text instance and layout. Coordinates:
// - position is local to the parent's anchor (or the screen's top-left), x right and y UP as in UIToolkit,
//   so y is negative below the top (positionTo(new Vector3(45, -55, 1)) means 45 px right, 55 px down);
// - screen values (screenRect, screenCenter, touches) are pixels from the top-left with y DOWN.
// The anchor sits at origin01 inside the box: top-left for plain sprites, the centre after centerize(),
// and for texts where their alignment says.
public abstract class UIObject : IPositionable
{
    internal UIToolkit toolkit;
    internal int order;                       // creation order; breaks zIndex ties (newer on top)
    internal UIAbstractContainer layout;      // the layout that placed this object, if any
    UIObject _parent;
    protected float baseWidth, baseHeight;

    public Vector3 position;
    public float zIndex;                      // lower is nearer the viewer: touched first
    public float alpha = 1f;
    public Vector3 scale = new Vector3(1f, 1f, 1f);
    public object userData;
    protected bool _hidden;
    public virtual bool hidden { get { return _hidden; } set { _hidden = value; } }
    public Func<Vector2> positioning { get; set; } // last positionFrom*/pixelsFrom* call, for refreshPosition

    // Setting the parent keeps the object where it is on screen (like Transform.parent).
    public UIObject parentUIObject
    {
        set
        {
            Vector2 anchor = anchorScreen;
            _parent = value;
            Vector2 p = parentAnchor;
            position = new Vector3(anchor.x - p.x, p.y - anchor.y, position.z);
        }
    }

    // Displayed size in pixels (scale included).
    public virtual float width { get { return baseWidth * Math.Abs(scale.x); } }
    public virtual float height { get { return baseHeight * Math.Abs(scale.y); } }
    protected virtual Vector2 origin01 { get { return new Vector2(0f, 0f); } }

    Vector2 parentAnchor { get { return _parent == null ? new Vector2(0f, 0f) : _parent.anchorScreen; } }
    Vector2 parentTopLeft { get { return _parent == null ? new Vector2(0f, 0f) : _parent.screenTopLeft; } }
    public Vector2 parentSize { get { return _parent == null ? new Vector2(Screen.width, Screen.height) : new Vector2(_parent.width, _parent.height); } }

    public Vector2 anchorScreen { get { Vector2 p = parentAnchor; return new Vector2(p.x + position.x, p.y - position.y); } }
    public Vector2 screenTopLeft { get { Vector2 a = anchorScreen; Vector2 o = origin01; return new Vector2(a.x - o.x * width, a.y - o.y * height); } }
    public Rect screenRect { get { Vector2 t = screenTopLeft; return new Rect(t.x, t.y, width, height); } }
    public Vector2 screenCenter { get { Vector2 t = screenTopLeft; return new Vector2(t.x + width / 2f, t.y + height / 2f); } }

    // Moves the box so its top-left is (x, y) px from the parent's (or screen's) top-left, y down.
    public void placeInParent(Vector2 topLeft)
    {
        Vector2 pt = parentTopLeft, pa = parentAnchor, o = origin01;
        float ax = pt.x + topLeft.x + o.x * width, ay = pt.y + topLeft.y + o.y * height;
        position = new Vector3(ax - pa.x, pa.y - ay, position.z);
    }

    public bool contains(Vector2 p)
    {
        Vector2 t = screenTopLeft;
        return p.x >= t.x && p.x <= t.x + width && p.y >= t.y && p.y <= t.y + height;
    }

    // Not hidden, on screen, and either seen (alpha > 0) or a control (invisible controls still take touches).
    public bool isShown
    {
        get
        {
            if (hidden || width <= 0f || height <= 0f)
                return false;
            Vector2 t = screenTopLeft;
            bool onScreen = t.x < Screen.width && t.x + width > 0f && t.y < Screen.height && t.y + height > 0f;
            return onScreen && (alpha > 0.001f || this is UITouchableSprite);
        }
    }

    // A short description for the host's `show`.
    public override string ToString()
    {
        Rect r = screenRect;
        return string.Format("{0} '{1}' at ({2:0},{3:0}) {4:0}x{5:0} z={6} alpha={7:0.##}", GetType().Name, describe(),
            r.x, r.y, r.width, r.height, zIndex, alpha);
    }
    protected virtual string describe() { return labelOf(userData) ?? ""; }

    // The text a control's userData stands for (a text instance gives its text).
    public static string labelOf(object data)
    {
        UITextInstance t = data as UITextInstance;
        return t != null ? t.text : data?.ToString();
    }
}

public class UISprite : UIObject
{
    public bool ___hidden;                    // the raw flag behind hidden (GuiHud writes it directly)
    public string imageName;
    bool centered;

    public UISprite() { }
    public UISprite(string filename, float xPos, float yPos, int depth)
    {
        imageName = filename;
        Vector2 size = UIToolkit.defaultImageSize;
        baseWidth = size.x;
        baseHeight = size.y;
        position = new Vector3(xPos, -yPos, 0f);
        zIndex = depth;
    }

    public override bool hidden { get { return ___hidden; } set { ___hidden = value; } }
    protected override Vector2 origin01 { get { return centered ? new Vector2(0.5f, 0.5f) : new Vector2(0f, 0f); } }

    // Puts the anchor in the middle, so scaling and setSize keep the centre in place.
    public void centerize() { centered = true; }

    public void setSize(float width, float height)
    {
        baseWidth = width;
        baseHeight = height;
        if (layout != null)
            layout.layoutChildren();
    }

    public void setSpriteImage(string filename) { imageName = filename; }
    protected override string describe() { return labelOf(userData) ?? imageName; }
}

public struct UIEdgeOffsets
{
    public int top, left, bottom, right;
    public UIEdgeOffsets(int top, int left, int bottom, int right)
    {
        this.top = top;
        this.left = left;
        this.bottom = bottom;
        this.right = right;
    }
}

public struct UIUVRect
{
    public static UIUVRect zero;
}
