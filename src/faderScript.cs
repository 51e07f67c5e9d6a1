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
		
		// Snap alpha to exactly 0 or 1 when it overshoots the range.
		if(blend < 0.002f)
		{
			int c = 0;
			Color cl = guiTexture.color;
			cl.a = c;
			guiTexture.color = cl;
		}
		
		if(blend > 1)
		{
			int c1 = 1;
			Color cl1 = guiTexture.color;
			cl1.a = c1;
			guiTexture.color = cl1;
		}
	
		// faded true fades the overlay out at fadeSpeed per second; false fades it in, so a full
		// fade takes one second.
		if(faded && blend > 0)
		{
			float f = guiTexture.color.a - fadeSpeed * Time.deltaTime;
			Color cl2 = guiTexture.color;
			cl2.a = f;
			guiTexture.color = cl2;
		}
		if(!faded && blend < 1)
		{
			float f1 = guiTexture.color.a + fadeSpeed * Time.deltaTime;
			Color cl3 = guiTexture.color;
			cl3.a = f1;
			guiTexture.color = cl3;
		}
	}
	
	public void fade()
	{
		// Toggles direction, so calling twice returns to the earlier state.
		faded = !faded;
	}
	
	public void clear()
	{
		faded = false;
		blend = 0;
	}
	
	public void dim()
	{
		float dimD = 0.35f;
		Color cl = guiTexture.color;
		cl.a = dimD;
		guiTexture.color = cl;	
		// Starts at 35% alpha and fades out from there.
		faded = true;
	}
}
