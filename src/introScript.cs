/*
 * Runs cutscenes on a separate camera that is placed at the camPod transform. Start hides the
 * scene, caches the setup, player and Gui components, and records the system language. setupScene
 * stages a star at the shadow marker and plays a sequence chosen by playerScript.cutSceneId, while
 * showWin stages the bull's victory among four clapping stars. Update moves the camera forward
 * while doIntro is set. The win path and the runners path both finish in endGame, while endScene
 * hands control back to the GUI.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class introScript : MonoBehaviour {

	public GameObject scene;
	public GameObject shadow;
	public GameObject cutSceneCam;
	public GameObject camPod;
	public AudioClip[] sounds;
	public AudioClip[] fxs;
	public GameObject fader;
	public GameObject man;
	public GameObject[] stars;
	public Animation[] starAnim;
	playerScript playerScript;
	GameObject starMan;
	bool doIntro;
	int starId;
	setupScript setupSc;
	guiScript guiScript;
	GameObject[] runners;
	GameObject bull;
	string lang;
	
	/// <summary>
	/// Start expects objects tagged "setup" and named "player" and "Gui" to exist, because
	/// GameObject.Find returns null when no object matches and the GetComponent call would then
	/// throw.
	/// </summary>
	void Start () {
		scene.SetActive(false);
		var setup = GameObject.FindWithTag("setup");
		setupSc=(setupScript) setup.GetComponent(typeof(setupScript));
		var go = GameObject.Find("player");
		this.playerScript=go.GetComponent<playerScript>();
		var g = GameObject.Find("Gui");
		this.guiScript=g.GetComponent<guiScript>();
		lang=Application.systemLanguage.ToString();
	}

	public void  setView (){
		cutSceneCam.camera.enabled=true;
		scene.SetActive(true);
		cutSceneCam.transform.position=camPod.transform.position;
		cutSceneCam.transform.rotation=camPod.transform.rotation;
	}

	public IEnumerator showWin ( GameObject b  ){
		this.playerScript.gameState="gameOver";
		var am = GameObject.Find("ambient");
		am.audio.Stop();
		var bl = GameObject.Find("bull");
		bl.audio.volume=0f;
		setView();
		bull=b;
		bull.animation.CrossFade("bull_win");
		bull.transform.position=shadow.transform.position;
		bull.transform.Rotate(0,90,0);
		bull.audio.Stop();
		
		GameObject[] starlist = new GameObject[4];
		Vector3 p = shadow.transform.position;
		p.z+=0.5f;
		float offs = 0.5f;
		// ctr picks the prefabs: it starts at 4, or at 0 for Spanish, and rises by one for each
		// star, so stars[4] to stars[7] or stars[0] to stars[3] are used.
		int ctr = 4;
		if(lang=="Spanish")ctr=0;
		for (int i=0; i<4; i++){
			starlist[i]=(GameObject)Instantiate(stars[ctr],p,Quaternion.identity);
			starlist[i].transform.Rotate(0,90,0);
			Vector3 pos = starlist[i].transform.position;
			pos.z=pos.z-offs;
			starlist[i].transform.position=pos;
			// The z offsets come out as 0.5, 0.67, 1.01 and 1.18, and the extra 0.17 after i==1
			// leaves a wider gap between the second and third stars.
			offs+=0.17f;
			if(i==1)offs+=0.17f;
			pos = starlist[i].transform.position;
			pos.y=pos.y-0.05f;
			starlist[i].transform.position=pos;
			pos = starlist[i].transform.position;
			pos.x=pos.x-0.15f;
			starlist[i].transform.position=pos;
			//set up a random animation for each star
			if(Random.Range(1,3)==1){
				starlist[i].animation.CrossFade("man_clap");
				starlist[i].animation["man_clap"].speed=1+Random.Range(1,10)*0.1f;
			}else{
				starlist[i].animation.CrossFade("man_clap2");
				starlist[i].animation["man_clap2"].speed=1+Random.Range(1,10)*0.1f;
			}
			ctr+=1;
		}
		CancelInvoke ();
		yield return new WaitForSeconds(0.5f);


		audio.clip=fxs[3];
		audio.Play();
		audio.volume=1;
		yield return new WaitForSeconds(1.5f);
		
		if(lang=="Spanish")this.guiScript.showMessage("¡Eres el nuevo"+System.Environment.NewLine+"PRESIDENTE!");
		else this.guiScript.showMessage("You are the new"+System.Environment.NewLine+"World Leader!");
		
		yield return new WaitForSeconds(4);
		this.guiScript.showMessage("");
		// WaitForSeconds counts scaled time, so timeScale is set back to 1 before endGame's
		// one-second wait.
		Time.timeScale=1;
		StartCoroutine(this.endGame());
	}

	public IEnumerator setupScene ( GameObject star  ){
		// Once showWin has set gameOver, no star cutscene can start on top of the win sequence.
		if(this.playerScript.gameState=="gameOver")yield break;
		starId=setupSc.starId;

		starMan=star;
		starMan.transform.position=shadow.transform.position;
		starMan.transform.Rotate(0,90,0);
		Time.timeScale=1;
		setView();
		doIntro=true;
		// A cutSceneId of 0 plays the name reveal and 3 plays the runners sequence, while any
		// other value only stages the star and the camera.
		if(this.playerScript.cutSceneId==0){
			audio.clip=sounds[starId];
			audio.volume=1;
			audio.Play();
			yield return new WaitForSeconds(1.5f);
			this.guiScript.showMessage(starMan.name);
			audio.clip=fxs[1];
			audio.volume=1;
			audio.Play();
			
			cutSceneCam.transform.Translate(0,0.08f,0.2f);
			// At a timeScale of 0.2, the 0.5-second wait lasts about 2.5 real seconds, and the
			// star's name stays on screen for that time.
			Time.timeScale=0.2f;
			yield return new WaitForSeconds(0.5f);
			this.guiScript.showMessage("");
			Time.timeScale=1f;
		}
		if(this.playerScript.cutSceneId==3){
			starMan.transform.Translate(0,0,-0.65f);
			cutSceneCam.transform.Translate(0,0.05f,0.25f);
			addRunners();
			audio.clip=fxs[0];
			audio.volume=1;
			audio.Play();
			
			yield return new WaitForSeconds(5);
			StartCoroutine (this.endGame());
			
		}
	}
	
	public void addRunners(){
		runners = new GameObject[3];
		for (int i=0; i<runners.Length; i++){
			runners[i]=(GameObject)Instantiate(man,shadow.transform.position,Quaternion.identity);
			// The runners start at the shadow marker with a random x in [-0.4, 0] and a z offset
			// of -1, -0.8 or -0.6 in world space.
			runners[i].transform.Translate(Random.Range(-0.4f,0f),0,-1+(i*0.2f),Space.World);
		}
	}

	public void  Update (){
		//move the camera if the intro has started
		if(doIntro)cutSceneCam.transform.Translate(0,0,0.02f*Time.deltaTime);
		//move anyone who runs
		if(this.playerScript.cutSceneId==3){
			for (int i=0; i<runners.Length; i++){
				runners[i].transform.Translate(0,0,(0.4f+i*0.2f)*Time.deltaTime);
			}
		}
	}

	public IEnumerator endGame (){
		
		// The fader receives "fade" and gets one second before the menu loads, and the
		// AudioListener volume is reset to 1 for that scene.
		fader.SendMessage("fade");
		yield return new WaitForSeconds(1);
		AudioListener.volume=1;
		Application.LoadLevel("menu");
	}

	public void endScene (){
		// A cutSceneId of 2 passes 1 to characterBack, and any other id passes 0.
		if(this.playerScript.cutSceneId==2)this.guiScript.characterBack(1);
		else this.guiScript.characterBack(0);
		doIntro=false;
		Destroy(starMan);
		audio.Stop();
	}
}
