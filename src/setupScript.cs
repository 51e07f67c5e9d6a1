/*
 * Builds an endless track ahead of the player out of randomly chosen straight and corner prefabs,
 * and fills it with barriers, banners, ambulances and runners. Start places the first piece, and
 * buildTrack adds the opening sections and runners. After that, each updateTrackPos call trims
 * pieces behind the given one, tops the track back up, replaces runners that are gone and may
 * spawn a star runner. Every add method places its piece relative to rd, the last piece placed,
 * and appends it to layout, so layout runs from oldest to newest.
 */
using System;
using UnityEngine;

[Serializable]
public class setupScript : MonoBehaviour
{
    public GameObject[] road;
    public GameObject[] leftCorner;
    public GameObject[] rightCorner;
    public GameObject barrier;
    public GameObject manP;
    public int maxRunners = 20;
    public AudioClip[] sounds;
    public GameObject ambulance;
    public GameObject lastBanner;
    public GameObject bestBanner;
    public Texture2D[] banTex;
    public bool starMode;

    [HideInInspector]
    public UnityScript.Lang.Array runners = new UnityScript.Lang.Array();

    [HideInInspector]
    public int playerPos;

    [HideInInspector]
    public int trackCtr;

    [HideInInspector]
    public bool isStar = false;

    [HideInInspector]
    public int starId;

    /// <summary>
    /// addRoad moves one roadLen and then a second roadLen after a straight or cornerLen after a
    /// corner, so a straight after a straight lands 6 units on and a straight after a corner lands
    /// 3.8888 units on.
    /// </summary>
    float roadLen;
    float cornerLen;
    /// <summary>
    /// Chooses the spacing in the add methods and makes addTrack force a straight after a corner.
    /// </summary>
    bool isStraight = true;

    /// <summary>
    /// addTrack turns a left into a right once leftTurn exceeds 1 and adds an extra left once
    /// rightTurn does; straight counts consecutive straights.
    /// </summary>
    int rightTurn;
    int leftTurn;
    int straight;

    GameObject rd;

    UnityScript.Lang.Array layout = new UnityScript.Lang.Array();
    bool trackSet;

    /// <summary>
    /// Number of addTrack calls in buildTrack, and the length updateTrackPos refills layout toward.
    /// </summary>
    int maxSecs = 7;

    /// <summary>
    /// Number of addTrack calls still forced to lay a straight.
    /// </summary>
    int startStraight = 3;

    /// <summary>
    /// Length of a straight run after which addTrack forces a corner; it also decides where
    /// ambulances appear.
    /// </summary>
    int maxLength = 4;

    /// <summary>
    /// True during buildTrack so the opening straights get no barriers.
    /// </summary>
    bool starting;

    playerScript playerSc;

    /// <summary>
    /// Makes updateTrackPos ignore its first call.
    /// </summary>
    bool firstAdd = true;

    GameObject ambu;

    int lastBanPos;

    int bestBanPos;

    string lang;

    /// <summary>
    /// starPos is set after spawnStar runs, so a star uses the offset from the previous
    /// updateTrackPos call.
    /// </summary>
    float starPos;

    Transform starTrans;

    /// <summary>
    /// Set 10 seconds after Start in star mode and not cleared here; spawnStar does nothing before
    /// then.
    /// </summary>
    bool showStar;

    /// <summary>
    /// Set 12 seconds after each addNewStar call and cleared by updateTrackPos when it tries to
    /// spawn a star.
    /// </summary>
    bool showNewStar;

    /// <summary>
    /// A stored starMode of 1 turns star mode on; quality level 1 is used only on screens wider
    /// than 960 pixels, otherwise level 0.
    /// </summary>
    public void Awake()
    {
        if (PlayerPrefs.GetInt("starMode", 0) == 1)
        {
            starMode = true;
        }
        else
        {
            starMode = false;
        }

        QualitySettings.SetQualityLevel(0);

        if (Screen.width > 960)
        {
            QualitySettings.SetQualityLevel(1);
        }
    }

