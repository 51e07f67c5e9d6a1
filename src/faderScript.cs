/*
 * Stretches a GUITexture over the whole screen and moves its alpha toward 0 while faded is true,
 * or toward 1 otherwise, at fadeSpeed per second. Start toggles faded to true, so the overlay
 * fades out first.
 */
using UnityEngine;

public class faderScript : MonoBehaviour
{
	[HideInInspector]
	public float blend;
	private bool faded;
	private int fadeSpeed = 1;

	public void Start()
	{
		Rect inset = guiTexture.pixelInset;
		inset.x = 0;
		inset.y = 0;
		inset.width = Screen.width;
		inset.height = Screen.height;
		guiTexture.pixelInset = inset;
		fade();
	}
	
	public void Update () 
	{
		blend = guiTexture.color.a;
		
		// Clamps alpha to 0..1 after a frame's step overshoots. Values below 0.002 snap to 0.
		if(blend < 0.002f)
		{
			Color cl = guiTexture.color;
			cl.a = 0;
			guiTexture.color = cl;
		}
		
		if(blend > 1)
		{
			Color cl1 = guiTexture.color;
			cl1.a = 1;
			guiTexture.color = cl1;
		}
	
		if(faded && blend > 0)
		{
			Color cl2 = guiTexture.color;
			cl2.a -= fadeSpeed * Time.deltaTime;
			guiTexture.color = cl2;
		}
		if(!faded && blend < 1)
		{
			Color cl3 = guiTexture.color;
			cl3.a += fadeSpeed * Time.deltaTime;
			guiTexture.color = cl3;
		}
	}
	
	public void fade()
	{
		faded = !faded;
	}
	
	/// <summary>
	/// Sets faded to false so the overlay fades back in. The next Update overwrites blend from the
	/// texture alpha.
	/// </summary>
	public void clear()
	{
		faded = false;
		blend = 0;
	}
	
	/// <summary>
	/// Jumps alpha to 0.35, then fades it out from there.
	/// </summary>
	public void dim()
	{
		Color cl = guiTexture.color;
		cl.a = 0.35f;
		guiTexture.color = cl;	
		faded = true;
	}
}
