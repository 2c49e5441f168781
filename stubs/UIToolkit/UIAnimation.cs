// Small working replacement for prime31's UIToolkit, written for this project from the game's calls (not the original source).
using System;
using UnityEngine;

// A tween of one property of one object, advanced by the toolkit's Update with Time.deltaTime.
// It starts moving on the frame after the one it was made in and ends exactly on its target.
// A new tween of the same property of the same object replaces the running one.
public class UIAnimation
{
    public readonly UIObject target;
    public readonly string property;          // "alpha", "position" or "scale"
    public readonly float duration;
    public float elapsed;
    public bool finished;
    internal readonly float createdAt;
    readonly Func<float, float> ease;
    readonly Action<float> apply;             // sets the property for an eased fraction 0..1

    internal UIAnimation(UIObject target, string property, float duration, Func<float, float> ease, Action<float> apply)
    {
        this.target = target;
        this.property = property;
        this.duration = duration;
        this.ease = ease;
        this.apply = apply;
        createdAt = Time.time;
    }

    internal void step(float dt)
    {
        elapsed += dt;
        if (elapsed >= duration - 1e-5f)
        {
            apply(1f);
            finished = true;
        }
        else
            apply(ease(elapsed / duration));
    }
}

public static class UIObjectAnimationExtensions
{
    static UIAnimation start(UIObject o, string property, float duration, Func<float, float> ease, Action<float> apply)
    {
        var a = new UIAnimation(o, property, duration, ease, apply);
        (o.toolkit ?? UI.firstToolkit).addAnimation(a);
        return a;
    }

    static float lerp(float a, float b, float t) { return t >= 1f ? b : a + (b - a) * t; }
    static Vector3 lerp(Vector3 a, Vector3 b, float t) { return new Vector3(lerp(a.x, b.x, t), lerp(a.y, b.y, t), lerp(a.z, b.z, t)); }

    public static UIAnimation alphaTo(this UIObject sprite, float duration, float target, Func<float, float> ease)
    {
        return sprite.alphaFromTo(duration, sprite.alpha, target, ease);
    }

    public static UIAnimation alphaFromTo(this UIObject sprite, float duration, float start, float target, Func<float, float> ease)
    {
        sprite.alpha = start;
        return UIObjectAnimationExtensions.start(sprite, "alpha", duration, ease, t => sprite.alpha = lerp(start, target, t));
    }

    public static UIAnimation positionTo(this UIObject sprite, float duration, Vector3 target, Func<float, float> ease)
    {
        Vector3 from = sprite.position;
        return start(sprite, "position", duration, ease, t => sprite.position = lerp(from, target, t));
    }

    public static UIAnimation scaleTo(this UIObject sprite, float duration, Vector3 target, Func<float, float> ease)
    {
        return sprite.scaleFromTo(duration, sprite.scale, target, ease);
    }

    public static UIAnimation scaleFromTo(this UIObject sprite, float duration, Vector3 start, Vector3 target, Func<float, float> ease)
    {
        sprite.scale = start;
        return UIObjectAnimationExtensions.start(sprite, "scale", duration, ease, t => sprite.scale = lerp(start, target, t));
    }
}

// Easing curves: time fraction 0..1 in, progress out (0 at the start, 1 at the end).
public static class Easing
{
    public static class Linear
    {
        public static float easeIn(float t) { return t; }
        public static float easeInOut(float t) { return t; }
    }

    public static class Bounce
    {
        static float easeOut(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1f / d)
                return k * t * t;
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return k * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return k * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }

        public static float easeInOut(float t)
        {
            return t < 0.5f ? (1f - easeOut(1f - 2f * t)) * 0.5f : easeOut(2f * t - 1f) * 0.5f + 0.5f;
        }
    }
}