    void Start()
    {
        // A Spanish system language selects star id 0, any other language 4.
        lang = Application.systemLanguage.ToString();
        if (lang == "Spanish")
        {
            starId = 0;
        }
        else
        {
            starId = 4;
        }

        var sc = GameObject.Find("player");
        playerSc = (playerScript)sc.GetComponent(typeof(playerScript));

        // Track counts at which the last-run and best-run banners appear; GetInt gives 0 for a
        // missing key.
        lastBanPos = PlayerPrefs.GetInt("lastTrackPos");
        bestBanPos = PlayerPrefs.GetInt("bestTrackPos");

        roadLen = 3f;
        cornerLen = 0.8888f;
        // The first piece sits at the prefab's own position and becomes rd, the anchor for every
        // later piece.
        rd = (GameObject)Instantiate(road[0], road[0].transform.position, road[0].transform.rotation);
        layout.Add(rd);
        isStraight = true;

        rightTurn = 0;
        leftTurn = 0;
        starting = true;

        buildTrack();

        if (starMode)
        {
            Invoke("showStarMode", 10);
            addNewStar();
        }
    }

    void showStarMode()
    {
        showStar = true;
    }

    public void addNewStar()
    {
        Invoke("newStar", 12);
    }

    public void newStar()
    {
        showNewStar = true;
    }
        
    void Update()
    {
    }


    /// <summary>
    /// Appends a random straight piece after rd, numbers it, adds barriers by distance, and adds a
    /// banner when trackCtr reaches a stored position.
    /// </summary>
    void addRoad()
    {
        var pc = UnityEngine.Random.Range(0,road.Length);
        trackCtr++;
        
        rd = (GameObject)Instantiate(road[pc], rd.transform.position, rd.transform.rotation);
        rd.transform.Translate(new Vector3(0,0,roadLen));
        rd.transform.GetChild(0).name = string.Empty + trackCtr;
        if (!isStraight) rd.transform.Translate(new Vector3(0, 0, cornerLen));
        else rd.transform.Translate(new Vector3(0, 0, roadLen));
        rd.name = road[pc].name + "_" + trackCtr;
        
        // Barrier count grows with playerSc.dist: over 50 gives 1, over 100 gives 2, over 200
        // gives 3 and over 400 gives 4. For example, dist 250 gives 3.
        var barriers = 0;

        if (playerSc.dist > 50)
        {
            barriers = 1;
        }

        if (playerSc.dist > 100)
        {
            barriers = 2;
        }

        if (playerSc.dist > 200)
        {
            barriers = 3;
        }       

        if (playerSc.dist > 400)
        {
            barriers = 4;
        }

        if ((!starting) && (barriers > 0))
        {
            GameObject bar = null;
            int random = 0;
            float moveX = 0;

            for(var j=0;j<barriers;j++)
            {
                bar = (GameObject)Instantiate(barrier, rd.transform.position, rd.transform.rotation);
                bar.transform.localScale = new Vector3(1.1f,1.3f,1f);
                // Random.Range on ints excludes its upper bound, so this picks 1 to 3: centre,
                // 0.375 right or 0.375 left.
                random = UnityEngine.Random.Range(1,4);

                switch(random)
                {
                    case 1: 
                        moveX = 0f;
                        break;
                    case 2:
                        moveX = 0.375f;
                        break;
                    case 3:
                        moveX = -0.375f;
                        break;
                }
                bar.transform.Translate(moveX,0,0);

                // Barriers 1 and 3 are pushed 1 and 2 units forward; barriers 0 and 2 stay at the
                // piece origin.
                if (j==1) bar.transform.Translate(0,0,1);
                if (j==3) bar.transform.Translate(0,0,2);
                bar.name ="barrier";
                // Parenting makes the barrier go with its piece when deleteTrack destroys that
                // piece.
                bar.transform.parent = rd.transform;
            }
        }

        isStraight = true;
        straight++;

        GameObject banner = null;
        // The last-run banner appears only when its position differs from the best-run position.
        // Spanish swaps in banTex[0] here and banTex[1] for the best banner.
        if ((bestBanPos != lastBanPos) && (trackCtr == lastBanPos))
        {
            banner = (GameObject)Instantiate(lastBanner, rd.transform.position, rd.transform.rotation);
            
            if (lang == "Spanish")
            {
                banner.renderer.material.mainTexture = banTex[0];
            }
        }

        if (trackCtr == bestBanPos)
        {
            banner = (GameObject)Instantiate(bestBanner, rd.transform.position, rd.transform.rotation);

            if (lang == "Spanish")
            {
                banner.renderer.material.mainTexture = banTex[1];
            }
        }

        if (banner != null)
        {
            banner.transform.Translate(0,0.75f,0);
            banner.transform.Rotate(90,180,0);
            banner.transform.parent = rd.transform;
        }

        layout.Add(rd);
    }

