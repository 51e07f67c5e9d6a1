/*
 * Runs the in-game heads-up display. Start lays out GUITexture and GUIText elements by scaling
 * sizes given for a 1024-pixel-wide screen. A repeating updateUI tick every 0.5 s then follows the
 * player's gameState: it shows or hides the HUD, updates the distance readout and drains the perc
 * meter, and on game over it saves results and schedules the return to the menu. addPerc fills the
 * meter, and reaching 100 starts a smash phase that startSmash, flashSmash and endSmash carry
 * through on timed invokes. Update handles pause and quit clicks, and much of the layout and
 * behaviour branches on setupSc.starMode.
 */
using System;
using UnityEngine;

[Serializable]
public class guiScript : MonoBehaviour
{
	public GameObject bar;

	public GameObject life;

	public GameObject player;

	public GameObject[] bullIcons;

	public GameObject scoreBack;

	public Texture2D[] charBack;

	public GameObject distance;

	public GameObject info;

	public Texture2D info2;

	public Texture2D info3;

	public Texture2D info4;

	public Texture2D info5;

	public Texture2D info6;

	public AudioClip[] sounds;

	public GameObject message;

	public GameObject pauseb;

	public GameObject quitb;

	public GameObject fader;

	public GameObject dir;

	public Texture2D[] pauseTxt;

	[HideInInspector]
	public int hitCount;

	[HideInInspector]
	public int gameScore;

	/// <summary>
	/// Pixel width of the meter bar: screen width minus 256 scaled pixels, e.g. 768 on a 1024-wide
	/// screen or 1536 on a 2048-wide one.
	/// </summary>
	private int max;

	private int wd;

	/// <summary>
	/// Meter fill on a 0 to 100 scale: 75 at Start, drained by updateUI, raised by addPerc and
	/// capped at 100, set to 50 by the smash methods, and forced to 0 every frame in star mode.
	/// </summary>
	[HideInInspector]
	public int perc;

	private playerScript playerSc;

	private setupScript setupSc;

	private int flashCtr;

	private bool isFlash;

	private smashAnim smashAnimScript;

	private Color ambientL;

	/// <summary>
	/// Screen width divided by 1024; every layout size in this class is a 1024-wide size times
	/// this, e.g. 1.25 on a 1280-wide screen.
	/// </summary>
	private float scaler;

	/// <summary>
	/// Click areas read by Update: index 0 is the pause button and index 1 is quit, both written in
	/// Start, so the array needs at least two entries.
	/// </summary>
	public Rect[] rects;

	public GameObject gameCam;

	/// <summary>
	/// True while the meter is outside the 26 to 79 band and a flashBar blink may be scheduled; it
	/// starts true so the first in-band tick shows the bar steadily.
	/// </summary>
	private bool alarm = true;

	private bool paused;

	private string lang;

	private GameObject soc;

	/// <summary>
	/// runAch as it was at Start; at game over a higher stored value means achievements are shown
	/// instead of an ad.
	/// </summary>
	private int oldAch;

	public GameObject winAds;

	public Camera starCam;

	private int bullType;

	private bool searchBackFlash;

	/// <summary>
	/// GameObject.Find returns null when no object has the name, so the scene must contain "player"
	/// and "setup" or these GetComponent calls throw; Start, Update and every invoked method depend
	/// on playerSc and setupSc.
	/// </summary>
	public virtual void Awake()
	{
		GameObject playerGo = GameObject.Find("player");
		this.playerSc = (playerScript)playerGo.GetComponent(typeof(playerScript));
		GameObject setupGo = GameObject.Find("setup");
		this.setupSc = (setupScript)setupGo.GetComponent(typeof(setupScript));
	}

