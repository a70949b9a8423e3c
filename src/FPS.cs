using UnityEngine;

[AddComponentMenu("IceEngine/Profile/FPS")]
[ExecuteInEditMode]
public class FPS : MonoBehaviour
{
	// Attach this to a GameObject to make a frames/second indicator,
	// drawn as a GUI text field at the object's position.
	//
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating how many seconds it takes to render a certain
	// number of frames.
	//
	// The updateInterval variable configures the interval the display
	// is updated.

	private const int BYTES_PER_MB = 1024*1024;
	// How often should the number be updated?
	public float updateInterval = 0.5f;

	private float scaleX = 1;
	private float scaleY = 1;
	
	private string s = " ";

	// Non public members: accumulated framerate over interval,
	// frames counted so far in the interval, and the time left
	// in the interval
	float accum = 0f;
	int frames = 0;
	float timeleft;

	Transform trans;

	// Initialisation
	void Start()
	{
		// Scales from a 480x854 reference; a 960-pixel-wide screen gives scaleX 2. Read once, so
		// later resizes are ignored.
		scaleX = Screen.width  * 1.0f / 480.0f;
		scaleY = Screen.height * 1.0f / 854.0f;
		
		trans  = transform;
		timeleft = updateInterval;	
		Profiler.enabled = true;
	}
	
	// Code to be executed every frame to calculate
	// the FPS display
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate scaled by timeScale, so the reading is a mean of per-frame
		// rates, not frames over elapsed time.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two decimal places
			float fr = accum/(frames);
			string format = fr.ToString("F2");
			// Integer division truncates to whole megabytes; 1.9 MB of heap shows as 1MB.
			format += " / " + (Profiler.usedHeapSize/BYTES_PER_MB) +"MB";
			s = format;
			
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
	
	void OnGUI() 
	{
		GUI.TextField(new Rect( trans.position.x * scaleX, trans.position.y * scaleY, 100, 20), s);
	}
}
