/*
 * Drives one runner on a three-lane track. Each instance spawns a visible model (man) and a
 * shadow. Every frame it moves its own invisible transform forward along track pieces found by
 * raycasts, and the model eases after it. An id of -1 marks the star runner, which gets a follow
 * camera, a bobbing pointer and cut-scene calls on the player script; any other id makes an
 * ordinary man or woman who may carry a pickup. Raycasts against runner and barrier layers cause
 * slowdowns, lane changes and jumps, and hitMan starts the hit animation, sound, scoring and
 * removal timers. Start must run before Update, since it creates man, shad and, for the star,
 * starPtr.
 */
using System;
using UnityEngine;

[Serializable]
public class manScript : MonoBehaviour
{
	public GameObject[] manPrefab;

	public GameObject[] starPrefab;

	public LayerMask proxyMask;

	public LayerMask runnerMask;

	public LayerMask barrierMask;

	public AudioClip[] sounds;

	public GameObject[] pups;

	public GameObject manShadow;

	public GameObject pointer;

	[HideInInspector]
	public int id;

	[HideInInspector]
	public int star;

	[HideInInspector]
	public GameObject starCam;

	[HideInInspector]
	public bool behind;

	[HideInInspector]
	public GameObject man;

	private GameObject gameGui;

	private guiScript guiSc;

	private GameObject bull;

	private GameObject setupGo;

	private setupScript setupSc;

	private float speed;

	private int lane;

	private int section;

	private bool switching;

	private bool isHit;

	private GameObject playerGo;

	private playerScript playerSc;

	private bool jumping;

	private GameObject pup;

	private int pupId;

	private string sex;

	private int sexId;

	private GameObject shad;

	private GameObject starPtr;

	/// <summary>
	/// -1 means no pickup; Update and hitMan test this before touching pup.
	/// </summary>
	public manScript()
	{
		pupId = -1;
	}

	public virtual void Start()
	{
		bull = GameObject.Find("bull");
		setupGo = GameObject.FindWithTag("setup");
		setupSc = (setupScript)setupGo.GetComponent(typeof(setupScript));
		star = setupSc.starId;
		playerGo = GameObject.Find("player");
		playerSc = (playerScript)playerGo.GetComponent(typeof(playerScript));
		gameGui = GameObject.Find("Gui");
		guiSc = (guiScript)gameGui.GetComponent(typeof(guiScript));
		// Speed also sets footstep pitch, so 3.0 gives pitch 0.9.
		speed = UnityEngine.Random.Range(2.5f, 3.5f);
		audio.pitch = speed * 0.3f;
		if (id == -1)
		{
			// Both early returns disable the component before anything is spawned, so Update never
			// runs for this object.
			if (star > playerSc.maxStars)
			{
				enabled = false;
				return;
			}
			if (playerSc.gameState == "gameOver")
			{
				enabled = false;
				return;
			}
			starCam = GameObject.Find("starCam");
			man = (GameObject)UnityEngine.Object.Instantiate(starPrefab[star], new Vector3(0f, 0f, 0f), Quaternion.identity);
			man.transform.localScale = new Vector3(1f, 1f, 1f);
			sex = "man";
			sexId = 0;
			starCam.transform.position = new Vector3(0f, 0f, 0f);
			starCam.transform.rotation = Quaternion.identity;
			Quaternion rotation = starCam.transform.rotation;
			rotation.y = 180;
			starCam.transform.rotation = rotation;
			// SetParent with false keeps the local values just set, so the Translate below offsets
			// the camera 0.32 up and 0.9 back in the star model's own space.
			starCam.transform.SetParent(man.transform, false);
			starCam.transform.Translate(0f, 0.32f, -0.9f);
			speed = 3.4f;
			setupSc.isStar = true;
			starPtr = (GameObject)UnityEngine.Object.Instantiate(pointer, new Vector3(0f, 0f, 0f), Quaternion.identity);
			starPtr.transform.position = new Vector3(0f, 0f, 0f);
			starPtr.transform.SetParent(man.transform, true);
			starPtr.transform.Translate(0f, 0.5f, 0f);
			// This second copy is named after the prefab so showMissed and removeMan can find it
			// with GameObject.Find.
			playerSc.starMan = (GameObject)UnityEngine.Object.Instantiate(starPrefab[star], new Vector3(0f, 0f, 0f), Quaternion.identity);
			playerSc.starMan.name = starPrefab[star].name;
			StartCoroutine(playerSc.showCut(0));
			Invoke("sspaw", 2f);
			guiSc.showSearchBack(false);
		}
		else
		{
			// Integer Range(0, 2) yields 0 or 1; 1 picks the woman prefab and the "woman_"
			// animation prefix.
			sexId = UnityEngine.Random.Range(0, 2);
			sex = "man";
			if (sexId == 1)
			{
				sex = "woman";
			}
			man = (GameObject)UnityEngine.Object.Instantiate(manPrefab[sexId], new Vector3(0f, 0f, 0f), Quaternion.identity);
			// Ordinary runners grow taller with speed: speed 3.0 gives a y scale of 0.95.
			man.transform.localScale = new Vector3(1f, 0.65f + speed * 0.1f, 1f);
		}
		man.transform.position = gameObject.transform.position;
		shad = (GameObject)UnityEngine.Object.Instantiate(manShadow, new Vector3(0f, 0f, 0f), Quaternion.identity);
		// Only ordinary male runners carry a pickup, half the time, since Range(1, 3) yields 1 or
		// 2. It is pickup 1 until the player's dist passes 200, then any entry of pups.
		if (sexId == 0 && id > -1 && UnityEngine.Random.Range(1, 3) == 2)
		{
			pupId = 1;
			if (playerSc.dist > 200)
			{
				pupId = UnityEngine.Random.Range(0, pups.Length);
			}
			pup = (GameObject)UnityEngine.Object.Instantiate(pups[pupId], new Vector3(0f, 0f, 0f), Quaternion.identity);
			pup.transform.parent = man.transform;
		}
		manHookScript hook = (manHookScript)man.GetComponent(typeof(manHookScript));
		hook.manP = gameObject;
		// Lane is 1 to 3; getLane turns it into a sideways offset.
		lane = UnityEngine.Random.Range(1, 4);
		getLane(lane);
		Invoke("looking", UnityEngine.Random.Range(1, 10));
		animSpeeds();
		Invoke("steps", UnityEngine.Random.Range(0f, 0.5f));
		man.animation.CrossFade(sex + "_run");
	}