	public virtual void Start()
	{
		this.bullType = PlayerPrefs.GetInt("bull");
		this.oldAch = PlayerPrefs.GetInt("runAch");
		this.lang = Application.systemLanguage.ToString();
		this.soc = GameObject.Find("SOC");
		// Dividing the int width by a float keeps the fraction.
		this.scaler = Screen.width / 1024.0f;
		this.ambientL = RenderSettings.ambientLight;
		this.message.guiText.enabled = false;
		this.max = (int)(Screen.width - 256 * this.scaler);
		Rect pixelInset;
		// Star mode hides the bar by giving it zero width; otherwise the bar starts 128 scaled
		// pixels from the left and is max wide, leaving an equal margin on the right.
		if (this.setupSc.starMode)
		{
			pixelInset = this.bar.guiTexture.pixelInset;
			pixelInset.width = 0;
			this.bar.guiTexture.pixelInset = pixelInset;
		}
		else
		{
			pixelInset = this.bar.guiTexture.pixelInset;
			pixelInset.x = 256 * this.scaler / 2.0f;
			pixelInset.height = 28.0f * this.scaler;
			pixelInset.width = this.max;
			pixelInset.y = -100f * this.scaler;
			this.bar.guiTexture.pixelInset = pixelInset;
		}
		// Read after the branch so the life bar, score backing, distance text and icons follow
		// whichever bar placement was chosen.
		Rect barInset = this.bar.guiTexture.pixelInset;
		pixelInset = this.life.guiTexture.pixelInset;
		// The life fill sits 4 scaled pixels inside the bar at the left and bottom and is 8 scaled
		// pixels narrower.
		pixelInset.x = barInset.x + 4 * this.scaler;
		pixelInset.y = barInset.y + 4 * this.scaler;
		pixelInset.width = this.max - 8 * this.scaler;
		pixelInset.height = 20.0f * this.scaler;
		this.life.guiTexture.pixelInset = pixelInset;
		GameObject smash = GameObject.Find("smash");
		this.smashAnimScript = (smashAnim)smash.GetComponent(typeof(smashAnim));
		pixelInset = smash.guiTexture.pixelInset;
		pixelInset.width = 512 * this.scaler;
		pixelInset.height = 256 * this.scaler;
		smash.guiTexture.pixelInset = pixelInset;
		this.distance.guiText.text = "0.00 km";
		if (this.setupSc.starMode)
		{
			this.distance.guiText.text = " ";
		}
		this.info.guiTexture.enabled = false;
		// Starts a timed chain: info appears at 3 s, hides at 5.5 s, info2 appears at 6.5 s and
		// hides at 9 s. Invoke runs on scaled time, so pausing delays it.
		this.Invoke("showInfo", 3.0f);
		this.perc = 75;
		this.drawBar();
		this.InvokeRepeating("updateUI", 2.0f, 0.5f);
		if (this.setupSc.starMode)
		{
			this.scoreBack.guiTexture.texture = this.charBack[1];
			pixelInset = this.scoreBack.guiTexture.pixelInset;
			pixelInset.width = 300f * this.scaler;
			pixelInset.height = 300f * this.scaler;
			pixelInset.y = -296f * this.scaler;
			pixelInset.x = 32f * this.scaler;
			this.scoreBack.guiTexture.pixelInset = pixelInset;
			// The star camera draws into the score backing's screen rect, raised 10 scaled pixels.
			Rect screenRect = this.scoreBack.guiTexture.GetScreenRect();
			screenRect.y += 10 * this.scaler;
			this.starCam.pixelRect = screenRect;
		}
		else
		{
			pixelInset = this.scoreBack.guiTexture.pixelInset;
			pixelInset.x = Screen.width / 2 - 128 * this.scaler;
			pixelInset.width = 256 * this.scaler;
			pixelInset.height = 64 * this.scaler;
			pixelInset.y = barInset.y - 64 * this.scaler;
			this.scoreBack.guiTexture.pixelInset = pixelInset;
		}
		pixelInset = this.pauseb.guiTexture.pixelInset;
		pixelInset.x = 178 * this.scaler;
		if (this.setupSc.starMode)
		{
			pixelInset.x = Screen.width / 2 - 32 * this.scaler;
		}
		pixelInset.width = 128 * this.scaler;
		pixelInset.height = 64 * this.scaler;
		pixelInset.y = -64 * this.scaler;
		this.pauseb.guiTexture.pixelInset = pixelInset;
		pixelInset = this.quitb.guiTexture.pixelInset;
		pixelInset.x = Screen.width - 290 * this.scaler;
		pixelInset.width = 128 * this.scaler;
		pixelInset.height = 64 * this.scaler;
		pixelInset.y = -64 * this.scaler;
		this.quitb.guiTexture.pixelInset = pixelInset;
		this.distance.guiText.fontSize = (int)(36 * this.scaler);
		Vector2 pixelOffset = this.distance.guiText.pixelOffset;
		pixelOffset.x = Screen.width / 2;
		if (this.setupSc.starMode)
		{
			pixelOffset.y = -210 * this.scaler;
		}
		else
		{
			pixelOffset.y = barInset.y - 8;
		}
		this.distance.guiText.pixelOffset = pixelOffset;
		pixelInset = this.dir.guiTexture.pixelInset;
		pixelInset.width = 64 * this.scaler;
		pixelInset.height = 64 * this.scaler;
		this.dir.guiTexture.pixelInset = pixelInset;
		// Captured once, so later changes to the button insets or the screen size do not move the
		// click areas.
		this.rects[0] = this.pauseb.guiTexture.GetScreenRect();
		this.rects[1] = this.quitb.guiTexture.GetScreenRect();
		if (this.setupSc.starMode)
		{
			for (int i = 0; i < this.bullIcons.Length; i++)
			{
				this.bullIcons[i].guiTexture.enabled = false;
			}
		}
		else
		{
			// Icon 1 goes to the right of the bar and icon 0 to the left; the loop then gives
			// every icon the same size and height.
			pixelInset = this.bullIcons[1].guiTexture.pixelInset;
			pixelInset.x = this.max + 74 * this.scaler;
			this.bullIcons[1].guiTexture.pixelInset = pixelInset;
			pixelInset = this.bullIcons[0].guiTexture.pixelInset;
			pixelInset.x = 40 * this.scaler;
			this.bullIcons[0].guiTexture.pixelInset = pixelInset;
			for (int i = 0; i < this.bullIcons.Length; i++)
			{
				pixelInset = this.bullIcons[i].guiTexture.pixelInset;
				pixelInset.height = 128 * this.scaler;
				pixelInset.width = 128 * this.scaler;
				pixelInset.y = barInset.y - 40 * this.scaler;
				this.bullIcons[i].guiTexture.pixelInset = pixelInset;
			}
		}
		if (this.setupSc.starMode)
		{
			// Alternates the score backing every 0.25 s until showSearchBack(false) is called.
			this.showSearchBack(true);
		}
	}

