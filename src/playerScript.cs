/*
 * Drives the player's bull in a three-lane runner. Each frame, Update casts rays against the
 * track, proxy, barrier and runner layers to steer, move forward, and detect crashes, tosses and
 * barrier smashes. An unseen leader transform moves along the track, and the visible bull is eased
 * toward it. The gameState string decides which branches run; cut scenes, the crash coroutine and
 * timed Invoke chains switch it between values such as "playGame", "cutScene", "smashMode",
 * "gameOver" and "won". Hat, turbo and toss effects are timed Invoke chains, and achievement
 * unlocks are sent by message to the "SOC" object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class playerScript : MonoBehaviour {


public GameObject setup;
public GameObject bull;
public GameObject bullModel;
public Texture2D[] bullTextures;
public GameObject doors;
public GameObject crack;
public GameObject gameCamera;
public Camera cutSceneCamera;
public GameObject[] playerLight;
public GameObject musicPlayer;
public GameObject gameGui;
public bool autoPlay;
/// <summary>
/// Compared as literal strings across methods, so a value spelled differently matches no branch.
/// </summary>
public string gameState = "playGame";

public LayerMask proxyMask;
public LayerMask runnerMask;
public LayerMask barrierMask;
public LayerMask trackMask;

public float speed = 3;
public AudioClip[] growls;
public AudioClip[] sounds;
public GameObject soundFX;
public AudioClip[] toss;
public AudioClip crashSound;
public GameObject arrow;
public Texture[] dirs;
public GameObject bullRay;
public GameObject hat;
public GameObject fader;
public ParticleSystem[] fireWorks;
public GameObject ambient;
public GUIText help;
[HideInInspector]
public int maxStars = 3;

[HideInInspector]
public int trackCounter;
[HideInInspector]
public bool longPress;
[HideInInspector]
public int hitCount;
[HideInInspector]
public float dist;
[HideInInspector]
public float bullSpeed;
[HideInInspector]
public bool showHat;
[HideInInspector]
public int trackPos;
[HideInInspector]
public cameraScript cameraSc;
[HideInInspector]
public bool slowMo;
[HideInInspector]
public float slowMoSpeed;
[HideInInspector]
public GameObject starMan;
[HideInInspector]
public int cutSceneId;

private setupScript setupSc;
private introScript introScript;
private bool tossing;
private guiScript guiScript;
private bool charging;
/// <summary>
/// Kept in 1..3 by changeLane; getLane turns it into a sideways offset from the proxy wall on the
/// right.
/// </summary>
private int lane = 2;
private float swipeDir;
private AudioClip lastTrotClip;
/// <summary>
/// Index into the bull's child Transform list that setPos uses to place the hat.
/// </summary>
private int boneId = 22;
private bool turbo;
private GameObject txapela;
private bool flipHat;
/// <summary>
/// Name of the last track piece's parent, so trackPos counts each piece once however many frames
/// the ray hits it.
/// </summary>
private string lastPos;
private bool trackUpdated;
private GameObject cracked;
private GameObject currentMan;
/// <summary>
/// Blocks another toss until resetMan clears it 0.35 s later.
/// </summary>
private bool waitMan;
private GameObject soc;
private int barrierCount;
private int ambuCounter;
private int bullType;
private string lang;

void Start () {
	soc = GameObject.Find ("SOC");

	setupSc = (setup.GetComponent ("setupScript")) as setupScript;

	lang = Application.systemLanguage.ToString();
	if (lang == "Spanish") maxStars = 3;
	else maxStars = 7;

	// Keeps the previous run's distance under "last" before this run starts.
	PlayerPrefs.SetFloat ("last", PlayerPrefs.GetFloat ("distance"));

	bullType = PlayerPrefs.GetInt ("currentBull", 0);
	// Star mode always uses the first bull texture and ignores the saved bull choice.
	if (setupSc.starMode) bullType = 0;
	bullModel.renderer.material.mainTexture = bullTextures [bullType];

	transform.position = new Vector3 (0, 0.05f, -2.7f);
	arrow.guiTexture.texture = dirs [1];
	arrow.guiTexture.enabled = false;
	bull.animation ["bull_charge"].speed = 3;
	bull.animation ["bull_stop"].speed = 1;
	Time.timeScale = 1;

	// startGame runs after 2 s: it tosses, then startGame2 follows 0.5 s later and opens the
	// doors.
	Invoke ("startGame", 2);

	cameraSc = (gameCamera.GetComponent ("cameraScript")) as cameraScript;

	guiScript = gameGui.GetComponent<guiScript> ();
	var intro = GameObject.Find ("intro");
	introScript = intro.GetComponent<introScript> ();

	// The visual bull starts on the leader; from then on Update only eases it toward the leader.
	bull.transform.position = transform.position;

	fireWorks[0].Stop();
	fireWorks[1].Stop();
}

public IEnumerator showCut (int opt) {
	// A crash has already taken over, so no cut scene starts on top of the game over.
	if (gameState == "gameOver") yield break;

	guiScript.showUI(false);

	gameState = "cutScene";
	cutSceneCamera.enabled = true;
	autoPlay = true;

	cutSceneId = opt;

	// Seconds until endCut; only case 4 changes it, to 10.
	float ln = 3;

	switch (opt) {
	case 0: //setup opener
			slowMo = true;
			slowMoSpeed = 0;
			string anim = null;
			// starId picks the intro animation, and several ids share a clip.
			if (setupSc.starId == 0) anim = "rajoyRun";
			if (setupSc.starId == 1) anim = "pedroIntro";
			if (setupSc.starId == 2) anim = "lotus";
			if (setupSc.starId == 3) anim = "albertIntro";
			if (setupSc.starId == 4) anim = "rajoyRun";
			if (setupSc.starId == 5) anim = "pedroIntro";
			if (setupSc.starId == 6) anim = "albertIntro";
			if (setupSc.starId == 7) anim = "rajoyRun";
			starMan.animation.Play(anim);
			starMan.animation[anim].speed = 2;
			StartCoroutine (introScript.setupScene (starMan));
	break;
	case 1: //tossing
			slowMo = true;
			// Update multiplies speed by slowMoSpeed/2, so the leader keeps creeping forward while
			// the toss plays.
			slowMoSpeed = 0.25f;
			cutSceneCamera.transform.position = bull.transform.position;
			starMan.transform.position = bull.transform.position;
			Vector3 pos = starMan.transform.position;
			pos.y = 0.8f;
			starMan.transform.position = pos;
			starMan.animation.Play("tossed");
			starMan.animation ["tossed"].speed = 1;
			starMan.transform.rotation = gameCamera.transform.rotation;
			starMan.audio.Play();
			cutSceneCamera.transform.rotation = gameCamera.transform.rotation;
			Vector3 pos2 = cutSceneCamera.transform.position;
			pos2.y = 1.75f;
			cutSceneCamera.transform.position = pos2;
			Vector3 angles = cutSceneCamera.transform.eulerAngles;
			angles.x = 90;
			cutSceneCamera.transform.eulerAngles = angles;
			guiScript.showSmashAnim();
	break;
	case 3:
			slowMo = true;
			slowMoSpeed = 0;
			starMan.animation.Play("escape");
			starMan.animation ["escape"].speed = 1;
			StartCoroutine (introScript.setupScene (starMan));
			// Case 3 waits 2 s before showing the message; endCut returns early for id 3, so this
			// scene is not closed there.
			yield return new WaitForSeconds(2);
			if (lang == "Spanish") guiScript.showMessage("¡Escapado!");
			else guiScript.showMessage("Got away!");
	break;
	case 4:
			slowMo = true;
			slowMoSpeed = 0;
			GameObject newb = Instantiate (bull, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			StartCoroutine (introScript.showWin (newb)); 
			musicPlayer.audio.enabled = false;
			ln = 10;
	break;
	}

	musicPlayer.audio.volume = 0;

	Invoke ("endCut", ln);
}

public void endCut () {
	// Scene 3 stays open because it returns before restoring the UI and state.
	if (cutSceneId == 3) return;
	guiScript.showUI(true);
	gameState = "playGame";
	slowMo = false;
	autoPlay = false;
	cutSceneCamera.enabled = false;

	if (cutSceneId == 1) {
		Destroy (starMan);

		guiScript.perc = 101;
		guiScript.addPerc();
		setupSc.addNewStar();

		if (setupSc.starMode) guiScript.showSearchBack(true);

		// Catching a star past maxStars chains straight into the win scene and marks the game
		// "won".
		if (setupSc.starId > maxStars) { 
			StartCoroutine (showCut(4));
			slowMo = true;
			slowMoSpeed = 0;

			gameState = "won";
		}
	}

	if (gameState == "smashMode") {
		musicPlayer.audio.volume = 0;
		GameObject song = GameObject.Find("vacaSong");
		song.audio.Play();
	}
	else musicPlayer.audio.volume = 1;

	introScript.endScene();

	// -1 means no cut scene is active.
	cutSceneId = -1;
}

public void startGame () {
	audio.PlayOneShot (toss[0]);
	doToss();

	Invoke ("startGame2", 0.5f);
}

public void startGame2 () {
	gameState = "playGame";	
	bull.audio.clip = sounds[1];
	bull.audio.Play();

	if (setupSc.starMode) {
		// Scales the font against a 1024 px wide screen, e.g. 2048 px wide gives 64.
		help.fontSize = (int)(32 * (Screen.width / 1024f));
		help.text = "Hunt your rivals, knock them out" + System.Environment.NewLine + "of your way. Be the first bull to rule the world!";
		if (lang == "Spanish") help.text = "¡Coge a tus rivales, sácalos de tu camino" + System.Environment.NewLine + "y se el primer toro en gobernar!";
		help.enabled = true;
		Invoke ("endHelp", 6);
	}

	// Hides the door renderers once the run begins; endGame turns them back on.
	var rends = doors.GetComponentsInChildren(typeof(Renderer));
	foreach(Renderer rend in rends){
		rend.enabled = false;
	}
}

public void endHelp () {
	help.enabled = false;
}

public void endGame () {
	var rends = doors.GetComponentsInChildren(typeof(Renderer));
	foreach(Renderer rend in rends){
		rend.enabled = true;
	}

	// Starting at the clip's end with speed -3 plays the door animation backwards at triple speed.
	doors.animation["Default LW Animation"].time = doors.animation["Default LW Animation"].length;
	doors.animation["Default LW Animation"].speed = -3;
	doors.animation.Play("Default LW Animation");

	if (setupSc.starMode) cutSceneId = -1;

	// The slam sound is timed just before the fade begins.
	Invoke ("slamSound", 0.24f);
	Invoke ("fadeOut", 0.25f);

}

public void fadeOut () {
	fader.SendMessage("fade");
}

public void slamSound () {
	audio.PlayOneShot(sounds[0]);

	ambient.audio.enabled = false;
	// Undoes the 0.3 time scale set in hitWall.
	Time.timeScale = 1;
}

public void passedSound () {
	audio.PlayOneShot(sounds[7]);
}

public void swipe (Vector3 s) {
	// Only the x sign counts: -1 and 1 are tested exactly, and Update clears it at the end of each
	// frame.
	swipeDir = s.x;
}

public void longPressed (bool opt) {
	// Cleared at the end of every Update, so it must be sent again each frame to keep the charge
	// going.
	longPress = opt;
}

void Update () {
	// camView 0 lights with the first light and any other view with the second.
	if (cameraSc.camView == 0) {
		playerLight[0].light.enabled = true;
		playerLight[1].light.enabled = false;
	}
	else {
		playerLight[0].light.enabled = false;
		playerLight[1].light.enabled = true;
	}

	// During game over or before the start, only the bull audio and stop pose are handled; no
	// movement happens.
	if (gameState == "gameOver" || gameState == "gameStart") {
		if (gameState == "gameOver") {
			bull.audio.Stop();
			if (setupSc.starMode) bull.animation.Play("bull_stop");
		}
		return;
	}

	// Saved so the clip can be restarted only when this frame changes it.
	lastTrotClip = bull.audio.clip;
	RaycastHit hit = new RaycastHit();

	bullSpeed += (3 * Time.deltaTime);
	if (bullSpeed >= speed) bullSpeed = speed;
	float bullTempSpeed = bullSpeed;
	// Slow motion replaces the ramped speed: speed 3 and slowMoSpeed 0.25 give 0.375, and
	// slowMoSpeed 0 stops the leader.
	if (slowMo) bullTempSpeed = speed * (slowMoSpeed / 2);

	trackUpdated = false;

	if (Physics.Raycast(transform.position, transform.forward, out hit, 0.6f, trackMask)) {
		string piece = hit.collider.gameObject.transform.parent.gameObject.name;
		if (piece != lastPos) {
			lastPos = piece;
			trackPos++;

			// When trackCtr is fewer than four ahead of trackPos, the piece just hit goes to
			// updateTrackPos.
			int dif = setupSc.trackCtr - trackPos;
		
			if (dif < 4) {	
				setupSc.updateTrackPos(hit.collider.transform.parent);
			}
		}
	}

	if (Physics.Raycast(transform.position + new Vector3(0, 0.25f, 0), -transform.up, out hit, 0.5f, proxyMask)) {
		string proxyName = hit.collider.name;
		// Short names are read as integers, and int.Parse throws on a short name that is not
		// numeric.
		if (proxyName.Length < 4) {
			trackCounter = int.Parse(proxyName);
		}
	}

	// No proxy within 1 unit below a point 0.5 above the leader means it has left the track, so it
	// counts as a crash.
	if (!Physics.Raycast(transform.position + new Vector3(0, 0.5f, 0), -transform.up, 1, proxyMask)) {
		StartCoroutine (hitWall(0));
	}

	if (autoPlay) {
		// Under autoPlay the leader only takes on the rotation of the proxy ahead, with no player
		// input.
		if (Physics.Raycast(transform.position, transform.forward, out hit, 0.6f, proxyMask)) {
			transform.rotation = hit.transform.rotation;
		}
	}
	else {
		if (Physics.Raycast(transform.position, transform.forward, out hit, 1.2f, proxyMask)) {
			if (gameState == "playGame") {
				// A proxy within 1.2 ahead slows the bull to 40%; within 0.1 it is a crash unless
				// a worn hat absorbs it.
				bullTempSpeed *= 0.4f;
				if (hit.distance < 0.1f) {
					if (showHat) {
						loseHat();
						transform.rotation = hit.transform.rotation;
					}
					else StartCoroutine(hitWall(0));
					return;
				}

				// The hit proxy's parent name marks a turn; "left" or "right" shows the arrow on
				// that side.
				string laneChange = hit.collider.gameObject.transform.parent.gameObject.name;
				if (laneChange == "left") {
					arrow.guiTexture.enabled = true;
					arrow.guiTexture.texture = dirs[0];
					Rect arrowInset = arrow.guiTexture.pixelInset;
					arrowInset.x = 12;
					arrow.guiTexture.pixelInset = arrowInset;
				}
				else if (laneChange == "right") {
					arrow.guiTexture.enabled = true;
					arrow.guiTexture.texture = dirs[1];
					Rect arrowInset = arrow.guiTexture.pixelInset;
					// Places the right arrow 76 px from the right edge.
					arrowInset.x = Screen.width - 76;
					arrow.guiTexture.pixelInset = arrowInset;
				}

				// The turn is taken only while the matching key is held or a swipe arrived this
				// frame.
				if (laneChange == "left" && Input.GetKey (KeyCode.LeftArrow)) transform.rotation = hit.transform.rotation;
				if (laneChange == "left" && swipeDir == -1) transform.rotation = hit.transform.rotation;

				if (laneChange == "right" && Input.GetKey (KeyCode.RightArrow)) transform.rotation = hit.transform.rotation;
				if (laneChange == "right" && swipeDir == 1) transform.rotation = hit.transform.rotation;
			}
			if (gameState == "smashMode") {
				// Smash mode takes every turn by itself and also extends the track from that
				// piece.
				transform.rotation = hit.transform.rotation;
				setupSc.updateTrackPos(hit.collider.transform.parent);
			}
		}
		else {
			// Lane changes are read only when no proxy is ahead, so they cannot happen during a
			// turn.
			changeLane();

			arrow.guiTexture.enabled = false;
			if (Input.GetKey (KeyCode.Space) || Input.GetKey (KeyCode.UpArrow)) longPress = true;
			// Smash mode always charges; outside it, time scale goes back to 1 unless it is paused
			// at 0.
			if (gameState == "smashMode") longPress = true;	
			else if (Time.timeScale != 0) Time.timeScale = 1;
		}

		float barrierReach = 0.5f;
		if (gameState == "smashMode") barrierReach = 1;

		// Cast from the visual bull, which trails the leader, and reaching farther in smash mode.
		if (Physics.Raycast(bull.transform.position, transform.forward, out hit, barrierReach, barrierMask)) {
			if (gameState == "playGame" && !showHat) {
				if (hit.distance < 0.2f) { 
					// Moves the bull back 0.2 before the crash so it does not stay inside the
					// barrier.
					bull.transform.Translate(0, 0, -0.2f);
					StartCoroutine (hitWall(0));
					return;
				}
			}

			if (gameState == "smashMode" || showHat) {
				 // In smash mode or with a hat, barriers are broken instead of ending the run;
				 // each counts toward barrier achievements and uses up the hat.
				 hit.collider.gameObject.SendMessage("doHit", this.gameObject);

				barrierCount++;
				checkBarrierAch();

				if (showHat) loseHat();
			}
		} 
	}

	bullRay.transform.rotation = transform.rotation;
	bullRay.transform.position = transform.position;
	// The runner probe starts 0.2 up and 0.45 behind the leader, facing the same way.
	bullRay.transform.Translate (0, 0.2f, -0.45f);

		float distRunner = 1.0f;
	if (turbo) distRunner = 1.5f;

	if (Physics.Raycast(bullRay.transform.position, bullRay.transform.forward, out hit, distRunner, runnerMask)) {
		int r = 0;
		// Runners within half the reach are tossed; farther ones trigger one growl per approach,
		// guarded by charging.
		if (hit.distance <= distRunner/2) {
			
			GameObject objMan = hit.collider.gameObject;
			// currentMan stops the same runner being tossed twice, and waitMan spaces tosses by
			// 0.35 s.
			if (currentMan != objMan && !waitMan) {
				doToss();

				objMan.SendMessage("removeMan");
				currentMan = objMan;
				waitMan = true;
				Invoke ("resetMan", 0.35f);

				checkRunAch();
			}
		}
		else {
			if (!charging) {
				r = Random.Range(0, 2);
				charging = true;
				if (!turbo) {
					audio.Stop();
					audio.PlayOneShot(growls[r]);
				}
			}
		}
	}
	else {
		if (!tossing) bull.animation.CrossFade("bull_run");
		charging = false;
	}

	// Multipliers stack: bullType 0 with turbo and long press gives 3 × 1.25 × 1.25 = 4.6875. Type
	// 2 gets no turbo boost but gets ×1.3 below.
	if (turbo && bullType!= 2) bullTempSpeed *= 1.25f;
	if (longPress) {
		if (bullType == 1) bullTempSpeed *= 1.6f;
		else bullTempSpeed *= 1.25f;
		if (gameState == "smashMode") bullTempSpeed *= 1.25f;
		if (!tossing) bull.animation.CrossFade("bull_charge");
	}
	else bull.audio.clip = sounds[1];

	if (lastTrotClip != bull.audio.clip) bull.audio.Play();


	// Snaps the leader sideways onto the chosen lane after steering.
	getLane(lane);

	// The visible bull follows the leader at rate 5 for rotation and 20 for position, which
	// smooths lane snaps.
	bull.transform.rotation = Quaternion.Slerp(bull.transform.rotation, transform.rotation, Time.deltaTime * 5);
	bull.transform.position = Vector3.Lerp(bull.transform.position, transform.position, Time.deltaTime * 20);
	bull.animation ["bull_run"].speed = 2;	

	if (bullType == 2) bullTempSpeed *= 1.3f;
	if (slowMo) bull.animation[bull.animation.clip.name].speed = slowMoSpeed * 2;

	transform.Translate(Vector3.forward * (Time.deltaTime * bullTempSpeed));

	// Both inputs last one frame and must be sent again each frame.
	swipeDir = 0;
	longPress = false;

	dist += Time.deltaTime * bullTempSpeed;

	if (showHat) wearHat();

	if (flipHat) {
		// The hat flies off by rising 2.5 units per second under the bull until loseHat3 destroys
		// it.
		if (txapela == null) flipHat = false;
		else {
			txapela.transform.parent = bull.transform;
			txapela.transform.Translate(0, (2.5f * Time.deltaTime), 0);
		}
	}
}

public void doToss () {
	tossing = true;
	float tossSpeed = 1;
	// A long press speeds up the toss animation to 1.75.
	if (longPress) tossSpeed = 1.75f;

	// noToss clears tossing after 1 s so run and charge crossfades start again.
	Invoke ("noToss", 1);
	bull.animation.CrossFade ("bull_toss1");
	bull.animation ["bull_toss1"].speed = tossSpeed;

	int rd = UnityEngine.Random.Range(0, 2);
	audio.PlayOneShot(toss[rd]);
}

public void noToss () {
	bull.animation.CrossFade ("bull_run");
	tossing = false;
}

IEnumerator hitWall (int typ) {
	bull.audio.Stop();
	loseHat();
	// Set first so that the next Update returns early and steering and crash checks stop.
	gameState = "gameOver";
	musicPlayer.audio.enabled = false;
	GameObject starCam = GameObject.Find("starCam");
	starCam.camera.enabled = false;

	cracked = Instantiate (crack, bull.transform.position, bull.transform.rotation)	as GameObject;
	cracked.transform.parent = bull.transform;
	cracked.transform.Translate (0, 0, 0.25f);

	if (typ == 0) {
		audio.PlayOneShot(crashSound);
		gameCamera.SendMessage("doShake");
		bull.animation.Play ("bull_stop");
	}
	else {
		bull.animation.CrossFade ("bull_tired");
		bull.animation ["bull_tired"].speed = 2;
		audio.PlayOneShot(sounds[6]);
	}

	yield return new WaitForSeconds (1.5f);
	gameGui.SendMessage ("showMessage", "GAME OVER");

	// Invoke runs on scaled time, so endGame's 0.5 s delay below lasts about 1.7 real seconds.
	Time.timeScale = 0.3f;

	cameraSc.camView = 1;
	arrow.guiTexture.enabled = false;

	bull.transform.Translate(0, 0.02f, 0.25f);

	Invoke ("endGame", 0.5f);
}

public void changeLane () {
	// Left raises the lane number because higher lanes are offset farther left of the right-hand
	// wall.
	if (Input.GetKeyDown (KeyCode.LeftArrow) || swipeDir == -1) lane++;
	if (Input.GetKeyDown (KeyCode.RightArrow) || swipeDir == 1) lane--;

	if (lane < 1) lane = 1;
	if (lane > 3) lane = 3;
}

public void getLane (int opt) {
	RaycastHit hit = new RaycastHit();
	// Finds the proxy wall up to 5 units to the right, moves the leader onto it, then shifts left
	// by 0.3, 0.7 or 1.1 for lanes 1 to 3.
	if (Physics.Raycast(transform.position, transform.right, out hit, 5f, proxyMask)) {
		transform.position = hit.point;
		switch (opt) {
		 case 1: transform.Translate (-0.3f, 0, 0); break;
		 case 2: transform.Translate (-0.7f, 0, 0); break;
		 case 3: transform.Translate (-1.1f, 0, 0); break;
		}
	}
}

public void setView (int opt) {
	cameraSc.camView = opt;
}

public void rocket () {
	// In smash mode a rocket ends turbo; otherwise it starts 5 s of turbo.
	if (gameState == "smashMode") endTurbo();
	else {
		turbo = true;
		fireWorks[0].Play();
		fireWorks[1].Play();
		audio.PlayOneShot(sounds[3]);
		Invoke ("endTurbo", 5);
	}
}

public void endTurbo () {
	turbo = false;
	fireWorks[0].Stop();
	fireWorks[1].Stop();
}

public void doHat () {
	// A second hat is refused while one is worn or still flying off.
	if (showHat) return;
	if (txapela != null) return;

	soundFX.audio.PlayOneShot(sounds[4]);
	flipHat = false;
	txapela = Instantiate (hat, new Vector3(0,0,0), Quaternion.identity) as GameObject;
	showHat = true;
}

public void wearHat () {
	setPos (txapela);
}

public void loseHat () {
	// Smash mode keeps the hat; otherwise it comes off 0.5 s later.
	if (gameState == "smashMode") return;
	Invoke ("loseHat2", 0.5f);
}

public void resetMan () {
	waitMan = false;
}

public void loseHat2 () {
	// The sound plays only if a hat was worn; loseHat3 removes it 1 s later.
	if (showHat) soundFX.audio.PlayOneShot(sounds[5]);
	showHat = false;
	flipHat = true;
	Invoke ("loseHat3", 1);
}

public void loseHat3 () {
	flipHat = false;
	showHat = false;
	Destroy (txapela);
	txapela = null;
}

public void setPos (GameObject go) {
	// Walks the bull's child transforms and acts only at index boneId; if there are fewer
	// children, the object does not move.
	Component[] c = bull.GetComponentsInChildren(typeof(Transform));
	int d = 0;
	foreach(Transform cc in c) {
		if (d == boneId) {
			go.transform.position = c[boneId].transform.position;
			go.transform.rotation = c[boneId].transform.rotation;
			// Fixed rotation and offset that place the object relative to that transform.
			go.transform.Rotate(new Vector3(47.96523f, 1.460915e-11f, 6.027525e-11f));
			go.transform.Translate(new Vector3(-2.463348e-07f, 0.04152273f, -0.03115769f));
		}
		d++;	
	}
}

public void ambuHit () {
	if (setupSc.starMode) return;
	ambuCounter++;
	// Exact counts, so each ambulance achievement is sent once per run.
	if (ambuCounter == 1) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_AMBULANCE_1");
	if (ambuCounter == 5) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_AMBULANCE_5");
	if (ambuCounter == 10) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_AMBULANCE_10");
}

public void checkBarrierAch () {
	if (setupSc.starMode) return;
	if (barrierCount == 1) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_BARRIER_1");
	if (barrierCount == 5) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_BARRIER_5");
	if (barrierCount == 10) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_BARRIER_10");
	if (barrierCount == 25) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_BARRIER_25");
}

public void checkRunAch () {
	if (setupSc.starMode) return;
	// Uses >=, so once a threshold is passed, every later toss sends that unlock again; reaching
	// 50 also stores runAch = 3.
	if (hitCount >= 10) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_RUNNERS_10");
	if (hitCount >= 25) soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_RUNNERS_25");
	if (hitCount >= 50)  {
		soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_RUNNERS_50");
		PlayerPrefs.SetInt("runAch", 3);
	}
	if (hitCount >= 100)  soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_RUNNERS_100");
	if (hitCount >= 150)  soc.SendMessage("unlockAch", "ACHIEVEMENT_ID_RUNNERS_150");
}

}