	public virtual void animSpeeds()
	{
		man.animation[sex + "_hit1"].speed = 1.5f;
		man.animation[sex + "_lookLeft"].speed = 2f;
		man.animation[sex + "_lookRight"].speed = 2f;
		man.animation[sex + "_jump"].speed = 2f;
	}

	public virtual void steps()
	{
		audio.Play();
	}

	public virtual void endSwitch()
	{
		switching = false;
	}

	/// <summary>
	/// Range(1, 4) gives one third each for look left, look right and run. The method always
	/// reschedules itself, so the loop only stops when hitMan cancels it.
	/// </summary>
	public virtual void looking()
	{
		switch (UnityEngine.Random.Range(1, 4))
		{
		case 1:
			man.animation.CrossFade(sex + "_lookLeft");
			Invoke("looking", UnityEngine.Random.Range(1, 3));
			break;
		case 2:
			man.animation.CrossFade(sex + "_lookRight");
			Invoke("looking", UnityEngine.Random.Range(1, 3));
			break;
		default:
			man.animation.CrossFade(sex + "_run");
			Invoke("looking", UnityEngine.Random.Range(3, 6));
			break;
		}
	}

	/// <summary>
	/// switching blocks further switches for one second. An outer lane moves to lane 2 only if no
	/// runner is within 0.4 on the side checked. The middle lane tries a random side first, then
	/// the other. If both are blocked, lane stays as it was.
	/// </summary>
	public virtual void switchLane()
	{
		switching = true;
		Invoke("endSwitch", 1f);
		if (lane == 1)
		{
			if (!Physics.Raycast(transform.position, transform.right, 0.4f, runnerMask))
			{
				lane = 2;
			}
		}
		else if (lane == 3)
		{
			if (!Physics.Raycast(transform.position, -transform.right, 0.4f, runnerMask))
			{
				lane = 2;
			}
		}
		else
		{
			if (UnityEngine.Random.Range(1, 3) == 2)
			{
				if (!Physics.Raycast(transform.position, -transform.right, 0.4f, runnerMask))
				{
					lane = 3;
				}
				else if (!Physics.Raycast(transform.position, transform.right, 0.4f, runnerMask))
				{
					lane = 1;
				}
			}
			else if (!Physics.Raycast(transform.position, transform.right, 0.4f, runnerMask))
			{
				lane = 1;
			}
			else if (!Physics.Raycast(transform.position, -transform.right, 0.4f, runnerMask))
			{
				lane = 3;
			}
		}
	}

