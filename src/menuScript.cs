/*
 * Runs the main menu. Start sizes and places each GUITexture from the screen width, restores the
 * chosen bull and the saved distances from PlayerPrefs, and records the click areas into rects by
 * fixed index: 0 play, 1 bar, 2 star, 3 store or licensed logo, 4 second store, 5 bull selector, 6
 * help, 7 advert (unlicensed only), 8 second play. Update drifts the camera, bobs the title and
 * matches clicks against rects. The two play indexes start the fader and set starMode, and the
 * "smash" level loads once the fader's blend reaches 1. Meanwhile showDists rotates the second
 * stat line every three seconds.
 */
using UnityEngine;

[System.Serializable]
public class menuScript : MonoBehaviour
{
    /// <summary>
    /// Decides whether rects[3] holds the licensed logo or the first store, and whether rects[4]
    /// and rects[7] are filled.
    /// </summary>
    public bool licensed;
    public GameObject licensedLogo;
    public string licensedUrl;
    public GameObject logo;
    public GameObject logoText;
    public GameObject playButton;
    public GameObject playButton2;

    public Texture2D playButtonTxt;
    
    public GameObject bullSelect;
    /// <summary>
    /// Indexed by bull number minus one, so entry 0 is the unlock picture for bull 1.
    /// </summary>
    public Texture2D[] bullUnlock;
    /// <summary>
    /// Indexed by bullCounter; its length sets where the selector wraps back to bull 0.
    /// </summary>
    public Texture2D[] bullTypes;
    /// <summary>
    /// Entry 0 is the default play texture and entry 1 is used when the system language is Spanish.
    /// </summary>
    public Texture2D[] playBtex;
    
    public GameObject[] stores;
    public GameObject reset;
    public GameObject leader;
    public GameObject bar;
    /// <summary>
    /// Entry 0 shows the large distance and entry 1 is the rotating second line; the bar is aligned
    /// to entry 1.
    /// </summary>
    public GameObject[] statGos;
    public Camera cam;
    public GameObject gameCam;
    public GameObject fader;
    public GameObject soc;
    /// <summary>
    /// Start writes up to index 8, so the array needs at least nine entries; unset entries stay
    /// zero-sized and match no click.
    /// </summary>
    public Rect[] rects;
    
    /// <summary>
    /// showDists reads entries 0, 1, 2, 3 and 5 of whichever of these it picks.
    /// </summary>
    public string[] eng;
    public string[] esp;    
    public string[] trans;
    
    public GameObject copyright;
    public GameObject star;
    public GameObject helpButton;
    public GameObject helpBox;
    /// <summary>
    /// Entry 0 is the default help text and entry 1 the Spanish one.
    /// </summary>
    public Texture2D[] helpText;
    public Texture2D quitb;
    
    public GameObject advert;

    /// <summary>
    /// Only sounds[0] is used, played when a newly unlocked bull is revealed.
    /// </summary>
    public AudioClip[] sounds;
    
    private float best;
    private float last;
    private float distance;
    private bool showStats;
    private bool pressed;
    private faderScript faderSc;
    /// <summary>
    /// Resting y of the title text, taken after Start places it; Update bobs around this value.
    /// </summary>
    private int logoY;
    /// <summary>
    /// Reference width is 1024 px; the constructor's 1 only holds until Start recomputes it.
    /// </summary>
    private float scaler;
    /// <summary>
    /// Phase of the second stat line, cycling 1, 2, 0; the first showDists call in Start moves it
    /// from 0 to 1.
    /// </summary>
    private int showBest;
    private highscoreScript socSC;
    private string lang;
    private int bullCounter;
    /// <summary>
    /// Count of extra bulls unlocked: 0 allows only bull 0, 1 allows bulls 0 and 1.
    /// </summary>
    private int bullUnlocked;
    /// <summary>
    /// While true, Update's next click only closes the help box.
    /// </summary>
    private bool helpOpen;
    
    public menuScript ()
    {
        scaler = 1f;
    }
    
    public virtual void Awake ()
    {
        // Quality 0 by default, raised to 1 on screens wider than 960 px.
        QualitySettings.SetQualityLevel(0);
        if (Screen.width > 960)
            QualitySettings.SetQualityLevel(1);
        // The store textures stay hidden, but their screen rects are still used as click areas
        // when unlicensed.
        stores[0].guiTexture.enabled = false;
        stores[1].guiTexture.enabled = false;
    }
    