	/// <summary>
	/// opt indexes charBack directly.
	/// </summary>
	public virtual void characterBack(int opt)
	{
		this.scoreBack.guiTexture.texture = this.charBack[opt];
	}

	public virtual void searchBack()
	{
		this.searchBackFlash = !this.searchBackFlash;
		if (this.searchBackFlash)
		{
			this.scoreBack.guiTexture.texture = this.charBack[1];
		}
		else
		{
			this.scoreBack.guiTexture.texture = this.charBack[3];
		}
	}

	/// <summary>
	/// Each true call adds another repeating schedule; one false call cancels all of them.
	/// </summary>
	public virtual void showSearchBack(bool opt)
	{
		if (opt)
		{
			this.InvokeRepeating("searchBack", 0.25f, 0.25f);
		}
		else
		{
			this.CancelInvoke("searchBack");
		}
	}

	public virtual void Update()
	{
		// The sine terms are added to the current inset every frame rather than to a fixed base,
		// so the icon swells and shrinks by their running sum; resetSmashIcon restores the
		// 128-pixel size.
		if (!this.setupSc.starMode && this.playerSc.gameState == "smashMode" && this.playerSc.cameraSc.camView == 0)
		{
			Rect pixelInset = this.bullIcons[1].guiTexture.pixelInset;
			pixelInset.height += Mathf.Sin(Time.time * 6) * 2;
			pixelInset.width += Mathf.Sin(Time.time * 6) * 2;
			pixelInset.y -= Mathf.Sin(Time.time * 6);
			this.bullIcons[1].guiTexture.pixelInset = pixelInset;
		}
		// Input.mousePosition and GetScreenRect both use screen pixels measured from the bottom
		// left, so Contains compares like with like.
		for (int i = 0; i < this.rects.Length; i++)
		{
			if (this.rects[i].Contains(Input.mousePosition) && Input.GetMouseButtonDown(0) && this.playerSc.gameState != "gameOver")
			{
				if (i == 0)
				{
					this.paused = !this.paused;
					if (this.paused)
					{
						this.pauseGame();
						continue;
					}
					// Resuming sets time scale and volume to 1 rather than the values in effect
					// before the pause.
					Time.timeScale = 1;
					AudioListener.volume = 1;
					this.message.guiText.enabled = false;
					this.pauseb.guiTexture.texture = this.pauseTxt[0];
					continue;
				}
				if (i != 1)
				{
					continue;
				}
				if (this.playerSc.gameState != "gameOver")
				{
					AudioListener.volume = 1;
					Application.LoadLevel("menu");
				}
			}
		}
		// In star mode the life bar is hidden and the meter held at zero every frame.
		if (this.setupSc.starMode)
		{
			this.life.guiTexture.enabled = false;
			this.perc = 0;
		}
	}

