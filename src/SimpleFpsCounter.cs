/*
 * Shows the current frame rate, plus the lowest and highest rates seen so far, near a screen
 * corner. The Start coroutine samples 1/deltaTime while time runs at normal speed and rebuilds the
 * label; otherwise it writes Pause. OnGUI draws the latest label at the given GUI depth on every
 * GUI pass.
 */
using UnityEngine;
using System.Collections;

public class SimpleFpsCounter : MonoBehaviour 
{
	/// <summary>
	/// Given as fractions of the shorter screen side: 0.25 on a 1080x1920 screen gives 270 pixels.
	/// </summary>
	public Rect InfoRect = new Rect(0.01f, 0.01f, 0.25f, 0.10f);
	public int Depth = -100;
	public float RefreshRate = 0.1f;
	public float FontSize = 32;
	public Color FontColor = Color.red;
	
	
	private Rect infoRect;
	private string label = string.Empty;
	
	private int count;
	private int min = int.MaxValue;
	private int max = int.MinValue;
	
	private GUIStyle style = new GUIStyle();

	void Awake()
	{
		infoRect = ConvertRect(InfoRect);
		
		style.fontSize = (int)FontSize;
		style.fontStyle = FontStyle.Bold;
		style.normal.textColor = FontColor;
	}
	
	private Rect ConvertRect(Rect relativeRect)
	{
		return new Rect(Convert(relativeRect.x),
		                Convert(relativeRect.y),
		                Convert(relativeRect.width),
		                Convert(relativeRect.height));
	}
	
	
	private float Convert (float relative)
	{
		// Both axes scale by the shorter side, so the box keeps its proportions in either
		// orientation.
		return relative * Mathf.Min(Screen.width, Screen.height);
	}
	
	private IEnumerator Start()
	{
		while (true)
		{
			// Any timeScale other than exactly 1 shows Pause and leaves min and max unchanged.
			if (Time.timeScale == 1)
			{
				yield return new WaitForSeconds(RefreshRate);
				
				// Uses only the latest frame's delta: 0.016 seconds gives 63.
				count  = Mathf.RoundToInt(1f / Time.deltaTime);
				
				min = Mathf.Min(count, min);
				max = Mathf.Max(count, max);
				
				label = "FPS: " + count + " (" + min + "-" + max + ")";
			}
			else
				label = "Pause";
			
			// With the wait above, a sampling cycle takes twice RefreshRate: 0.1 gives a new
			// reading every 0.2 seconds.
			yield return new WaitForSeconds(RefreshRate);
		}
	}
	
	private void OnGUI()
	{
		GUI.depth = Depth;
		GUI.Label(infoRect, label, style);
	}
}