    /// <summary>
    /// A roadLen step is taken only when the last piece was straight, then cornerLen, then a 90
    /// degree left turn about the up axis that sets the heading for the pieces after it. The
    /// straight run is reset to 0.
    /// </summary>
    void addLeft()
    {
        var pc = UnityEngine.Random.Range(0,leftCorner.Length);
        rd = (GameObject)Instantiate(leftCorner[pc], rd.transform.position, rd.transform.rotation);
        rd.name = "left";

        if (isStraight) rd.transform.Translate(new Vector3(0,0,roadLen));
        
        rd.transform.Translate(new Vector3(0,0,cornerLen));
        rd.transform.Rotate(Vector3.up * (-90));
        isStraight = false;

        leftTurn++;
        layout.Add(rd);

        straight = 0;
    }

    /// <summary>
    /// Same as addLeft with a 90 degree turn to the right.
    /// </summary>
    void addRight()
    {
        var pc = UnityEngine.Random.Range(0,rightCorner.Length);
        rd = (GameObject)Instantiate(rightCorner[pc], rd.transform.position, rd.transform.rotation);
        rd.name = "right";

        if (isStraight) rd.transform.Translate(new Vector3(0,0,roadLen));
        
        rd.transform.Translate(new Vector3(0,0,cornerLen));
        rd.transform.Rotate(Vector3.up * (90));
        isStraight = false; 

        rightTurn++;
        layout.Add(rd); 

        straight = 0;
    }

    /// <summary>
    /// Spawns a runner with id i on the given piece, zpos units along the piece's forward axis.
    /// </summary>
    void addMan(float zpos, Transform trans, int i)
    {
        var mn = (GameObject)Instantiate(manP, trans.position, trans.rotation);
        manScript msc = (manScript)mn.GetComponent(typeof(manScript));
        msc.id = i;
        mn.transform.Translate(0,0,zpos);
        runners.Add(mn);
    }

    /// <summary>
    /// The id -1 runner sets isStar, which blocks further stars until starOff2 clears it.
    /// </summary>
    void addStar(float zpos, Transform trans)
    {
        var mn = (GameObject)Instantiate(manP, trans.position, trans.rotation);
        manScript msc = (manScript)mn.GetComponent(typeof(manScript));
        msc.id = -1;
        msc.star = 0;
        mn.transform.Translate(0,0,zpos);
        runners.Add(mn);
        isStar = true;
    }

    /// <summary>
    /// Places a star only after the 10-second delay, in star mode, when no star is active and
    /// gameState is not "smashMode".
    /// </summary>
    void spawnStar()
    {
        if (!showStar) return;
        if ((!starMode) || (isStar) || (playerSc.gameState == "smashMode")) { return; }

        addStar(starPos, starTrans);
    }

    /// <summary>
    /// isStar stays set for 4 more seconds after this call.
    /// </summary>
    public void starOff()
    {
        Invoke("starOff2", 4);
    }

    void starOff2()
    {
        isStar = false;
    }

    void buildTrack()
    {
        for (Int32 i = 0; i < maxSecs; i++)
        {
            addTrack();
        }

        starting = false; 
        trackSet = true;

        float zpos = -1;

        // With the default maxRunners of 20, this places 10 runners at 0.8 steps from -0.2 to 7.0
        // along the first piece, with ids from 0.
        for (Int32 i2 = 0; i2 < maxRunners / 2; i2++)
        {
            zpos += 0.8f;
            GameObject first = (GameObject)layout[0];
            addMan(zpos, first.transform, i2);
        }
    }