	/// <summary>
	/// Only handles the app losing focus; on return the game stays paused until the pause button is
	/// clicked.
	/// </summary>
	public virtual void OnApplicationPause(bool pause)
	{
		if (this.playerSc.gameState == "gameOver")
		{
			return;
		}
		if (pause)
		{
			this.paused = true;
			this.pauseGame();
		}
	}

	public virtual void pauseGame()
	{
		// A time scale of 0 also halts the Invoke timers, so updateUI stops draining the meter
		// while paused.
		Time.timeScale = 0;
		AudioListener.volume = 0;
		this.fader.SendMessage("dim");
		this.message.guiText.enabled = true;
		this.message.guiText.text = "PAUSED";
		this.message.guiText.fontSize = (int)(64 * this.scaler);
		this.pauseb.guiTexture.texture = this.pauseTxt[1];
	}

	public virtual void showMessage(string mess)
	{
		// dist is in hundredths of a km (350 gives 3.50 km). Beating the stored "best" replaces
		// GAME OVER with a best-distance line in English or Spanish; goMenu is where that best
		// value is written.
		if (!this.setupSc.starMode && mess == "GAME OVER")
		{
			if (this.playerSc.dist * 0.01f > PlayerPrefs.GetFloat("best"))
			{
				mess = "Your best distance!";
				if (this.lang == "Spanish")
				{
					mess = "Tu mejor distancia!";
				}
				this.audio.PlayOneShot(this.sounds[0]);
			}
		}
		this.message.guiText.enabled = true;
		this.message.guiText.text = mess;
		this.message.guiText.fontSize = (int)(64 * this.scaler);
		// Each call schedules its own hide 2.5 s later.
		this.Invoke("endMessage", 2.5f);
	}

	public virtual void endMessage()
	{
		this.message.guiText.enabled = false;
	}

	public virtual void showInfo()
	{
		Rect pixelInset = this.info.guiTexture.pixelInset;
		pixelInset.x = Screen.width / 2 - 192 * this.scaler;
		pixelInset.width = 384 * this.scaler;
		pixelInset.height = 192 * this.scaler;
		// The info panel is 384 by 192 scaled pixels and centred horizontally.
		pixelInset.y = -(Screen.height / 2) - 96 * this.scaler;
		this.info.guiTexture.pixelInset = pixelInset;
		this.info.guiTexture.enabled = true;
		this.Invoke("showInfo2", 2.5f);
	}

	public virtual void showInfo2()
	{
		this.info.guiTexture.enabled = false;
		this.Invoke("showInfo3", 1.0f);
	}

	public virtual void showInfo3()
	{
		Rect pixelInset = this.info.guiTexture.pixelInset;
		pixelInset.x = Screen.width / 2 - 96 * this.scaler;
		pixelInset.width = 192 * this.scaler;
		pixelInset.height = 192 * this.scaler;
		pixelInset.y = -(Screen.height / 2) - 96 * this.scaler;
		this.info.guiTexture.pixelInset = pixelInset;
		this.info.guiTexture.texture = this.info2;
		this.info.guiTexture.enabled = true;
		this.Invoke("showInfoEnd", 2.5f);
	}

	public virtual void showInfoEnd()
	{
		this.info.guiTexture.enabled = false;
	}

	public virtual void showUI(bool opt)
	{
		// Cancelling flashSmash here means a smash still in progress does not reach endSmash
		// through it.
		this.CancelInvoke("flashSmash");
		this.distance.guiText.enabled = opt;
		this.pauseb.guiTexture.enabled = opt;
		this.quitb.guiTexture.enabled = opt;
		if (!this.setupSc.starMode)
		{
			this.life.guiTexture.enabled = opt;
			this.bar.guiTexture.enabled = opt;
			// Only the first two icons are toggled.
			for (int i = 0; i <= 1; i++)
			{
				this.bullIcons[i].guiTexture.enabled = opt;
			}
		}
		this.scoreBack.guiTexture.enabled = opt;
	}

