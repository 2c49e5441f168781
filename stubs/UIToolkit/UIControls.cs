// Small working replacement for prime31's UIToolkit, written for this project from the game's calls (not the original source).
using System;
using UnityEngine;

public delegate void UISliderChanged(UISlider sender, float value);
public delegate void UIToggleButtonChanged(UIToggleButton sender, bool selected);
public enum UISliderLayout { Horizontal }

// A sprite that takes touches; the toolkit calls touchBegan/touchEnded for the control hit.
public abstract class UITouchableSprite : UISprite
{
    public UIEdgeOffsets highlightedTouchOffsets { get; set; }
    public bool highlighted;

    protected UITouchableSprite(string filename, float xPos, float yPos, int depth) : base(filename, xPos, yPos, depth) { }

    internal virtual void touchBegan(Vector2 point) { highlighted = true; }
    internal virtual void touchEnded() { highlighted = false; }
}

public class UIButton : UITouchableSprite
{
    public event Action<UIButton> onTouchDown;
    public AudioClip touchDownSound;
    public string highlightedImageName;

    protected UIButton(string filename, string highlightedFilename, float xPos, float yPos)
        : base(filename, xPos, yPos, 1) { highlightedImageName = highlightedFilename; }

    internal override void touchBegan(Vector2 point)
    {
        base.touchBegan(point);
        if (touchDownSound != null)
            toolkit.playSound(touchDownSound);
        if (onTouchDown != null)
            onTouchDown(this);
    }
}

public class UIStateButton : UIButton
{
    UIStateButton(string filename, string highlightedFilename, float xPos, float yPos) : base(filename, highlightedFilename, xPos, yPos) { }

    public static UIStateButton create(string filename, string highlightedFilename)
    {
        return create(filename, highlightedFilename, 0, 0);
    }

    public static UIStateButton create(string filename, string highlightedFilename, int xPos, int yPos)
    {
        return UI.firstToolkit.add(new UIStateButton(filename, highlightedFilename, xPos, yPos));
    }
}

public class UIToggleButton : UITouchableSprite
{
    public event UIToggleButtonChanged onToggle;
    string normalImage, selectedImage;
    bool _selected;

    UIToggleButton(string filename, string selectedFilename, float xPos, float yPos) : base(filename, xPos, yPos, 1)
    {
        normalImage = filename;
        selectedImage = selectedFilename;
    }

    public static UIToggleButton create(string filename, string selectedFilename, string highlightedFilename, int xPos, int yPos)
    {
        return UI.firstToolkit.add(new UIToggleButton(filename, selectedFilename, xPos, yPos));
    }

    // Setting it from code only changes the image; a touch also fires onToggle.
    public bool selected
    {
        get { return _selected; }
        set
        {
            _selected = value;
            imageName = value ? selectedImage : normalImage;
        }
    }

    internal override void touchBegan(Vector2 point)
    {
        base.touchBegan(point);
        selected = !selected;
        if (onToggle != null)
            onToggle(this, selected);
    }
}

// The slider's box is its track; a touch sets value from where it lands on the track.
public class UISlider : UITouchableSprite
{
    public event UISliderChanged onChange;
    public bool continuous;                   // fire onChange while touched, else when the touch ends
    public string knobImageName;
    UISliderLayout sliderLayout;
    float _value;

    UISlider(string knobFilename, string trackFilename, float xPos, float yPos, UISliderLayout layout, int depth)
        : base(trackFilename, xPos, yPos, depth)
    {
        knobImageName = knobFilename;
        sliderLayout = layout;
    }

    public static UISlider create(string knobFilename, string trackFilename, int trackxPos, int trackyPos, UISliderLayout layout, int depth = 2, bool knobInFront = true)
    {
        return UI.firstToolkit.add(new UISlider(knobFilename, trackFilename, trackxPos, trackyPos, layout, depth));
    }

    // Setting it from code clamps to 0..1 and does not fire onChange.
    public float value { set { _value = Math.Clamp(value, 0f, 1f); } }

    internal override void touchBegan(Vector2 point)
    {
        base.touchBegan(point);
        Vector2 t = screenTopLeft;
        if (sliderLayout == UISliderLayout.Horizontal)
            value = width > 0f ? (point.x - t.x) / width : 0f;
        else
            value = height > 0f ? (t.y + height - point.y) / height : 0f;
        if (continuous && onChange != null)
            onChange(this, _value);
    }

    internal override void touchEnded()
    {
        base.touchEnded();
        if (!continuous && onChange != null)
            onChange(this, _value);
    }
}

// The box is the hit area; the stick rests at (xPos, yPos) from its top-left (y up, as the game passes it).
// While touched, joystickPosition is the offset to the touch over maxJoystickMovement, clamped to length 1,
// each axis 0 inside deadZone; y is positive above the rest point. It goes back to zero on release or hide.
public class UIJoystick : UITouchableSprite
{
    public Vector2 joystickPosition;
    public Vector2 deadZone;
    public float maxJoystickMovement = 50f;
    public string backgroundImageName;
    Vector2 restOffset;

    UIJoystick(string filename, Rect hitArea, float xPos, float yPos) : base(filename, hitArea.x, hitArea.y, 1)
    {
        baseWidth = hitArea.width;
        baseHeight = hitArea.height;
        restOffset = new Vector2(xPos, yPos);
    }

    public static UIJoystick create(string joystickFilename, Rect hitAreaFrame, float xPos, float yPos)
    {
        return UI.firstToolkit.add(new UIJoystick(joystickFilename, hitAreaFrame, xPos, yPos));
    }

    public void addBackgroundSprite(string filename) { backgroundImageName = filename; }

    public override bool hidden
    {
        get { return ___hidden; }
        set
        {
            ___hidden = value;
            if (value)
                joystickPosition = new Vector2(0f, 0f);
        }
    }

    // The rest point in screen pixels (y down).
    public Vector2 restScreenPoint { get { Vector2 t = screenTopLeft; return new Vector2(t.x + restOffset.x, t.y - restOffset.y); } }

    internal override void touchBegan(Vector2 point)
    {
        base.touchBegan(point);
        Vector2 rest = restScreenPoint;
        float x = (point.x - rest.x) / maxJoystickMovement, y = (rest.y - point.y) / maxJoystickMovement;
        float length = (float)Math.Sqrt(x * x + y * y);
        if (length > 1f)
        {
            x /= length;
            y /= length;
        }
        joystickPosition = new Vector2(Math.Abs(x) < deadZone.x ? 0f : x, Math.Abs(y) < deadZone.y ? 0f : y);
    }

    internal override void touchEnded()
    {
        base.touchEnded();
        joystickPosition = new Vector2(0f, 0f);
    }
}

public class UIProgressBar : UISprite
{
    public bool resizeTextureOnChange { get; set; }
    float _value;

    UIProgressBar(string filename, float xPos, float yPos) : base(filename, xPos, yPos, 1) { }

    public static UIProgressBar create(string barFilename, int xPos, int yPos)
    {
        return UI.firstToolkit.add(new UIProgressBar(barFilename, xPos, yPos));
    }

    public float value { get { return _value; } set { _value = Math.Clamp(value, 0f, 1f); } }
    protected override string describe() { return imageName + " " + _value.ToString("0.##"); }
}