	public virtual void Update()
	{
		RaycastHit hitInfo = default(RaycastHit);
		int starTrack = 0;
		if (id == -1)
		{
			if (isHit)
			{
				return;
			}
			Vector3 position = starPtr.transform.position;
			// The pointer bobs between heights 0.5 and 0.7.
			position.y = 0.6f + Mathf.Sin(Time.time * 10f) * 0.1f;
			starPtr.transform.position = position;
			float camDistance = Vector3.Distance(playerSc.gameCamera.transform.position, transform.position);
			if (camDistance > 15f)
			{
				camDistance = 15f;
			}
			if (camDistance < 2.5f)
			{
				camDistance = 2.5f;
			}
			// Distance is clamped to 2.5–15, so the target field of view runs from 3.75 to 22.5.
			// The view creeps 0.1 per frame toward it. Once behind, it only widens.
			float targetView = camDistance * 1.5f;
			if (!behind)
			{
				if (starCam.camera.fieldOfView < targetView)
				{
					starCam.camera.fieldOfView = starCam.camera.fieldOfView + 0.1f;
				}
				if (starCam.camera.fieldOfView > targetView)
				{
					starCam.camera.fieldOfView = starCam.camera.fieldOfView - 0.1f;
				}
			}
			else
			{
				starCam.camera.fieldOfView = starCam.camera.fieldOfView + 0.1f;
			}
			if (starCam.camera.fieldOfView < 6f)
			{
				starCam.camera.fieldOfView = 6f;
			}
			if (!behind)
			{
				// Track pieces under the star have numeric names of under four characters. If the
				// star stands on piece "12" and trackCounter is 13, the star has been passed.
				if (Physics.Raycast(transform.position + new Vector3(0f, 0.25f, 0f), -transform.up, out hitInfo, 0.5f, proxyMask))
				{
					string name = hitInfo.collider.name;
					if (name.Length < 4)
					{
						starTrack = int.Parse(name);
						if (playerSc.trackCounter > starTrack)
						{
							behind = true;
						}
					}
				}
				// This runs only in the frame behind flips, because the enclosing check skips
				// later frames until resetMan clears behind.
				if (behind)
				{
					guiSc.characterBack(2);
					playerSc.passedSound();
					isHit = false;
					speed = 0.5f;
					Invoke("showMissed", 3f);
				}
			}
		}
		// Multipliers below stack. For speed 3.0, a runner close ahead (×0.25) plus a jump (×0.75)
		// gives 0.5625.
		float frameSpeed = speed;
		// starTrack is only set for the star, so this halving never applies to ordinary runners.
		if (starTrack > playerSc.trackCounter + 1)
		{
			frameSpeed *= 0.5f;
			print("slow down");
		}
		if (isHit)
		{
			if (!man.animation.IsPlaying(sex + "_hit1"))
			{
				// isHit ends as soon as the hit animation stops playing.
				isHit = false;
			}
			if (id != -1)
			{
				// Hit ordinary runners are re-placed 1.4 ahead of the bull each frame, then
				// dropped by one frame's share of 6 units per second.
				transform.position = bull.transform.position;
				transform.Translate(Vector3.forward * 1.4f);
				transform.Translate(-Vector3.up * (Time.deltaTime * 6f));
			}
		}
		// Taking the rotation of the track piece just ahead makes the runner follow turns.
		if (Physics.Raycast(transform.position, transform.forward, out hitInfo, 0.5f, proxyMask))
		{
			transform.rotation = hitInfo.transform.rotation;
		}
		// With no track below, an ordinary runner is removed, while the star only stops.
		if (!Physics.Raycast(transform.position + new Vector3(0f, 0.25f, 0f), -transform.up, out hitInfo, 0.5f, proxyMask))
		{
			if (id != -1)
			{
				removeMan();
			}
			else
			{
				speed = 0f;
				print("reset star");
			}
		}
		else
		{
			Vector3 position = man.transform.position;
			position.y = hitInfo.point.y;
			shad.transform.position = position;
			// The shadow sits on the ground point under the model, raised 0.02.
			shad.transform.Translate(0f, 0.02f, 0f);
		}
		if (id > -1 && Physics.Raycast(man.transform.position, transform.forward, 1f, runnerMask))
		{
			frameSpeed *= 0.25f;
		}
		// Anyone with a runner within 0.5 ahead tries a lane change, but not while switching or
		// jumping.
		if (Physics.Raycast(man.transform.position, transform.forward, 0.5f, runnerMask) && !switching && !jumping)
		{
			switchLane();
		}
		// A barrier within 0.5 starts a jump; runAnim ends it after 0.3 seconds.
		if (!jumping && Physics.Raycast(man.transform.position, transform.forward, 0.5f, barrierMask))
		{
			man.animation.CrossFade(sex + "_jump");
			Invoke("runAnim", 0.3f);
			jumping = true;
		}
		// Calling getLane every frame keeps the runner snapped to its lane offset as the track
		// turns.
		getLane(lane);
		if (jumping && id > -1)
		{
			frameSpeed *= 0.75f;
		}
		// Slow motion scales movement and the current clip by half of slowMoSpeed. Afterwards, a
		// clip still at exactly that speed signals that animSpeeds must restore normal speeds.
		if (playerSc.slowMo)
		{
			frameSpeed *= playerSc.slowMoSpeed / 2f;
			man.animation[man.animation.clip.name].speed = playerSc.slowMoSpeed / 2f;
		}
		else if (man.animation[man.animation.clip.name].speed == playerSc.slowMoSpeed / 2f)
		{
			animSpeeds();
		}
		if (!isHit)
		{
			transform.Translate(Vector3.forward * (Time.deltaTime * frameSpeed));
		}
		// The model lags its transform, easing rotation at 5×dt and position at 3×dt.
		man.transform.rotation = Quaternion.Slerp(man.transform.rotation, transform.rotation, Time.deltaTime * 5f);
		man.transform.position = Vector3.Lerp(man.transform.position, transform.position, Time.deltaTime * 3f);
		if (!isHit)
		{
			// Run animation plays at 0.8 × frameSpeed, never below 1.
			float runSpeed = frameSpeed * 0.8f;
			if (runSpeed < 1f)
			{
				runSpeed = 1f;
			}
			man.animation[sex + "_run"].speed = runSpeed;
		}
		if (pupId != -1)
		{
			if (pupId == 0)
			{
				pupPos(11, new Vector3(0.01135397f, 0.03178464f, -0.0130551f), new Vector3(0f, 0f, -60f));
			}
			else if (pupId == 1)
			{
				pupPos(14, new Vector3(0.001f, 0.043f, 0.012f), new Vector3(356.6998f, 108.2921f, 267.4771f));
			}
		}
	}

