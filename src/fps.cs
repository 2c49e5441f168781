using UnityEngine;

/// <summary>
/// F ps_ counter.
/// </summary>
public class fps  : MonoBehaviour {

    public float updateInterval = 0.5F;

    private float accum   = 0; // FPS accumulated over the interval
    private int   frames  = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    public void Start() {
        // The readout is written to this object's GUIText. Without one, the script turns itself
        // off.
        if (!GetComponent<GUIText>()) {
            print ("FramesPerSecond needs a GUIText component!");
           this.enabled = false;
            return;
        }

        timeleft = updateInterval;
    }
	
	public void  Update (){
        timeleft -= Time.deltaTime;
        // This averages per-frame rates and includes timeScale. At timeScale 0.5, a 60 fps game
        // reads 30.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            float fps = accum/frames;
            guiText.text = "" + System.String.Format("{0:F2}",fps);
            // Any overshoot past the interval is discarded, not carried into the next interval.
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
	  }
}