	public virtual void showWinAd()
	{
		this.winAds.SendMessage("showAd");
	}

	public virtual void showAdmob()
	{
		this.gameCam.SendMessage("showAd");
	}

	public virtual void showAdBuddiz()
	{
	}

	public virtual void showAch()
	{
		this.gameCam.SendMessage("showAch");
	}

	public virtual void updateUI()
	{
		// Checked in order: playGame shows the HUD, cutScene hides it and returns, and gameOver
		// finishes the run.
		if (this.playerSc.gameState == "playGame" && !this.life.guiTexture.enabled)
		{
			this.showUI(true);
		}
		if (this.playerSc.gameState == "cutScene" && this.life.guiTexture.enabled)
		{
			this.CancelInvoke("flashBar");
			this.showUI(false);
			return;
		}
		if (this.playerSc.gameState == "gameOver")
		{
			this.CancelInvoke("flashBar");
			this.showUI(false);
			// Saves the distance in km.
			PlayerPrefs.SetFloat("distance", this.playerSc.dist * 0.01f);
			int runAch = PlayerPrefs.GetInt("runAch");
			if (runAch > this.oldAch)
			{
				this.Invoke("showAch", 2.5f);
			}
			else
			{
				this.Invoke("showAdmob", 2.5f);
			}
			// Sends the rounded raw dist, not km.
			this.gameCam.SendMessage("postScore", Mathf.RoundToInt(this.playerSc.dist));
			// Stops this repeating tick, so the game-over block runs once.
			this.CancelInvoke("updateUI");
			if (this.setupSc.starMode && this.setupSc.isStar)
			{
				this.Invoke("goMenu", 5.0f);
				return;
			}
			this.Invoke("goMenu", 2.5f);
			return;
		}
		int drain = 25;
		if (!this.setupSc.starMode)
		{
			float km = this.playerSc.dist * 0.01f;
			this.distance.guiText.text = km.ToString("F2") + " km";
			// Unlocks at more than 3 km and more than 5 km. If one tick already finds more than 5
			// km with bullType 0, both steps run in that same tick.
			if (km > 3f && this.bullType == 0)
			{
				PlayerPrefs.SetInt("newBull", 1);
				PlayerPrefs.SetInt("bull", 1);
				PlayerPrefs.SetInt("currentBull", 1);
				this.bullType = 1;
			}
			if (km > 5f && this.bullType == 1)
			{
				PlayerPrefs.SetInt("newBull", 2);
				PlayerPrefs.SetInt("bull", 2);
				PlayerPrefs.SetInt("currentBull", 2);
			}
			// updateUI runs every 0.5 s on InvokeRepeating, so Time.deltaTime here is one frame's
			// time, not the interval. At 60 fps the drop is 25 * 0.0167 = 0.42, and the int cast
			// truncates the result, so perc drops by one point a tick.
			this.perc = (int)(this.perc - drain * Time.deltaTime);
			this.drawBar();
			// Between 26 and 79 the bar shows steadily; outside that band it blinks every 0.2 s
			// after a 5 s delay, e.g. once addPerc pushes perc to 80 or drain takes it to 25.
			if (this.perc > 25 && this.perc < 80)
			{
				if (this.alarm)
				{
					this.life.guiTexture.enabled = true;
					this.CancelInvoke("flashBar");
					this.alarm = false;
				}
			}
			else if (!this.alarm)
			{
				this.InvokeRepeating("flashBar", 5.0f, 0.2f);
				this.alarm = true;
			}
			// An empty meter sends hitWall to the player and shrinks the fill to a 2-pixel sliver.
			if (this.perc <= 0)
			{
				this.player.SendMessage("hitWall", 1);
				Rect pixelInset = this.life.guiTexture.pixelInset;
				pixelInset.width = 2;
				this.life.guiTexture.pixelInset = pixelInset;
				this.CancelInvoke("lose");
				return;
			}
		}
	}

	public virtual void drawBar()
	{
		Rect pixelInset = this.life.guiTexture.pixelInset;
		// Integer arithmetic: with max 768 and perc 75 the width is 760 * 75 / 100 = 570.
		pixelInset.width = (this.max - 8) * this.perc / 100;
		this.life.guiTexture.pixelInset = pixelInset;
	}