    /// <summary>
    /// Invoked 1.5 s after Start shows the unlock picture. It swaps to the current bull and clears
    /// newBull so the reveal plays only once.
    /// </summary>
    public virtual void unlockBull ()
    {
        bullSelect.guiTexture.texture = bullTypes[bullCounter];
        PlayerPrefs.SetInt("newBull", 0);
        audio.PlayOneShot(sounds[0]);
    }
    
    public virtual void Start ()
    {
        
        
        bullUnlocked = PlayerPrefs.GetInt("bull", 0);
        bullCounter = PlayerPrefs.GetInt("currentBull", 0);
        
        
        bullSelect.guiTexture.texture = bullTypes[bullCounter];
        
        // newBull holds the number of a just-unlocked bull; for example 2 shows bullUnlock[1]
        // until unlockBull runs.
        int nbull = PlayerPrefs.GetInt("newBull");
        if (nbull > 0)
        {
            bullSelect.guiTexture.texture = bullUnlock[nbull-1];
            Invoke("unlockBull", 1.5f);
        }
        
        
        // Kept as the enum's name, such as "Spanish", and compared as a string below.
        lang = Application.systemLanguage.ToString();
        faderSc = (faderScript)fader.GetComponent(typeof(faderScript));
        socSC = (highscoreScript)soc.GetComponent(typeof(highscoreScript));
        distance = PlayerPrefs.GetFloat("distance");
        best = PlayerPrefs.GetFloat("best");
        last = PlayerPrefs.GetFloat("last");
        // The stat texts are hidden here and updateStats turns them all back on after filling
        // them.
        for (int i = 0; i < statGos.Length; i++)
        {
            statGos[i].guiText.enabled = false;
        }
        showStats = true;
        updateStats();
        // Exponential mode uses only the density; the start and end distances affect linear fog
        // alone.
        RenderSettings.fog = true;
        RenderSettings.fogDensity = 0.03f;
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fogStartDistance = -5;
        RenderSettings.fogEndDistance = 10;
        RenderSettings.fogColor = new Color(0.192f, 0.302f, 0.475f, 1f);
        Time.timeScale = 1f;
        // Every size below scales with this; at 2048 px wide it is 2, so a 200-unit button becomes
        // 400 px.
        scaler = (Screen.width / 1024f);
        // Rect is a struct, so each edited copy has to be assigned back to pixelInset. At 1024 px
        // wide the logo's x is 512 - 256 = 256.
        Rect lp = logo.guiTexture.pixelInset;
        lp.x = Screen.width / 2 - 256 * scaler;
        logo.guiTexture.pixelInset = lp;
        lp.width = 550 * scaler;
        logo.guiTexture.pixelInset = lp;
        lp.height = 256 * scaler;
        logo.guiTexture.pixelInset = lp;
        lp.y = Screen.height - 236 * scaler;
        logo.guiTexture.pixelInset = lp;
        lp = logoText.guiTexture.pixelInset;
        lp.x = Screen.width / 2 - 256 * scaler;
        logoText.guiTexture.pixelInset = lp;
        lp.width = 512 * scaler;
        logoText.guiTexture.pixelInset = lp;
        lp.height = 128 * scaler;
        logoText.guiTexture.pixelInset = lp;
        lp.y = Screen.height - 176 * scaler;
        logoText.guiTexture.pixelInset = lp;
        // Read after the final y assignment so the bob is centred on the placed position.
        logoY = (int)logoText.guiTexture.pixelInset.y;
        lp = bar.guiTexture.pixelInset;
        lp.width = Screen.width + 72 * scaler;
        bar.guiTexture.pixelInset = lp;
        lp.height = 36 * scaler;
        bar.guiTexture.pixelInset = lp;
        // Centres the 36-unit bar on the second stat line by dropping it half its height.
        lp.y = (statGos[1].guiText.pixelOffset.y - 18 * scaler);
        bar.guiTexture.pixelInset = lp;
        playButton.guiTexture.texture = playBtex[0];
        helpBox.guiTexture.texture = helpText[0];
        if (lang == "Spanish")
        {
            playButton.guiTexture.texture = playBtex[1];
            helpBox.guiTexture.texture = helpText[1];
        }
        lp = helpBox.guiTexture.pixelInset;
        lp.width = 768f * scaler;
        helpBox.guiTexture.pixelInset = lp;
        lp.height = 384f * scaler;
        helpBox.guiTexture.pixelInset = lp;
        lp.x = (Screen.width/2) - 384f * scaler;
        helpBox.guiTexture.pixelInset = lp;
        lp = playButton.guiTexture.pixelInset;
        lp.x = (32 * scaler);
        playButton.guiTexture.pixelInset = lp;
        lp.width = 200 * scaler;
        playButton.guiTexture.pixelInset = lp;
        lp.height = 200 * scaler;
        playButton.guiTexture.pixelInset = lp;
        // Positioned relative to the logo's y, so the logo must be placed first.
        lp.y = (logo.guiTexture.pixelInset.y - 270 * scaler);
        playButton.guiTexture.pixelInset = lp;
        // Captured after the last inset change so the click area matches the drawn button.
        rects[0] = playButton.guiTexture.GetScreenRect();
        if (lang == "Spanish")
            playButton2.guiTexture.texture = playButtonTxt;
        lp = playButton2.guiTexture.pixelInset;
        lp.x = (Screen.width - 16 * scaler - 256 * scaler);
        playButton2.guiTexture.pixelInset = lp;
        lp.width = 256 * scaler;
        playButton2.guiTexture.pixelInset = lp;
        lp.height = 256 * scaler;
        playButton2.guiTexture.pixelInset = lp;
        lp.y = (logo.guiTexture.pixelInset.y - 310 * scaler);
        playButton2.guiTexture.pixelInset = lp;
        // The second play button's area, which starts star mode when clicked.
        rects[8] = playButton2.guiTexture.GetScreenRect();
        float n6 = 140f * scaler;
        lp = bullSelect.guiTexture.pixelInset;
        lp.height = n6;
        bullSelect.guiTexture.pixelInset = lp;
        float n7 = 358.4f * scaler;
        lp = bullSelect.guiTexture.pixelInset;
        lp.width = n7;
        bullSelect.guiTexture.pixelInset = lp;
        float n8 = Screen.width / 2 - 150 * scaler;
        lp = bullSelect.guiTexture.pixelInset;
        lp.x = n8;
        bullSelect.guiTexture.pixelInset = lp;
        float n9 = logo.guiTexture.pixelInset.y - 250 * scaler;
        lp = bullSelect.guiTexture.pixelInset;
        lp.y = n9;
        bullSelect.guiTexture.pixelInset = lp;
        // The bull selector's area shares the cycle action with indexes 3 and 4.
        rects[5] = bullSelect.guiTexture.GetScreenRect();
        float n10 = (32 * scaler);
        lp = advert.guiTexture.pixelInset;
        lp.x = n10;
        advert.guiTexture.pixelInset = lp;
        float n11 = 256 * scaler;
        lp = advert.guiTexture.pixelInset;
        lp.width = n11;
        advert.guiTexture.pixelInset = lp;
        float n12 = 83 * scaler;
        lp = advert.guiTexture.pixelInset;
        lp.height = n12;
        advert.guiTexture.pixelInset = lp;
        float n13 = logo.guiTexture.pixelInset.y - 20 * scaler;
        lp = advert.guiTexture.pixelInset;
        lp.y = n13;
        advert.guiTexture.pixelInset = lp;
        // The advert gets a click area only when unlicensed, yet it is hidden in both cases.
        if (!licensed)
        {
            rects[7] = advert.guiTexture.GetScreenRect();
        }
        advert.guiTexture.enabled = false;
        if (licensed)
            advert.guiTexture.enabled = false;
        leader.guiTexture.enabled = false;
        leader.guiTexture.enabled = true;
        float n14 = Screen.width - 136 * scaler;
        lp = leader.guiTexture.pixelInset;
        lp.x = n14;
        leader.guiTexture.pixelInset = lp;
        float n15 = 128 * scaler;
        lp = leader.guiTexture.pixelInset;
        lp.width = n15;
        leader.guiTexture.pixelInset = lp;
        float n16 = 32 * scaler;
        lp = leader.guiTexture.pixelInset;
        lp.height = n16;
        leader.guiTexture.pixelInset = lp;
        float n17 = Screen.height - 40 * scaler;
        lp = leader.guiTexture.pixelInset;
        lp.y = n17;
        leader.guiTexture.pixelInset = lp;
        // Index 1 takes the bar's rect, so clicking the bar strip opens the high scores.
        rects[1] = bar.guiTexture.GetScreenRect();
        star.guiTexture.enabled = true;
        float n18 = Screen.width - 110 * scaler;
        lp = star.guiTexture.pixelInset;
        lp.x = n18;
        star.guiTexture.pixelInset = lp;
        float n19 = 86 * scaler;
        lp = star.guiTexture.pixelInset;
        lp.width = n19;
        star.guiTexture.pixelInset = lp;
        float n20 = 86 * scaler;
        lp = star.guiTexture.pixelInset;
        lp.height = n20;
        star.guiTexture.pixelInset = lp;
        float n21 = Screen.height - 110 * scaler;
        lp = star.guiTexture.pixelInset;
        lp.y = n21;
        star.guiTexture.pixelInset = lp;
        rects[2] = star.guiTexture.GetScreenRect();
        float n22 = (26 * scaler);
        lp = helpButton.guiTexture.pixelInset;
        lp.x = n22;
        helpButton.guiTexture.pixelInset = lp;
        float n23 = 86 * scaler;
        lp = helpButton.guiTexture.pixelInset;
        lp.width = n23;
        helpButton.guiTexture.pixelInset = lp;
        float n24 = 86 * scaler;
        lp = helpButton.guiTexture.pixelInset;
        lp.height = n24;
        helpButton.guiTexture.pixelInset = lp;
        float n25 = Screen.height - 110 * scaler;
        lp = helpButton.guiTexture.pixelInset;
        lp.y = n25;
        helpButton.guiTexture.pixelInset = lp;
        rects[6] = helpButton.guiTexture.GetScreenRect();
        statGos[0].guiText.fontSize = (int)(52 * scaler);
        float n26 = -18 * scaler;
        Vector2 n27 = statGos[0].guiText.pixelOffset;
        n27.y = n26;
        statGos[0].guiText.pixelOffset = n27;
        statGos[1].guiText.fontSize = (int)(22 * scaler);
        copyright.guiText.fontSize = (int)(15 * scaler);
        float n28 = -10 * scaler;
        Vector2 n29 = copyright.guiText.pixelOffset;
        n29.y = n28;
        copyright.guiText.pixelOffset = n29;
        // Run once now so the second line changes immediately instead of waiting for the first
        // repeat.
        showDists();
        playButton.guiTexture.enabled = true;
        helpBox.guiTexture.enabled = false;
        if ( !licensed )
        {
            rects[3] = stores[0].guiTexture.GetScreenRect();
            rects[4] = stores[1].guiTexture.GetScreenRect();
            licensedLogo.guiTexture.enabled = false;
        }
        else
        {
            rects[3] = licensedLogo.guiTexture.GetScreenRect();
            
        }
    }
    
