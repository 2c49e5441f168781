// Small working replacement for prime31's UIToolkit, written for this project from the game's calls (not the original source).
using System;
using UnityEngine;

public enum UITextAlignMode { Left, Center, Right }
public enum UITextVerticalAlignMode { Top, Middle }

// A font; it only makes text instances (no glyph data: sizes are estimated per character).
public class UIText
{
    public const float charWidth = 32f, lineHeight = 64f;   // pixels per character and per line at textScale 1
    public string fontFilename, textureFilename;

    public UIText(string fontFilename, string textureFilename)
    {
        this.fontFilename = fontFilename;
        this.textureFilename = textureFilename;
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos)
    {
        return addTextInstance(text, xPos, yPos, 1f, 1, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale)
    {
        return addTextInstance(text, xPos, yPos, scale, 1, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth)
    {
        return addTextInstance(text, xPos, yPos, scale, depth, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color,
        UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode)
    {
        var t = new UITextInstance(this, text, scale, color, alignMode, verticalAlignMode);
        t.position = new Vector3(xPos, -yPos, 0f);
        t.zIndex = depth;
        return UI.firstToolkit.add(t);
    }
}

// A text's anchor (its position) is on the side its alignment names: Left/Top at the top-left,
// Center/Middle in the middle, and so on, so changing the text keeps that side in place.
public class UITextInstance : UIObject
{
    public UIText font;
    public string text;
    public float textScale;
    public Color color;
    public UITextAlignMode alignMode;
    public UITextVerticalAlignMode verticalAlignMode;

    internal UITextInstance(UIText font, string text, float textScale, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode)
    {
        this.font = font;
        this.text = text;
        this.textScale = textScale;
        this.color = color;
        this.alignMode = alignMode;
        this.verticalAlignMode = verticalAlignMode;
    }

    public void setColorForAllLetters(Color color) { this.color = color; }

    public override float width
    {
        get
        {
            int longest = 0;
            foreach (string line in (text ?? "").Split('\n'))
                longest = Math.Max(longest, line.Replace("\t", "    ").Length);
            return longest * UIText.charWidth * textScale * Math.Abs(scale.x);
        }
    }

    public override float height
    {
        get { return string.IsNullOrEmpty(text) ? 0f : text.Split('\n').Length * UIText.lineHeight * textScale * Math.Abs(scale.y); }
    }

    protected override Vector2 origin01
    {
        get
        {
            float x = alignMode == UITextAlignMode.Left ? 0f : alignMode == UITextAlignMode.Center ? 0.5f : 1f;
            float y = verticalAlignMode == UITextVerticalAlignMode.Top ? 0f : verticalAlignMode == UITextVerticalAlignMode.Middle ? 0.5f : 1f;
            return new Vector2(x, y);
        }
    }

    protected override string describe() { return text; }
}
