/*
 * Places the camera relative to target each frame according to camView, except while
 * playerScript's gameState is cutScene. doShake adds a decaying vertical shake for 1.5 seconds.
 * Start also sets exponential-squared fog.
 */
using UnityEngine;

public class cameraScript : MonoBehaviour
{
	public GameObject target;
	public GameObject transformer;
	[HideInInspector]
	public int camView;	
	private float shake;
	private Vector3 camOrig;
	private bool isShaking;
	private float Step;
	private float Offset;
	private float fade = 0.04f;
	
	public playerScript playerSc;

	public void Start()
	{
		// Needs an object named player that carries a playerScript.
		GameObject pl = GameObject.Find("player");
		playerSc = pl.GetComponent(typeof(playerScript)) as playerScript;
		camPos();	
		camView = 0;
		
		RenderSettings.fog = true;
		RenderSettings.fogDensity = 0.04f;
		// With ExponentialSquared mode, only fogDensity applies; the start and end distances are
		// used by linear fog.
		RenderSettings.fogMode = FogMode.ExponentialSquared;
		RenderSettings.fogStartDistance = 3;
		RenderSettings.fogEndDistance = 8;
		RenderSettings.fogColor = new Color(0.9f, 1, 0.8f, 1);
	}

	public void Update () 
	{
		if(playerSc.gameState == "cutScene")
			return;
		
		camPos();

		if(isShaking)
		{
			// Step advances 0.9 radians per frame, so the shake rate depends on frame rate. The
			// amplitude starts at 0.04 and shrinks 3% per frame, giving about 0.0388 after one
			// frame.
			Step = Step + 0.9f;
			// Height is anchored to the y saved in doShake rather than to the fresh camPos result,
			// so x and z keep following the target while y oscillates around the height where the
			// shake began.
			float pos = camOrig.y + (Mathf.Sin(Step) + Offset) * fade;
			Vector3 p = transform.position;
			p.y = pos;
			transform.position = p;		
			fade = fade * 0.97f;
		}
	}

	public void doShake()
	{
		isShaking = true;
		camOrig = transform.position;
		Offset = 0.02f;
		Invoke("endShake", 1.5f);
	}
	/// <summary>
	/// Resets fade for the next shake. The snap back to camOrig matters mostly in view 2, because
	/// views 0 and 3 are repositioned on the next camPos call.
	/// </summary>
	public void endShake()
	{
		isShaking = false;
		fade = 0.04f;
		transform.position = camOrig;
	}
	/// <summary>
	/// View 0 sits above and slightly behind the target. View 1 places the camera and transformer
	/// for one frame, then switches to view 2, which drifts relative to its current pose while
	/// looking at transformer. View 3 sits ahead of the target and looks back at a point just above
	/// it. Any other value leaves the camera unchanged.
	/// </summary>
	public void camPos()
	{
		switch(camView)
		{
			case 0:
			transform.position = target.transform.position;
			transform.rotation = target.transform.rotation;
			transform.Translate(new Vector3(0,0.35f, -0.08f));
			break;
			
			case 1:
			transform.position = target.transform.position;
			transform.rotation = target.transform.rotation;
			transform.Translate(new Vector3(-0.1f,0.1f, 0.3f));
			transformer.transform.position = target.transform.position;
			transformer.transform.rotation = target.transform.rotation;
			transformer.transform.Translate(0,0.2f, -0.1f);
			transform.LookAt(transformer.transform);
			camView = 2;
			break;
			
			case 2:
			transform.Translate(new Vector3(-0.1f*Time.deltaTime,0.1f *Time.deltaTime, -0.1f *Time.deltaTime));
			transform.LookAt(transformer.transform);
			break;
			
			case 3:
			transform.position = target.transform.position;
			transform.rotation = target.transform.rotation;
			transform.Translate(new Vector3(0,0.2f, 0.5f));
			transformer.transform.position = target.transform.position;
			transformer.transform.rotation = target.transform.rotation;
			transformer.transform.Translate(0,0.1f, 0);
			transform.LookAt(transformer.transform);
			
			break;
		}
	}
 }