    public virtual void Update ()
    {
        // Moves the camera 0.5 units a second and jumps it back after z passes 6, a loop of about
        // 12 s.
        Vector3 pos = cam.transform.position;
        pos.z += 0.5f * Time.deltaTime;
        cam.transform.position = pos;
        if (cam.transform.position.z > 6)
        {
            pos.z = 0.02f;
            cam.transform.position = pos;
        }
        // After a play click, waits until the fader's blend is exactly 1 before loading the level.
        if (pressed)
            if (faderSc.blend == 1)
                Application.LoadLevel("smash");
        Rect logoInset = logoText.guiTexture.pixelInset;
        // Bobs the title ±12 px with a period of about 1.05 s (2π / 6).
        logoInset.y = logoY + Mathf.Sin(Time.time * 6) * 12;
        logoText.guiTexture.pixelInset = logoInset;
        
        // A click while help is open only closes it; the else branch is skipped, so the same click
        // reaches no button.
        if(Input.GetMouseButtonDown(0)&& helpOpen)
        {
            helpOpen = false;
            helpBox.guiTexture.enabled = false;
        }
        else
        {
            
            if (!helpOpen)
            {
                // Every rect is tested, so a click inside overlapping areas triggers each matching
                // action in one frame.
                for (int i = 0; i < rects.Length; i++)
                {
                    Screen.showCursor = true;
                    if (rects[i].Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
                    {
                        // Both play buttons fade and load the same level; they differ only in the
                        // saved starMode, 0 here and 1 for index 8.
                        if (i == 0)
                        {
                            fader.SendMessage("fade");
                            pressed = true;
                            Screen.showCursor = true;
                            PlayerPrefs.SetInt("starMode",0);
                        }
                        else if (i == 1)
                        {
                            // logIn is sent before the request to show the high scores.
                            gameCam.SendMessage("logIn");
                            gameCam.SendMessage("showHS");
                        }
                        else if (i == 2)
                        {
                            gameCam.SendMessage("logIn");
                            gameCam.SendMessage("showAch");
                        }
                        else if (i == 3 || i == 4 || i == 5)
                        {
                            // Cycles through bullTypes; with three types, counter 2 becomes 3 and
                            // wraps to 0.
                            bullCounter += 1;
                            if (bullCounter > bullTypes.Length-1)
                                bullCounter = 0;
                            bullSelect.guiTexture.texture = bullTypes[bullCounter];
                            PlayerPrefs.SetInt("currentBull",bullCounter);
                            // A locked bull is previewed with its unlock picture, but the saved
                            // choice falls back. With bullUnlocked 0, counter 1 shows
                            // bullUnlock[0] and stores 0.
                            if (bullCounter > 0 && bullUnlocked == 0)
                            {
                                bullSelect.guiTexture.texture = bullUnlock[bullCounter-1];
                                
                                PlayerPrefs.SetInt("currentBull",0);
                            }
                            // With one bull unlocked, bull 2 or higher shows its unlock picture
                            // and the saved choice stays 1.
                            if (bullCounter > 1 && bullUnlocked == 1)
                            {
                                bullSelect.guiTexture.texture = bullUnlock[bullCounter-1];
                                
                                PlayerPrefs.SetInt("currentBull",1);
                            }





                        }
                        else if (i == 6)
                        {
                            // Opens help; the next click anywhere closes it.
                            helpBox.guiTexture.enabled = true;
                            helpOpen = true;
                            
                        }
                        else if (i == 8)
                        {
                            fader.SendMessage("fade");
                            pressed = true;
                            Screen.showCursor = true;
                            PlayerPrefs.SetInt("starMode",1);
                        }
                    }
                }
            }
        }
    }
    
    public virtual void updateStats ()
    {
        // F2 keeps two decimals, so 3.14159 shows as "3.14 km".
        statGos[0].guiText.text = distance.ToString("F2") + " km";
        statGos[1].guiText.text = ("last " + last.ToString("F2")) + " km";
        // Rotates the second line every 3 s, starting 3 s from now.
        InvokeRepeating("showDists", 3, 3);
        for (int i = 0; i < statGos.Length; i++)
        {
            statGos[i].guiText.enabled = true;
        }
    }
    
    public virtual void showDists ()
    {
        showBest++;
        if (showBest > 2)
            showBest = 0;
        // Falls back to English for every system language other than Spanish.
        trans = eng;
        if (lang == "English")
            trans = eng;
        else if (lang == "Spanish")
            trans = esp;
        if (showBest == 0)
        {
            // Phase 0 shows the record message only when the run beats a positive best; otherwise
            // it shows the best.
            if (distance > best && best > 0)
                statGos[1].guiText.text = trans[0];
            else
                statGos[1].guiText.text = trans[1] + best.ToString("F2") + " KM";
        }
        else if (showBest == 1)
        {
            // Phase 1 prefers the top score from the highscore component and uses the last run
            // when that string is empty.
            if (socSC.topScore != string.Empty)
                statGos[1].guiText.text = trans[2] + socSC.topScore;
            else
                statGos[1].guiText.text = trans[3] + last.ToString("F2") + " KM";
        }
        else if (showBest == 2)
        {
            // Phase 2 shows a fixed line.
            statGos[1].guiText.text = trans[5];
        }
    }
}
