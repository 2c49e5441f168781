// Small working replacement for prime31's UIToolkit, written for this project from the game's calls (not the original source).
using System;
using UnityEngine;

public interface IPositionable
{
    float width { get; }
    float height { get; }
    Vector2 parentSize { get; }               // the parent's size, or the screen's
    Func<Vector2> positioning { get; set; }
    void placeInParent(Vector2 topLeft);
}

// Each call works out the object's top-left in pixels from its parent's (or the screen's) top-left,
// y down, using the parent's and the object's displayed sizes, and remembers itself for refreshPosition.
// percent* values are fractions of the parent's size. In the two-value centred forms (positionFromTop/
// FromLeft/FromRight/FromCenter, pixelsFromLeft/FromRight/FromCenter) the second axis is an offset from
// the centred place; pixelsFromCenter(top, left): positive top moves down, positive left moves right.
public static class IPositionablePositioningExtensions
{
    static void place(IPositionable s, Func<Vector2> topLeft)
    {
        s.positioning = topLeft;
        s.placeInParent(topLeft());
    }

    static float centreX(IPositionable s) { return (s.parentSize.x - s.width) / 2f; }
    static float centreY(IPositionable s) { return (s.parentSize.y - s.height) / 2f; }
    static float right(IPositionable s, float fromRight) { return s.parentSize.x - fromRight - s.width; }
    static float bottom(IPositionable s, float fromBottom) { return s.parentSize.y - fromBottom - s.height; }

    public static void refreshPosition(this IPositionable s)
    {
        if (s.positioning != null)
            s.placeInParent(s.positioning());
    }

    public static void positionCenter(this IPositionable s) { place(s, () => new Vector2(centreX(s), centreY(s))); }

    // Fractions of the parent's size.
    public static void positionFromTopLeft(this IPositionable s, float percentFromTop, float percentFromLeft)
    {
        place(s, () => new Vector2(percentFromLeft * s.parentSize.x, percentFromTop * s.parentSize.y));
    }

    public static void positionFromTopRight(this IPositionable s, float percentFromTop, float percentFromRight)
    {
        place(s, () => new Vector2(right(s, percentFromRight * s.parentSize.x), percentFromTop * s.parentSize.y));
    }

    public static void positionFromBottomLeft(this IPositionable s, float percentFromBottom, float percentFromLeft)
    {
        place(s, () => new Vector2(percentFromLeft * s.parentSize.x, bottom(s, percentFromBottom * s.parentSize.y)));
    }

    public static void positionFromBottomRight(this IPositionable s, float percentFromBottom, float percentFromRight)
    {
        place(s, () => new Vector2(right(s, percentFromRight * s.parentSize.x), bottom(s, percentFromBottom * s.parentSize.y)));
    }

    public static void positionFromTop(this IPositionable s, float percentFromTop) { s.positionFromTop(percentFromTop, 0f); }

    public static void positionFromTop(this IPositionable s, float percentFromTop, float percentFromLeft)
    {
        place(s, () => new Vector2(centreX(s) + percentFromLeft * s.parentSize.x, percentFromTop * s.parentSize.y));
    }

    public static void positionFromLeft(this IPositionable s, float percentFromLeft) { s.positionFromLeft(0f, percentFromLeft); }

    public static void positionFromLeft(this IPositionable s, float percentFromTop, float percentFromLeft)
    {
        place(s, () => new Vector2(percentFromLeft * s.parentSize.x, centreY(s) + percentFromTop * s.parentSize.y));
    }

    public static void positionFromRight(this IPositionable s, float percentFromRight)
    {
        place(s, () => new Vector2(right(s, percentFromRight * s.parentSize.x), centreY(s)));
    }

    public static void positionFromCenter(this IPositionable s, float percentFromTop, float percentFromLeft)
    {
        place(s, () => new Vector2(centreX(s) + percentFromLeft * s.parentSize.x, centreY(s) + percentFromTop * s.parentSize.y));
    }

    // Pixels.
    public static void pixelsFromTopLeft(this IPositionable s, int pixelsFromTop, int pixelsFromLeft)
    {
        place(s, () => new Vector2(pixelsFromLeft, pixelsFromTop));
    }

    public static void pixelsFromTopRight(this IPositionable s, int pixelsFromTop, int pixelsFromRight)
    {
        place(s, () => new Vector2(right(s, pixelsFromRight), pixelsFromTop));
    }

    public static void pixelsFromBottomLeft(this IPositionable s, int pixelsFromBottom, int pixelsFromLeft)
    {
        place(s, () => new Vector2(pixelsFromLeft, bottom(s, pixelsFromBottom)));
    }

    public static void pixelsFromBottomRight(this IPositionable s, int pixelsFromBottom, int pixelsFromRight)
    {
        place(s, () => new Vector2(right(s, pixelsFromRight), bottom(s, pixelsFromBottom)));
    }

    public static void pixelsFromBottom(this IPositionable s, int pixelsFromBottom)
    {
        place(s, () => new Vector2(centreX(s), bottom(s, pixelsFromBottom)));
    }

    public static void pixelsFromLeft(this IPositionable s, int pixelsFromTop, int pixelsFromLeft)
    {
        place(s, () => new Vector2(pixelsFromLeft, centreY(s) + pixelsFromTop));
    }

    public static void pixelsFromRight(this IPositionable s, int pixelsFromTop, int pixelsFromRight)
    {
        place(s, () => new Vector2(right(s, pixelsFromRight), centreY(s) + pixelsFromTop));
    }

    public static void pixelsFromCenter(this IPositionable s, int pixelsFromTop, int pixelsFromLeft)
    {
        place(s, () => new Vector2(centreX(s) + pixelsFromLeft, centreY(s) + pixelsFromTop));
    }
}