	/// <summary>
	/// Bones are every Transform under the model, in GetComponentsInChildren order. Only index bid
	/// is used, with the given rotation then offset applied. If the model has fewer transforms, the
	/// pickup is left where it was.
	/// </summary>
	public virtual void pupPos(int bid, Vector3 pos, Vector3 rot)
	{
		Component[] bones = man.GetComponentsInChildren(typeof(Transform));
		for (int i = 0; i < bones.Length; i++)
		{
			if (i == bid)
			{
				pup.transform.position = bones[bid].transform.position;
				pup.transform.rotation = bones[bid].transform.rotation;
				pup.transform.Rotate(rot);
				pup.transform.Translate(pos);
			}
		}
	}

	public virtual Transform getRootBone()
	{
		Component[] bones = man.GetComponentsInChildren(typeof(Transform));
		// GetComponentsInChildren includes the model itself, so index 0 is the model's own
		// transform.
		return bones[0].transform;
	}

	public virtual void getLane(int opt)
	{
		RaycastHit hitInfo = default(RaycastHit);
		// The ray looks up to 2 units to the right for track geometry and snaps to the hit point.
		// It then steps left 0.3, 0.7 or 1.1 for lanes 1–3, which puts lanes 0.4 apart. With no
		// hit, the position is left alone.
		if (Physics.Raycast(transform.position, transform.right, out hitInfo, 2f, proxyMask))
		{
			transform.position = hitInfo.point;
			switch (opt)
			{
			case 1:
				transform.Translate(-0.3f, 0f, 0f);
				break;
			case 2:
				transform.Translate(-0.7f, 0f, 0f);
				break;
			case 3:
				transform.Translate(-1.1f, 0f, 0f);
				break;
			}
		}
	}

