// Small working replacement for prime31's UIToolkit, written for this project from the game's calls (not the original source).
using System;
using System.Collections.Generic;
using UnityEngine;

// A layout is an invisible box at its position (top-left anchor) that places its children one after
// another, spacing pixels apart; it sizes itself to fit them. Children are laid out again when one is
// added, when alignMode changes and when a child's setSize is called.
public abstract class UIAbstractContainer : UIObject
{
    public enum UIContainerAlignMode { Left, Center }

    public readonly List<UISprite> children = new List<UISprite>();
    protected int spacing;
    UIContainerAlignMode _alignMode = UIContainerAlignMode.Left;

    protected UIAbstractContainer(int spacing) { this.spacing = spacing; }

    public UIContainerAlignMode alignMode
    {
        set { _alignMode = value; layoutChildren(); }
    }

    public void addChild(params UISprite[] newChildren)
    {
        foreach (UISprite child in newChildren)
        {
            children.Add(child);
            child.layout = this;
            child.parentUIObject = this;
        }
        layoutChildren();
    }

    // Where along the cross axis a child of that size goes, for the align mode.
    protected float align(float free)
    {
        return _alignMode == UIContainerAlignMode.Left ? 0f : _alignMode == UIContainerAlignMode.Center ? free / 2f : free;
    }

    public abstract void layoutChildren();
}

public class UIVerticalLayout : UIAbstractContainer
{
    public UIVerticalLayout(int spacing) : base(spacing) { }

    public override void layoutChildren()
    {
        float widest = 0f, y = 0f;
        foreach (UISprite child in children)
            widest = Math.Max(widest, child.width);
        foreach (UISprite child in children)
        {
            child.placeInParent(new Vector2(align(widest - child.width), y));
            child.positioning = null;
            y += child.height + spacing;
        }
        baseWidth = widest;
        baseHeight = children.Count > 0 ? y - spacing : 0f;
    }
}

public class UIHorizontalLayout : UIAbstractContainer
{
    public UIHorizontalLayout(int spacing) : base(spacing) { }

    // Left/Center place children at the top or middle of the row.
    public override void layoutChildren()
    {
        float tallest = 0f, x = 0f;
        foreach (UISprite child in children)
            tallest = Math.Max(tallest, child.height);
        foreach (UISprite child in children)
        {
            child.placeInParent(new Vector2(x, align(tallest - child.height)));
            child.positioning = null;
            x += child.width + spacing;
        }
        baseWidth = children.Count > 0 ? x - spacing : 0f;
        baseHeight = tallest;
    }
}