    public void updateTrackPos(Transform tr)
    {
        if (firstAdd)
        {
            firstAdd = false;
        }
        else
        {
            var entered = tr.gameObject;
            for (Int32 j = 0; j < layout.length; j++)
            {
                if (layout[j] == entered)
                {
                    // Deletes j-1 pieces from the front so one piece stays behind the entered one.
                    // For example, j = 4 deletes 3 and leaves the piece at index 1, which is what
                    // playerPos gets; j = 0 gives 0.
                    for (Int32 k = 0; k < j-1; k++)
                    {
                        deleteTrack();
                    }
                    playerPos = j - Math.Max(j-1, 0);
                }
            }

            // Makes one addTrack call per slot missing below maxSecs, and a single call may add
            // more than one piece.
            if (layout.length < maxSecs)
            {
                for (Int32 j2 = layout.length; j2 < maxSecs; j2++)
                {
                    addTrack();
                }
            }

            // Unity objects compare equal to null once destroyed, so destroyed runners drop out
            // here.
            var alive = new UnityScript.Lang.Array();
            for (Int32 r = 0; r < runners.length; r++)
            {
                if (!(runners[r].Equals(null))) {alive.Add(runners[r]);}  
            }

            runners = alive;

            float zpos = 0f;
            if (runners.length < maxRunners)
            {
                // Missing runners go on the piece after playerPos at offsets from -2.0 in steps of
                // 0.5, with ids from 0. For example, 3 missing runners go at -2.0, -1.5 and -1.0.
                Int32 missing = maxRunners - runners.length;
                zpos = -2.5f;
                for (Int32 i3 = 0; i3 < missing; i3++)
                {
                    zpos += 0.5f;
                    GameObject ahead = (GameObject)layout[playerPos+1];
                    addMan(zpos, ahead.transform, i3);
                }
            }

            if (starMode)
            {
                if ((!starting) && (showNewStar))
                {
                    leftTurn = 0;
                    rightTurn = 0;
                    spawnStar();
                    showNewStar = false;
                }
                starPos = zpos;
            }
        }
    }

    /// <summary>
    /// Choice 1 adds a straight, 2 a left corner and 3 a right corner. Random.Range(1, 3) gives 1
    /// or 2. A straight is forced after a corner and for the first startStraight calls.
    /// </summary>
    void addTrack()
    {
        var ct = 0;
        // The second-to-last piece, or the only piece, becomes starTrans for the star runner.
        if (layout.length>1) ct = layout.length - 2;
        else ct = layout.length -1;

        var piece = (GameObject)layout[ct];
        
        Int32 choice = UnityEngine.Random.Range(1, 3);
        if (!isStraight)
        {
            choice = 1;
        }

        if (startStraight > 0)
        {
            startStraight--;
            choice = 1;
        }

        // Past distance 150, an ambulance goes on the newest piece when the straight run reaches
        // 4; past 300, also when it reaches 3.
        if(playerSc.dist>150)
        {
            if (straight==maxLength)
            {
                placeAmbulance((GameObject)layout[layout.length-1]);
            }
        }

        if(playerSc.dist>300)
        {
            if (straight==maxLength-1)
            {
                placeAmbulance((GameObject)layout[layout.length - 1]);
            }
        }

        starTrans = piece.transform;

        // Random.Range(2, 3) can only give 2, so a corner is forced: left, or right if leftTurn
        // exceeds 1.
        if (straight >= maxLength)
        {
            straight = 0;
            choice = UnityEngine.Random.Range(2,3);
        }


        if (choice == 1) addRoad();

        // These checks run after any straight is added, so one call can add a straight and a
        // corner, or two corners.
        if (leftTurn > 1)
        {
            leftTurn = 0;
            choice = 3;
        }
        if (choice == 2) addLeft();

        if (rightTurn > 1)
        {
            rightTurn = 0;
            addLeft();
        }
        if (choice == 3) addRight();

    }

    /// <summary>
    /// Destroys the oldest piece together with the barriers and banners parented to it.
    /// </summary>
    void deleteTrack()
    {
        var go = (GameObject)layout[0];
        layout.RemoveAt(0);
        Destroy(go);
    }

    /// <summary>
    /// Spawns an ambulance one unit forward on the given piece, offset sideways by 0.4, 0 or -0.4.
    /// </summary>
    void placeAmbulance(GameObject go)
    {
        var pos = UnityEngine.Random.Range(1,4);
        float zpos = 0;
        if (pos == 1) zpos = 0.4f;
        if (pos == 3) zpos = -0.4f;

        ambu = (GameObject)Instantiate(ambulance, go.transform.position, go.transform.rotation);
        ambu.transform.Translate(zpos,0,1);
    }
}