	public virtual void addPerc()
	{
		// Ignored during a smash; otherwise each call adds 6, so from 75 it takes five calls to
		// reach 100.
		if (this.playerSc.gameState == "smashMode")
		{
			return;
		}
		this.perc += 6;
		if (this.perc >= 100)
		{
			this.perc = 100;
			this.playerSc.gameState = "smashMode";
			this.playerSc.doToss();
			if (!this.setupSc.starMode)
			{
				this.smashAnimScript.showSmash(0);
				// At time scale 0.2 the 0.5 s invoke takes 2.5 real seconds, giving a slow-motion
				// lead-in with view 3.
				Time.timeScale = 0.2f;
				this.playerSc.setView(3);
				this.Invoke("startSmash", 0.5f);
			}
			else if (this.setupSc.starId <= this.playerSc.maxStars)
			{
				this.Invoke("startSmash", 0.1f);
			}
			this.playerSc.autoPlay = true;
			this.audio.PlayOneShot(this.sounds[0]);
			this.playerSc.doToss();
		}
		this.drawBar();
	}

	public virtual void showSmashAnim()
	{
		this.smashAnimScript.showSmash(1);
	}

	public virtual void startSmash()
	{
		this.audio.clip = this.sounds[1];
		this.audio.loop = true;
		this.audio.Play();
		this.resetSmashIcon();
		Time.timeScale = 1;
		RenderSettings.ambientLight = Color.red;
		this.playerSc.setView(0);
		this.playerSc.doToss();
		this.playerSc.autoPlay = false;
		this.flashCtr = 8;
		this.isFlash = false;
		// flashCtr 8 gives nine flashSmash calls: the first 8 s after startSmash and the last at
		// 10 s, when the counter reaches -1.
		this.InvokeRepeating("flashSmash", 8.0f, 0.25f);
		this.CancelInvoke("flashBar");
		this.life.guiTexture.enabled = false;
	}

	public virtual void flashSmash()
	{
		// Holds the meter at 50 while flashing.
		this.perc = 50;
		this.isFlash = !this.isFlash;
		if (this.isFlash)
		{
			RenderSettings.ambientLight = Color.red;
		}
		else
		{
			RenderSettings.ambientLight = this.ambientL;
		}
		this.flashCtr--;
		if (this.flashCtr < 0)
		{
			this.endSmash();
			this.CancelInvoke("flashSmash");
			// Turning off looping lets the current pass of the smash sound finish.
			this.audio.loop = false;
		}
	}

	public virtual void flashBar()
	{
		this.life.guiTexture.enabled = !this.life.guiTexture.enabled;
	}

	public virtual void endSmash()
	{
		// Returning to playGame lets addPerc fill the meter again.
		this.playerSc.gameState = "playGame";
		RenderSettings.ambientLight = this.ambientL;
		this.perc = 50;
		this.resetSmashIcon();
		this.playerSc.musicPlayer.audio.volume = 1;
		if (this.setupSc.starMode)
		{
			// In star mode the object named "vacaSong" must exist or this throws.
			GameObject song = GameObject.Find("vacaSong");
			song.audio.Stop();
		}
		this.drawBar();
	}

	public virtual void resetSmashIcon()
	{
		Rect pixelInset = this.bullIcons[1].guiTexture.pixelInset;
		pixelInset.height = 128 * this.scaler;
		pixelInset.width = 128 * this.scaler;
		// Undoes the pulse that Update accumulated, measuring from the bar's current height.
		pixelInset.y = this.bar.guiTexture.pixelInset.y - 40 * this.scaler;
		this.bullIcons[1].guiTexture.pixelInset = pixelInset;
	}

	public virtual void goMenu()
	{
		// Star mode returns to the menu without saving any progress.
		if (this.setupSc.starMode)
		{
			Application.LoadLevel("menu");
			return;
		}
		PlayerPrefs.SetInt("lastTrackPos", this.playerSc.trackPos);
		float km = this.playerSc.dist * 0.01f;
		if (km > PlayerPrefs.GetFloat("best"))
		{
			PlayerPrefs.SetFloat("best", km);
			PlayerPrefs.SetInt("bestTrackPos", this.playerSc.trackPos);
		}
		// A missing key reads as 0, so the first run stores 1.
		int adCtr = PlayerPrefs.GetInt("adCtr");
		adCtr++;
		PlayerPrefs.SetInt("adCtr", adCtr);
		Application.LoadLevel("menu");
	}
}
