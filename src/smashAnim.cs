/*
 * Slides this object's GUITexture leftward after showSmash places it at the right screen edge, and
 * hides it once its inset passes -512 pixels.
 */
using UnityEngine;

public class smashAnim : MonoBehaviour
{
    int speed;
    int max;
    int mid;

    bool animating;

	public smashAnim()
    {

    }
	
	public void Start ()
    {
        max = UnityEngine.Screen.width;
        mid = UnityEngine.Screen.width / 2 - 256;
        speed = UnityEngine.Screen.width * 4;

        gameObject.guiTexture.enabled= false;
		// Integer division makes heightScale 0 below 768 pixels of height and 1 from 768 to 1535,
		// so the extra 200 pixel drop applies only on taller screens.
		var heightScale = UnityEngine.Screen.height / 768;
		var inset = gameObject.guiTexture.pixelInset;
		inset.y = -(UnityEngine.Screen.height / 2) -200*heightScale;
		gameObject.guiTexture.pixelInset = inset;
	}
	
	public void Update ()
    {
	    if (animating)
        {
			var inset = gameObject.guiTexture.pixelInset;
			inset.x -= speed *Time.deltaTime;
			gameObject.guiTexture.pixelInset = inset;

            if (gameObject.guiTexture.pixelInset.x <-512) 
            {
                animating = false;
                gameObject.guiTexture.enabled= false;
            }
        }
	}

    public void showSmash(int sp)
    {
        // sp 0 moves four screen widths per second and sp 1 half a width; any other value keeps
        // the previous speed.
        if (sp == 0) speed = UnityEngine.Screen.width * 4;
        if (sp == 1) speed = (int)(UnityEngine.Screen.width * 0.5f);

        animating = true;
        gameObject.guiTexture.enabled= true;
		var inset = gameObject.guiTexture.pixelInset;
		inset.x = max;
		gameObject.guiTexture.pixelInset = inset;
    }
}