	public virtual void hitMan()
	{
		man.animation.Play(sex + "_hit1");
		man.animation[sex + "_hit1"].speed = 1.5f;
		CancelInvoke("looking");
		if (id == -1)
		{
			UnityEngine.Object.Destroy(starPtr);
		}
		// Animation and cancelling of looking happen on every call; this guard limits sound,
		// scoring and timers to the first hit.
		if (isHit)
		{
			return;
		}
		isHit = true;
		int scream = UnityEngine.Random.Range(0, 6);
		// scream is 0–5, and a woman's 3–5 shifts to 6–8. A woman rolling 4 plays sounds[7], so
		// sounds needs at least nine clips.
		if (sex == "woman" && scream > 2)
		{
			scream += 3;
		}
		audio.PlayOneShot(sounds[scream]);
		if (id == -1)
		{
			Invoke("starHit", 0.5f);
			playerSc.autoPlay = true;
		}
		else
		{
			Invoke("removeMan", 1.5f);
			guiSc.addPerc();
			playerSc.hitCount = playerSc.hitCount + 1;
			// Pickup 0 triggers rocket and pickup 1 triggers doHat; a runner without a pickup has
			// pupId -1 and triggers neither.
			switch (pupId)
			{
			case 0:
				playerSc.rocket();
				break;
			case 1:
				playerSc.doHat();
				break;
			}
		}
	}

	public virtual void resetMan(Vector3 pos)
	{
		transform.position = pos;
		// Clearing behind lets Update's pass check run again.
		behind = false;
	}

	public virtual void starHit()
	{
		// A fresh star copy for cut scene 1 is made before removeStar tears everything down.
		playerSc.starMan = (GameObject)UnityEngine.Object.Instantiate(starPrefab[star], new Vector3(0f, 0f, 0f), Quaternion.identity);
		StartCoroutine(playerSc.showCut(1));
		removeStar();
	}

	public virtual void removeStar()
	{
		// The camera is unparented first so destroying the model does not destroy it with its
		// children.
		starCam.transform.parent = null;
		setupSc.starOff();
		UnityEngine.Object.Destroy(shad);
		UnityEngine.Object.Destroy(man);
		UnityEngine.Object.Destroy(gameObject);
		setupSc.isStar = false;
		// Advancing starId makes the next star use the next prefab; killStar does not advance it
		// and calls newStar instead.
		setupSc.starId++;
		print("star removed");
	}

	public virtual void killStar()
	{
		print("star killed");
		starCam.transform.parent = null;
		UnityEngine.Object.Destroy(shad);
		UnityEngine.Object.Destroy(man);
		UnityEngine.Object.Destroy(gameObject);
		setupSc.newStar();
	}

	public virtual void showMissed()
	{
		// An existing copy found by prefab name is reused; otherwise a new one is made for cut
		// scene 3.
		GameObject shownStar = GameObject.Find(starPrefab[star].name);
		if (shownStar == null)
		{
			playerSc.starMan = (GameObject)UnityEngine.Object.Instantiate(starPrefab[star], new Vector3(0f, 0f, 0f), Quaternion.identity);
			playerSc.starMan.name = starPrefab[star].name;
		}
		StartCoroutine(playerSc.showCut(3));
	}

	public virtual void removeMan()
	{
		// The star is never destroyed here. When no cut scene is showing, it makes sure a named
		// copy exists and shows the search-back GUI.
		if (id == -1)
		{
			if (playerSc.cutSceneId == -1)
			{
				GameObject shownStar = GameObject.Find(starPrefab[star].name);
				if (shownStar == null)
				{
					playerSc.starMan = (GameObject)UnityEngine.Object.Instantiate(starPrefab[star], new Vector3(0f, 0f, 0f), Quaternion.identity);
					playerSc.starMan.name = starPrefab[star].name;
				}
				guiSc.showSearchBack(true);
			}
		}
		else
		{
			UnityEngine.Object.Destroy(shad);
			UnityEngine.Object.Destroy(man);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void runAnim()
	{
		man.animation.CrossFade(sex + "_run");
		// Clearing jumping re-enables barrier checks, lane switching and full speed.
		jumping = false;
	}

	public virtual void Main()
	{
	}
}
