using UnityEngine;
public class NGUIFPS :MonoBehaviour
{
    public float updateInterval = 0.5f;

    private string format = string.Empty;

    private float accum; // FPS accumulated over the interval

    private int frames; // Frames drawn over the interval

    private float timeleft; // Left time for current interval

    private UILabel mFPSLabel = null;

    public float m_fDebugStartTime = 0.0f;
    public float m_fDebugEndTime = 0.0f;

	void Start ()
    {
        this.timeleft = this.updateInterval;
        mFPSLabel = gameObject.GetComponent<UILabel>();
	}
   
    void Update()
    {
        this.timeleft -= Time.deltaTime;
        // Adds the frame's instantaneous rate scaled by timeScale, so a paused game (timeScale 0)
        // reads as 0 FPS.
        this.accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (this.timeleft <= 0.0)
        {
            // Mean of per-frame rates; e.g. 30 frames summing 1800 over 0.5s gives 60.00 FPS.
            float fps = accum / frames;
            format = System.String.Format("{0:F2} FPS", fps);

            mFPSLabel.text = string.Empty;
            this.timeleft = this.updateInterval;
            this.accum = 0f;
            this.frames = 0;
        }

        // Runs every frame, so the label always shows the last computed value, not the cleared
        // one.
        mFPSLabel.text = format;
    }
}
