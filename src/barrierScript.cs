/*
 * On its first doHit, plays a sound and the parent's animation, then follows the given object's
 * position for half a second with its collider disabled.
 */
using UnityEngine;

public class barrierScript : MonoBehaviour
{
	public AudioClip bash;
	private GameObject bull;
	private bool isHit;
	private int speed;
	
	private GameObject anim;

	public void Start()
	{
		speed = Random.Range(5, 10);
		anim = gameObject.transform.parent.gameObject;
		anim.animation["barrier_hit"].speed = 1;
	}

	public void Update () 
	{
		if(isHit)
			transform.position = bull.transform.position;
	}
	
	public void doHit(GameObject b)	
	{
		// Calls that arrive during a hit are ignored. The collider stays off after endHit, so
		// raycasts no longer find this barrier.
		if(isHit)
		return;
		bull = b;
		isHit = true;
		audio.PlayOneShot(bash);
		anim.animation.Play();
		collider.enabled = false;
		Invoke("endHit", 0.5f);
	}
	
	public void endHit(){isHit = false;}
}
