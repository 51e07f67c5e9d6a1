/*
 * Drives an obstacle backward each frame and uses short backward raycasts from just above its base
 * to react to nearby objects. While moving, it sends doHit to barriers and switchLane to runners
 * within 2 units. When the player is in smashMode or shows a hat, a bull within 0.7 units triggers
 * doHit, which flings and spins the parent and removes the object after 1.5 seconds. Otherwise, a
 * bull within 1.5 units sets ambuStop, and from then on the parent only moves slowly along its own
 * z axis.
 */
using UnityEngine;

public class ambuScript : MonoBehaviour
{
	public LayerMask proxyMask;
	public LayerMask barrierMask;
	public LayerMask runnerMask;
	public LayerMask bullMask;
	public AudioClip smash; 
	
	private GameObject player;
	private bool isHit;
	private playerScript playerSc;
	private guiScript guiScript;
	private bool ambuStop;
	private GameObject gameGui;
	private GameObject gameCam;

	public void Start()
	{
		// Start needs a Player-tagged object with a playerScript, a MainCamera-tagged object, and
		// an object named Gui with a guiScript.
		player = GameObject.FindWithTag("Player");
		gameCam = GameObject.FindWithTag("MainCamera");
		playerSc = player.GetComponent(typeof(playerScript)) as playerScript;
		gameGui = GameObject.Find("Gui");
		this.guiScript = gameGui.GetComponent<guiScript>();
	}

	public void Update () 
	{
		if(ambuStop)
		{
			transform.parent.Translate(0, 0,  1 * Time.deltaTime);
			return;
		}
		RaycastHit hit;
		
		if(isHit)		
		{
			// Once hit, the parent rises at half the doubled speed and moves forward at the full
			// doubled speed. For example, bullSpeed 3 gives 3 units/s up and 6 units/s along z.
			float bullSpeed = playerSc.bullSpeed * 2;
			transform.parent.Translate(0, bullSpeed * 0.5f * Time.deltaTime, bullSpeed * Time.deltaTime);
			transform.RotateAround (transform.position, transform.up, Time.deltaTime * 240);
			transform.RotateAround (transform.position, transform.right, Time.deltaTime * 160);		
		}else
		{
			transform.Translate(0,0,-4* Time.deltaTime);
			// The ray starts 0.5 above the object and is 1 unit long. The object is destroyed as
			// soon as no proxy collider lies within 0.5 below its position.
			if(!Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), -transform.up,1, proxyMask.value))
				Destroy(gameObject);
			
			if(Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), -transform.forward, out hit, 2, barrierMask.value)) 
				hit.collider.gameObject.SendMessage("doHit"  , transform.gameObject);
			
			if(Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), -transform.forward, out hit, 2, runnerMask.value)) 
				hit.collider.gameObject.SendMessage("switchLane");	
			
			if(playerSc.gameState == "smashMode" || playerSc.showHat)
			{			
				if(Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), -transform.forward, out hit, 0.7f, bullMask.value))
				{	
					doHit();	
					Invoke("removeAmb", 1.5f);
				}
			}else
			{
				if(Physics.Raycast(transform.position + new Vector3(0, 0.1f, 0), -transform.forward, out hit, 1.5f, bullMask.value))
					ambuStop = true;
			}
		}
	}
	/// <summary>
	/// Setting isHit switches Update to the flung branch. The two addPerc calls credit the hit
	/// twice.
	/// </summary>
	public void doHit()
	{	
		gameCam.SendMessage("doShake");
		isHit = true;
		audio.PlayOneShot(smash);
		playerSc.doToss();
		playerSc.loseHat();
		playerSc.ambuHit();	
		this.guiScript.addPerc();
		this.guiScript.addPerc();		
	}
	public void removeAmb(){Destroy(gameObject);}
}
