/*
 * Runs the world-map scene. It reads saved progress from PlayerPrefs and the level table from
 * parameterManager, then builds each island's lock state, stars and "new" badge, places the boat
 * and camera, and handles all per-frame map input. Awake restores the tutorial state and the
 * cloud-barrier scroll limit (maxScrollProgression). Start totals the stars and runs buildMap,
 * which sets mapBuilded at its end; Update ignores input until then. Update animates the water,
 * spawns wind and seagulls, and sends presses and releases to buttons, islands, the slider or free
 * dragging. Camera x is clamped to 0, lengthScroll and maxScrollProgression, and equals
 * lengthScroll*(lissage+0.5) when driven by the slider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class gameMap1 : MonoBehaviour
{
	private parameterManager paramManager;

	private achievementManager achievManager;

	public GameObject popNode;

	public GameObject new_bottom;

	public GameObject new_right;

	public GameObject cercleType;

	public GameObject boatBubble;

	private GameObject boatBubbleObject;

	public GameObject[] starsObject;

	public GameObject bulleBateau;

	public Texture2D starFull;

	public Texture2D starEmpty;

	public float timeGC = 5f;

	public float windBaseTimer = 5f;

	public GameObject scrollBloc;

	private float initWindTime;

	private float additionnalWindTime;

	public float seagulBaseTimer = 10f;

	private bool seagulHere;

	private float initSeagulTime;

	private float additionnalSeagulTime;

	public GameObject windObject;

	public GameObject seagulObject;

	private float initTimerGC;

	public Transform[] tabLevelSeparateur;

	public Texture2D closeAltar;

	public GameObject btHome;

	public GameObject classement;

	public bool onClassement;

	public Texture2D texClassementClose;

	public Texture2D texClassementOpen;

	private bool classementOpen;

	private bool onHome;

	public GameObject btPlay;

	private bool onPlay;

	public Transform blocScroll;

	public GameObject btSlider;

	public GUIText txtLevel;

	private bool onSlider;

	public GUIText txtScore;

	public GUIText txtScoreOmbre;

	public Texture2D[] iconType;

	public GUITexture img_iconType;

	private string selectedLevel;

	public GameObject bateau;

	public GameObject flecheTuto1;

	public GameObject flecheTuto2;

	public GameObject flecheTuto3;

	public GameObject water;

	public GameObject water2;

	public GameObject water3;

	public GameObject water4;

	public GameObject water5;

	public Texture2D[] stars;

	public Texture2D pastilleLock;

	public Texture2D pastilleUnlock;

	public GameObject fleche;

	private string currentTypeLevel;

	/// <summary>
	/// Water texture drift per second. Update doubles it and divides it differently for each water
	/// layer, so the layers move at different speeds.
	/// </summary>
	private Vector2 waterScrollVector = new Vector2(0.05f, -0.01f);

	private Vector2 offsetWater;

	private int oldDist;

	private int oldPos;

	private int myDist;

	private int myPos;

	private bool scrollManuel;

	private bool scrollWithBar;

	private Vector3 init;

	private Vector3 velocity;

	private GameObject fade;

	private bool inAnimation;

	/// <summary>
	/// Level table shared with parameterManager, keyed "lvl0" to "lvl"+(Count-1). Each entry is a
	/// Hashtable read here for linkto, typeLevel, islandPicture and scoreboardGoogle.
	/// </summary>
	private Hashtable hashLevel;

	private int totalStarsCollected;

	private string islandPressed;

	private Hashtable hashLinkto = new Hashtable();

	public Hashtable chemin = new Hashtable();

	private int idBateau;

	/// <summary>
	/// Input gate: Update returns early while this is false. It is set at the end of buildMap and
	/// cleared for the duration of each showInfo transition.
	/// </summary>
	private bool mapBuilded;

	private string currentSavedLevel;

	private bool boatMoving;

	private bool altarHere;

	private float initScroll;

	/// <summary>
	/// Slider position in the range -0.5..0.5. Camera x is lengthScroll*(lissage+0.5), so 0 gives
	/// 64.5 and -0.5 gives 0.
	/// </summary>
	private float lissage = -0.5f;

	private Vector3 lissageMap;

	private float lissageMapAuto;

	private float zVelocity;

	private float xAmortiVelocity;

	private float inDragX;

	private float oldPosX;

	private Vector3 posEnd;

	/// <summary>
	/// World width of the scrollable map. Free scrolling clamps camera x to [0, 129], and the
	/// slider maps onto this same span.
	/// </summary>
	private float lengthScroll = 129f;

	/// <summary>
	/// Signed inertia left after a drag ends. Each frame it is divided by 1.1 until its absolute
	/// value is at most 0.0001. At a bound it is halved and reversed, which makes the map bounce.
	/// </summary>
	private float magnitude;

	/// <summary>
	/// Furthest camera x allowed. checkBossKilled and animationNuage set it 2 units left of a cloud
	/// separator; it equals lengthScroll when locked levels are playable.
	/// </summary>
	private float maxScrollProgression;

	private bool modeTutorial;

	/// <summary>
	/// Selects the tutorial text key "phase"+phaseTuto in paramManager.hashTutorialMap. It stays 0
	/// for the first step.
	/// </summary>
	private int phaseTuto;

	private GameObject currentBubble;

	/// <summary>
	/// Tutorial steps. setTuto raises one of them from the saved tutoMapDone, closeTuto moves step
	/// 1 to step 2, and most input checks test them to block buttons and scrolling.
	/// </summary>
	private bool inTuto1;

	private bool inTuto2;

	private bool inTuto3;

	private bool inTuto4;

	private bool inTuto5;

	private int nbLevelDone;

	private int nbStars;

	/// <summary>
	/// threeStars, nbLevelDone and nbStars are totals gathered by buildMap over unlocked, non-altar
	/// levels that have at least one star.
	/// </summary>
	private int threeStars;

	/// <summary>
	/// Set from achievManager after the map is built and cleared by endShowingAchievement. While
	/// set, the home, play and leaderboard presses are ignored.
	/// </summary>
	private bool showingAchievement;

	private float xVelocity;

	private float smoothTime = 1f;

	private bool inZoom;

	private GameObject list;

	/// <summary>
	/// Set during tutorials and while the leaderboard is open. It stops island presses and releases
	/// from moving the boat.
	/// </summary>
	private bool boatBlocked;

	public int nbBossKilled;

	/// <summary>
	/// Either "libre" (free drag) or "slider". After release it picks which inertia branch of
	/// Update keeps the map moving.
	/// </summary>
	private string lastTypeScroll;

	/// <summary>
	/// While true, Update falls back to the local leaderboard once more than timeGC seconds have
	/// passed since initTimerGC. Both leaderboard coroutines clear it, so only one list is shown.
	/// </summary>
	private bool loadingScoreboard;

	public GameObject barriereNuage;

	public AudioClip[] sound;

	private Vector3 initMapClicPosition;

	private bool mapClicked;

	/// <summary>
	/// Level names waiting for the unlock animation. buildMap and refreshMap push to it, and
	/// animationUnlockLevel clears it after playing.
	/// </summary>
	private UnityScript.Lang.Array tabLevelToUnlock = new UnityScript.Lang.Array();

	/// <summary>
	/// Loaded from the saved "pos_nuage" stage index. checkBossKilled compares it with stage
	/// numbers 2..8 to tell whether the barrier has already been shown at the current stage.
	/// </summary>
	private int lastPosXNuage;

	private bool boatBubbleHere;

	/// <summary>
	/// Random choice from 0..2 (the integer Range excludes its max). It picks the animation and
	/// sound of the boat's speech bubble for this visit.
	/// </summary>
	private int selectedAnimationBoat;

	private bool levelLaunched;

	/// <summary>
	/// Camera position chosen by boatPosition. animationUnlockLevel pans back to it after visiting
	/// each newly unlocked island.
	/// </summary>
	private Vector3 initPosCamera;

	private bool inUnlockAnimation;

	private bool inNuageAnimation;

	private string idLeaderboardGoogle;

	public virtual void Awake()
	{
		// Both managers are found by object name and must exist in the scene before Awake runs, or
		// these lines throw.
		paramManager = (parameterManager)GameObject.Find("parameterManager").GetComponent(typeof(parameterManager));
		achievManager = (achievementManager)GameObject.Find("achievementManager").GetComponent(typeof(achievementManager));
		hashLevel = paramManager.hashLevel;
		// A new player (no saved level yet, coming from the story panel) starts at lvl0.
		currentSavedLevel = PlayerPrefs.GetString("currentSavedLevel", "lvl0");
		// The tutorial resumes only at fixed checkpoints. The saved level must have stars and
		// tutoMapDone must match that stage (0 at lvl1, 1 at lvl4, 2 at lvl7, 3 at lvl12).
		// canPlayLockedLevel turns every tutorial off.
		if (currentSavedLevel == "lvl1" && PlayerPrefs.GetInt("star_lvl1") > 0 && PlayerPrefs.GetInt("star_lvl2") == 0 && PlayerPrefs.GetInt("tutoMapDone") == 0 && !paramManager.canPlayLockedLevel)
		{
			modeTutorial = true;
		}
		else if (currentSavedLevel == "lvl4" && PlayerPrefs.GetInt("star_lvl4") > 0 && PlayerPrefs.GetInt("tutoMapDone") == 1 && PlayerPrefs.GetInt("lvl5_altar") == 0 && !paramManager.canPlayLockedLevel)
		{
			modeTutorial = true;
		}
		else if (currentSavedLevel == "lvl7" && PlayerPrefs.GetInt("star_lvl7") > 0 && PlayerPrefs.GetInt("tutoMapDone") == 2 && !paramManager.canPlayLockedLevel)
		{
			modeTutorial = true;
		}
		else if (currentSavedLevel == "lvl12" && PlayerPrefs.GetInt("star_lvl12") > 0 && PlayerPrefs.GetInt("tutoMapDone") == 3 && !paramManager.canPlayLockedLevel)
		{
			modeTutorial = true;
		}
		// Must be read before checkBossKilled, which compares it with the stage index to decide
		// whether to replay the cloud animation.
		lastPosXNuage = PlayerPrefs.GetInt("pos_nuage");
		selectedLevel = currentSavedLevel;
		// When locked levels are playable, the full map is scrollable and the barrier is not
		// repositioned. Otherwise checkBossKilled places it from the boss progress.
		if (paramManager.canPlayLockedLevel)
		{
			maxScrollProgression = lengthScroll;
		}
		else
		{
			checkBossKilled();
		}
		// Runs in both cases, so nbBossKilled is always refreshed from the saved stars.
		checkBossKilled2();
		// Destroys an object named "music" if one is present in the scene.
		GameObject music = GameObject.Find("music");
		if (music)
		{
			UnityEngine.Object.Destroy(music);
		}
		initWindTime = Time.time;
		initSeagulTime = Time.time;
		// Random extra delays are added to the base timers so wind and seagulls do not appear at a
		// fixed rhythm.
		additionnalWindTime = UnityEngine.Random.Range(0f, 2f);
		additionnalSeagulTime = UnityEngine.Random.Range(0f, 5f);
		// The first two levels are always marked unlocked, whatever the save holds.
		PlayerPrefs.SetInt("unlock_lvl0", 1);
		PlayerPrefs.SetInt("unlock_lvl1", 1);
		PlayerPrefs.SetInt("comeFrom", 3);
		selectedAnimationBoat = UnityEngine.Random.Range(0, 3);
	}

	/// <summary>
	/// Plays sound[id] once. Indices used here: 0 and 4 for boat moves, 1 for play, 3 for the
	/// altar, 5–6 for seagulls, 7 for home, 8 for clouds and 9 for unlocks.
	/// </summary>
	public virtual void playSound(int id)
	{
		GetComponent<AudioSource>().PlayOneShot(sound[id]);
	}

	public virtual IEnumerator animationNuage()
	{
		// This flag makes animationUnlockLevel wait until the barrier has finished moving.
		inNuageAnimation = true;
		yield return new WaitForSeconds(0.5f);
		barriereNuage.BroadcastMessage("initLeave");
		GetComponent<AudioSource>().PlayOneShot(sound[8]);
		yield return new WaitForSeconds(3f);
		// pos_nuage has already been advanced by checkBossKilled, so after the 3 s leave animation
		// the limit and the barrier jump to the new stage's separator.
		maxScrollProgression = tabLevelSeparateur[PlayerPrefs.GetInt("pos_nuage")].position.x - 2f;
		Vector3 cloudPos = barriereNuage.transform.localPosition;
		cloudPos.x = tabLevelSeparateur[PlayerPrefs.GetInt("pos_nuage")].position.x;
		barriereNuage.transform.localPosition = cloudPos;
		inNuageAnimation = false;
	}

	public virtual void checkBossKilled()
	{
		// No first boss stars yet: the barrier sits at separator 1, the scroll bar is lowered to y
		// -1 and stage 1 is saved.
		if (PlayerPrefs.GetInt("star_lvl12") < 1)
		{
			maxScrollProgression = tabLevelSeparateur[1].position.x - 2f;
			Vector3 cloudPos = barriereNuage.transform.localPosition;
			cloudPos.x = tabLevelSeparateur[1].position.x;
			barriereNuage.transform.localPosition = cloudPos;
			lastPosXNuage = (int)tabLevelSeparateur[1].position.x;
			Vector3 scrollPos = scrollBloc.transform.position;
			scrollPos.y = -1f;
			scrollBloc.transform.position = scrollPos;
			PlayerPrefs.SetInt("pos_nuage", 1);
		}
		// Each later block handles one stage k (bosses lvl12, 24, 35, 46, 57, 68, 79). If boss k-1
		// is beaten and boss k is not, the barrier belongs at separator k. For example,
		// star_lvl12>0 and star_lvl24=0 with saved pos_nuage 1 gives 1≠2, so the barrier starts at
		// separator 1, pos_nuage becomes 2 and animationNuage moves it; on the next visit it is
		// placed at separator 2 directly.
		if (PlayerPrefs.GetInt("star_lvl12") > 0 && PlayerPrefs.GetInt("star_lvl24") < 1)
		{
			// A matching stage index means the cloud animation was already played on an earlier
			// visit.
			if (lastPosXNuage == 2)
			{
				maxScrollProgression = tabLevelSeparateur[2].position.x - 2f;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[2].position.x;
				barriereNuage.transform.localPosition = cloudPos;
			}
			else
			{
				lastPosXNuage = (int)tabLevelSeparateur[2].position.x;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[1].position.x;
				barriereNuage.transform.localPosition = cloudPos;
				maxScrollProgression = tabLevelSeparateur[1].position.x - 2f;
				PlayerPrefs.SetInt("pos_nuage", 2);
				StartCoroutine_Auto(animationNuage());
			}
		}
		if (PlayerPrefs.GetInt("star_lvl24") > 0 && PlayerPrefs.GetInt("star_lvl35") < 1)
		{
			if (lastPosXNuage == 3)
			{
				maxScrollProgression = tabLevelSeparateur[3].position.x - 2f;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[3].position.x;
				barriereNuage.transform.localPosition = cloudPos;
			}
			else
			{
				lastPosXNuage = (int)tabLevelSeparateur[3].position.x;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[2].position.x;
				barriereNuage.transform.localPosition = cloudPos;
				maxScrollProgression = tabLevelSeparateur[2].position.x - 2f;
				PlayerPrefs.SetInt("pos_nuage", 3);
				StartCoroutine_Auto(animationNuage());
			}
		}
		if (PlayerPrefs.GetInt("star_lvl35") > 0 && PlayerPrefs.GetInt("star_lvl46") < 1)
		{
			if (lastPosXNuage == 4)
			{
				maxScrollProgression = tabLevelSeparateur[4].position.x - 2f;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[4].position.x;
				barriereNuage.transform.localPosition = cloudPos;
			}
			else
			{
				lastPosXNuage = (int)tabLevelSeparateur[4].position.x;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[3].position.x;
				barriereNuage.transform.localPosition = cloudPos;
				maxScrollProgression = tabLevelSeparateur[3].position.x - 2f;
				PlayerPrefs.SetInt("pos_nuage", 4);
				StartCoroutine_Auto(animationNuage());
			}
		}
		if (PlayerPrefs.GetInt("star_lvl46") > 0 && PlayerPrefs.GetInt("star_lvl57") < 1)
		{
			if (lastPosXNuage == 5)
			{
				maxScrollProgression = tabLevelSeparateur[5].position.x - 2f;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[5].position.x;
				barriereNuage.transform.localPosition = cloudPos;
			}
			else
			{
				lastPosXNuage = (int)tabLevelSeparateur[5].position.x;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[4].position.x;
				barriereNuage.transform.localPosition = cloudPos;
				maxScrollProgression = tabLevelSeparateur[4].position.x - 2f;
				PlayerPrefs.SetInt("pos_nuage", 5);
				StartCoroutine_Auto(animationNuage());
			}
		}
		if (PlayerPrefs.GetInt("star_lvl57") > 0 && PlayerPrefs.GetInt("star_lvl68") < 1)
		{
			if (lastPosXNuage == 6)
			{
				maxScrollProgression = tabLevelSeparateur[6].position.x - 2f;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[6].position.x;
				barriereNuage.transform.localPosition = cloudPos;
			}
			else
			{
				lastPosXNuage = (int)tabLevelSeparateur[6].position.x;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[5].position.x;
				barriereNuage.transform.localPosition = cloudPos;
				maxScrollProgression = tabLevelSeparateur[5].position.x - 2f;
				PlayerPrefs.SetInt("pos_nuage", 6);
				StartCoroutine_Auto(animationNuage());
			}
		}
		if (PlayerPrefs.GetInt("star_lvl68") > 0 && PlayerPrefs.GetInt("star_lvl79") < 1)
		{
			if (lastPosXNuage == 7)
			{
				maxScrollProgression = tabLevelSeparateur[7].position.x - 2f;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[7].position.x;
				barriereNuage.transform.localPosition = cloudPos;
			}
			else
			{
				lastPosXNuage = (int)tabLevelSeparateur[7].position.x;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[6].position.x;
				barriereNuage.transform.localPosition = cloudPos;
				maxScrollProgression = tabLevelSeparateur[6].position.x - 2f;
				PlayerPrefs.SetInt("pos_nuage", 7);
				StartCoroutine_Auto(animationNuage());
			}
		}
		// Last stage has no upper boss check, so the barrier stays at separator 8 once lvl79 has
		// stars.
		if (PlayerPrefs.GetInt("star_lvl79") > 0)
		{
			if (lastPosXNuage == 8)
			{
				maxScrollProgression = tabLevelSeparateur[8].position.x - 2f;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[8].position.x;
				barriereNuage.transform.localPosition = cloudPos;
			}
			else
			{
				lastPosXNuage = (int)tabLevelSeparateur[8].position.x;
				Vector3 cloudPos = barriereNuage.transform.localPosition;
				cloudPos.x = tabLevelSeparateur[7].position.x;
				barriereNuage.transform.localPosition = cloudPos;
				maxScrollProgression = tabLevelSeparateur[7].position.x - 2f;
				PlayerPrefs.SetInt("pos_nuage", 8);
				StartCoroutine_Auto(animationNuage());
			}
		}
	}

	/// <summary>
	/// Later checks overwrite earlier ones, so nbBossKilled ends as the stage of the highest beaten
	/// boss level rather than a count. star_lvl24&gt;0 alone gives 2, and it keeps its prior value
	/// when none has stars.
	/// </summary>
	public virtual void checkBossKilled2()
	{
		if (PlayerPrefs.GetInt("star_lvl12") > 0)
		{
			nbBossKilled = 1;
		}
		if (PlayerPrefs.GetInt("star_lvl24") > 0)
		{
			nbBossKilled = 2;
		}
		if (PlayerPrefs.GetInt("star_lvl35") > 0)
		{
			nbBossKilled = 3;
		}
		if (PlayerPrefs.GetInt("star_lvl46") > 0)
		{
			nbBossKilled = 4;
		}
		if (PlayerPrefs.GetInt("star_lvl57") > 0)
		{
			nbBossKilled = 5;
		}
		if (PlayerPrefs.GetInt("star_lvl68") > 0)
		{
			nbBossKilled = 6;
		}
		if (PlayerPrefs.GetInt("star_lvl79") > 0)
		{
			nbBossKilled = 7;
		}
		if (PlayerPrefs.GetInt("star_lvl89") > 0)
		{
			nbBossKilled = 8;
		}
	}

	public virtual void checkCurrentMap()
	{
		// Shows in txtLevel the 1-based section whose separators i and i+1 enclose camera x. For
		// example, x between separator 2 and 3 shows "3". Beyond the last separator the text is
		// left unchanged.
		for (int i = 0; i < tabLevelSeparateur.Length; i++)
		{
			// The final separator has no successor, so it is skipped to keep i+1 in range.
			if (i >= tabLevelSeparateur.Length - 1)
			{
				continue;
			}
			if (transform.position.x >= tabLevelSeparateur[i].position.x && transform.position.x < tabLevelSeparateur[i + 1].position.x)
			{
				txtLevel.text = (i + 1) + string.Empty;
			}
		}
	}

	public virtual void Start()
	{
		// Sums star_lvl0 to star_lvl(N-1); a missing key reads as 0.
		for (int i = 0; i < hashLevel.Count; i++)
		{
			totalStarsCollected += PlayerPrefs.GetInt("star_lvl" + i);
		}
		StartCoroutine_Auto(buildMap());
	}

	/// <summary>
	/// Callback for an altar popup closed without using it. It lets the boat move again and clears
	/// altarHere so Update accepts input.
	/// </summary>
	public virtual void altarClosed()
	{
		bateau.SendMessage("enableMove");
		boatBlocked = false;
		levelLaunched = false;
		altarHere = false;
	}

	/// <summary>
	/// Callback for an altar that has been used. Its completion is saved, its island texture
	/// switches to closeAltar, play is stopped, and refreshMap unlocks levels that depend on it.
	/// The step-3 tutorial ends here.
	/// </summary>
	public virtual void altarClosedAndLock()
	{
		bateau.SendMessage("enableMove");
		boatBlocked = false;
		levelLaunched = false;
		PlayerPrefs.SetInt(selectedLevel + "_altar", 1);
		GameObject island = GameObject.Find("ile_" + selectedLevel);
		foreach (Transform child in island.transform)
		{
			if (child.name == "imgIsland")
			{
				child.renderer.material.mainTexture = closeAltar;
			}
		}
		btPlay.transform.parent.gameObject.SendMessage("setStop", true);
		StartCoroutine_Auto(refreshMap());
		if (inTuto3)
		{
			bateau.SendMessage("enableMove");
			inTuto3 = false;
			modeTutorial = false;
			boatBlocked = false;
		}
		altarHere = false;
	}

	public virtual IEnumerator refreshMap()
	{
		// Queues each still-locked level whose linkto altar is done. For each match it waits 1.5 s
		// and starts animationUnlockLevel, which skips entries already unlocked by an earlier run.
		int nb = hashLevel.Count;
		int i = 0;
		while (i < nb)
		{
			Hashtable currentIsland = (Hashtable)hashLevel["lvl" + i];
			string linkto = (string)currentIsland["linkto"];
			if (PlayerPrefs.GetInt(linkto + "_altar") > 0 && PlayerPrefs.GetInt("unlock_lvl" + i) == 0)
			{
				tabLevelToUnlock.Push("lvl" + i);
				inUnlockAnimation = true;
				yield return new WaitForSeconds(1.5f);
				StartCoroutine_Auto(animationUnlockLevel());
			}
			i++;
		}
	}

	public virtual IEnumerator buildMap()
	{
		int nb = hashLevel.Count;
		int i = 0;
		while (i < nb)
		{
			Hashtable currentIsland = (Hashtable)hashLevel["lvl" + i];
			string linkto = (string)currentIsland["linkto"];
			string typeLevel = (string)currentIsland["typeLevel"];
			string islandPicture = (string)currentIsland["islandPicture"];
			// Both objects are found before either is renamed. The island becomes "ile_lvl"+i and
			// its badge takes "lvl"+i, so later lookups by level name (boatPosition, clicks,
			// showInfo) return the badge.
			GameObject islandElement = GameObject.Find("lvl" + i);
			GameObject PastilleIslandElement = GameObject.Find("pastillelvl" + i);
			PastilleIslandElement.name = "lvl" + i;
			islandElement.name = "ile_lvl" + i;
			// Creates the unlock key so later reads see an explicit 0.
			if (!PlayerPrefs.HasKey("unlock_lvl" + i))
			{
				PlayerPrefs.SetInt("unlock_lvl" + i, 0);
			}
			Texture2D texIle = (Texture2D)Resources.Load("map/island/" + islandPicture, typeof(Texture2D));
			// Falls back to a default island image when islandPicture names no resource.
			if (texIle == null)
			{
				texIle = (Texture2D)Resources.Load("map/island/mediumisland_1", typeof(Texture2D));
			}
			bool locked;
			// The prerequisite is met if linkto has stars, its altar is used, it is "null" or
			// "lvl0", or locked levels are playable.
			if (PlayerPrefs.GetInt("star_" + linkto) > 0 || PlayerPrefs.GetInt(linkto + "_altar") > 0 || linkto == "null" || linkto == "lvl0" || paramManager.canPlayLockedLevel)
			{
				// Reachable but not yet marked unlocked: the badge shows as locked with no
				// collider, and the level is queued for the unlock animation. For example, first
				// clearing lvl3 (unlock_lvl3=1, star_lvl3>0) with lvl4 linked to it and
				// unlock_lvl4=0 queues lvl4.
				if (PlayerPrefs.GetInt("unlock_" + linkto) == 1 && PlayerPrefs.GetInt("unlock_lvl" + i) == 0 && PlayerPrefs.GetInt("star_" + linkto) > 0 || PlayerPrefs.GetInt("unlock_" + linkto) == 1 && PlayerPrefs.GetInt("unlock_lvl" + i) == 0 && PlayerPrefs.GetInt(linkto + "_altar") > 0)
				{
					UnityEngine.Object.Destroy(PastilleIslandElement.GetComponent(typeof(Collider)));
					foreach (Transform elements in PastilleIslandElement.transform)
					{
						if (elements.name == "gfxpastille")
						{
							elements.renderer.material.mainTexture = pastilleLock;
							tabLevelToUnlock.Push("lvl" + i);
						}
					}
					foreach (Transform elements in islandElement.transform)
					{
						if (elements.name == "imgIsland")
						{
							elements.renderer.material.mainTexture = texIle;
							UnityEngine.Object.Destroy(elements.gameObject.GetComponent(typeof(Collider)));
						}
					}
				}
				// A queued island still counts as unlocked for textures and stars, but stays
				// unclickable until animationUnlockLevel adds colliders.
				locked = false;
			}
			else
			{
				locked = true;
				UnityEngine.Object.Destroy(PastilleIslandElement.GetComponent(typeof(Collider)));
				foreach (Transform elements in PastilleIslandElement.transform)
				{
					if (elements.name == "gfxpastille")
					{
						elements.renderer.material.mainTexture = pastilleLock;
					}
				}
			}
			// The "new" marker is persisted and is redrawn on every visit until showInfo opens
			// that level.
			if (PlayerPrefs.GetInt("newPanel_lvl" + i) > 0)
			{
				GameObject newNodePop = (GameObject)UnityEngine.Object.Instantiate(new_bottom, new Vector3(PastilleIslandElement.transform.position.x, PastilleIslandElement.transform.position.y + 0.55f, -9f), Quaternion.identity);
				newNodePop.name = "new_lvl" + i;
			}
			foreach (Transform elements in islandElement.transform)
			{
				if (elements.name == "imgIsland")
				{
					elements.renderer.material.mainTexture = texIle;
					if (locked)
					{
						UnityEngine.Object.Destroy(elements.gameObject.GetComponent(typeof(Collider)));
					}
					// A shop island whose altar has been used shows the closeAltar texture instead
					// of its picture.
					if (islandPicture == "shop_island")
					{
						int lockedAltar = PlayerPrefs.GetInt("lvl" + i + "_altar");
						if (lockedAltar == 1)
						{
							elements.renderer.material.mainTexture = closeAltar;
						}
					}
				}
				if (elements.name == "nbStar")
				{
					UnityEngine.Object.Destroy(elements.gameObject);
				}
				// Only the child named "stars" goes on to the star display.
				if (!(elements.name == "stars"))
				{
					continue;
				}
				if (!locked)
				{
					int idStar = PlayerPrefs.GetInt("star_lvl" + i);
					if (idStar > 0 && typeLevel != "altar")
					{
						if (idStar >= 3)
						{
							threeStars++;
						}
						nbLevelDone++;
						nbStars += idStar;
						// Star count n picks stars[n-1], so 1 star uses stars[0]. Altars never
						// show stars.
						elements.renderer.material.mainTexture = stars[idStar - 1];
					}
					else
					{
						elements.renderer.enabled = false;
					}
				}
				else
				{
					elements.renderer.enabled = false;
				}
			}
			i++;
		}
		// Runs after the loop because it looks up the renamed badge of the saved level.
		boatPosition();
		GameObject.Find("fondu").SendMessage("fadeOut");
		// Forced so the info panel fills even though the saved level is already selected.
		StartCoroutine_Auto(showInfo(currentSavedLevel, true));
		if (modeTutorial)
		{
			setTuto();
		}
		showingAchievement = achievManager.showAchievementDoneInPrevGame();
		// Newly reachable levels play sound 9, then the unlock animation starts 1.2 s later.
		// inUnlockAnimation blocks input during that time.
		if (tabLevelToUnlock.length > 0)
		{
			GetComponent<AudioSource>().PlayOneShot(sound[9]);
			inUnlockAnimation = true;
			yield return new WaitForSeconds(1.2f);
			StartCoroutine_Auto(animationUnlockLevel());
		}
		// Input opens only after any unlock delay has elapsed.
		mapBuilded = true;
	}

	public virtual IEnumerator bulle_bateau()
	{
		// The boat bubble shows only when something is being unlocked: animation 0 for 2 s,
		// animation 1 for 0.5 s, then hidden.
		if (tabLevelToUnlock.length > 0)
		{
			bulleBateau.SendMessage("setAnimation", 0);
			bulleBateau.renderer.enabled = true;
			yield return new WaitForSeconds(2f);
			bulleBateau.SendMessage("setAnimation", 1);
			yield return new WaitForSeconds(0.5f);
			bulleBateau.renderer.enabled = false;
		}
	}

	public virtual IEnumerator animationUnlockLevel()
	{
		// Polls every frame so unlocks never overlap the cloud barrier moving.
		while (inNuageAnimation)
		{
			yield return null;
		}
		StartCoroutine_Auto(bulle_bateau());
		for (int i = 0; i < tabLevelToUnlock.length; i++)
		{
			// Skips entries already unlocked, so refreshMap starting this coroutine more than once
			// does not repeat work.
			if (PlayerPrefs.GetInt("unlock_" + tabLevelToUnlock[i]) >= 1)
			{
				continue;
			}
			GameObject ob = GameObject.Find((string)tabLevelToUnlock[i]);
			GameObject islandElement = GameObject.Find("ile_" + tabLevelToUnlock[i]);
			// Pans the camera to the badge and spawns a pop effect at a third of its prefab scale.
			iTween.MoveTo(gameObject, iTween.Hash("x", ob.transform.position.x, "easeType", "easeInOutSine", "time", 0.5f));
			GameObject obShine = (GameObject)UnityEngine.Object.Instantiate(popNode, new Vector3(ob.transform.position.x, ob.transform.position.y + 0.03f, -0.1f), Quaternion.identity);
			obShine.transform.localScale /= 3f;
			yield return new WaitForSeconds(0.1f);
			// Adding the box colliders is what makes the badge (0.4 wide) and the island image
			// (0.5 wide) clickable again.
			BoxCollider col = (BoxCollider)ob.AddComponent(typeof(BoxCollider));
			col.size = new Vector3(0.4f, 0.4f, 0.1f);
			foreach (Transform elements in ob.transform)
			{
				if (elements.name == "gfxpastille")
				{
					elements.renderer.material.mainTexture = pastilleUnlock;
				}
			}
			foreach (Transform elements in islandElement.transform)
			{
				if (elements.name == "imgIsland")
				{
					BoxCollider colIsland = (BoxCollider)elements.gameObject.AddComponent(typeof(BoxCollider));
					colIsland.size = new Vector3(0.5f, 0.5f, 0.01f);
				}
			}
			GameObject newNodePop = (GameObject)UnityEngine.Object.Instantiate(new_bottom, new Vector3(ob.transform.position.x, ob.transform.position.y + 0.55f, -9f), Quaternion.identity);
			newNodePop.name = "new_" + tabLevelToUnlock[i];
			// Both flags are saved, so buildMap treats the level as unlocked and marked "new" from
			// the next visit on.
			PlayerPrefs.SetInt("newPanel_" + tabLevelToUnlock[i], 1);
			PlayerPrefs.SetInt("unlock_" + tabLevelToUnlock[i], 1);
			yield return new WaitForSeconds(1.5f);
		}
		iTween.MoveTo(gameObject, iTween.Hash("x", initPosCamera.x, "easeType", "easeInOutSine", "time", 0.5f));
		yield return new WaitForSeconds(0.5f);
		// After the return pan the tween is stopped and x is snapped, so the camera lands exactly
		// on initPosCamera.
		iTween.Stop(gameObject);
		Vector3 camPos = transform.position;
		camPos.x = initPosCamera.x;
		transform.position = camPos;
		inUnlockAnimation = false;
		tabLevelToUnlock.Clear();
	}

	public virtual void endShowingAchievement()
	{
		showingAchievement = false;
	}

	public virtual string textSplitter(string t)
	{
		// Turns each '|' into a line break; for example "A|B|C" becomes "A\nB\nC". Text with no
		// '|' is returned unchanged.
		string[] parts = t.Split("|".ToCharArray());
		string result;
		if (parts.Length > 1)
		{
			// Starting from null works because concatenating null with a string yields the string.
			string joined = null;
			for (int i = 0; i < parts.Length; i++)
			{
				if (i > 0)
				{
					joined = joined + ("\n" + parts[i]);
				}
				else
				{
					joined = joined + parts[i];
				}
			}
			result = joined;
		}
		else
		{
			result = t;
		}
		return result;
	}

	public virtual void setTuto()
	{
		// tutoMapDone 0 starts step 1 with phase 0, 1 starts step 3 (phase 2), 2 starts step 4
		// (phase 3) and 3 starts step 5 (phase 4).
		if (PlayerPrefs.GetInt("tutoMapDone") == 0)
		{
			inTuto1 = true;
			flecheTuto1.SetActive(true);
		}
		else if (PlayerPrefs.GetInt("tutoMapDone") == 1)
		{
			inTuto3 = true;
			phaseTuto = 2;
			flecheTuto3.SetActive(true);
		}
		else if (PlayerPrefs.GetInt("tutoMapDone") == 2)
		{
			inTuto4 = true;
			phaseTuto = 3;
		}
		else if (PlayerPrefs.GetInt("tutoMapDone") == 3)
		{
			inTuto5 = true;
			phaseTuto = 4;
		}
		// The bubble is created above the view at y 1.15 and slides to 0.96. Its close button is
		// hidden, so it is advanced by closeTuto when the required island is tapped.
		currentBubble = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/bulleUp", typeof(GameObject)), new Vector3(0.5f, 1.15f, 300f), Quaternion.identity);
		foreach (Transform child in currentBubble.transform)
		{
			if (child.name == "texte")
			{
				child.guiText.text = textSplitter((string)paramManager.hashTutorialMap["phase" + phaseTuto]);
			}
			else if (child.name == "btClose")
			{
				child.guiTexture.enabled = false;
			}
		}
		iTween.MoveTo(currentBubble, iTween.Hash("y", 0.96f, "easeType", "easeOutSine", "time", 0.3f));
	}

	public virtual IEnumerator closeTuto()
	{
		// Step 1 moves to step 2: the bubble hides, the boat is blocked, the arrow is placed over
		// the play button and the phase 1 text slides back in.
		if (inTuto1)
		{
			flecheTuto1.SetActive(false);
			phaseTuto = 1;
			inTuto1 = false;
			inTuto2 = true;
			iTween.MoveTo(currentBubble, iTween.Hash("y", 1.15f, "easeType", "easeOutSine", "time", 0.3f));
			boatBlocked = true;
			yield return new WaitForSeconds(0.3f);
			bateau.SendMessage("disableMove");
			Vector3 arrowPos = flecheTuto2.transform.position;
			arrowPos.y = 0.248f;
			flecheTuto2.transform.position = arrowPos;
			arrowPos = flecheTuto2.transform.position;
			arrowPos.x = btPlay.transform.position.x;
			flecheTuto2.transform.position = arrowPos;
			foreach (Transform child in currentBubble.transform)
			{
				if (child.name == "texte")
				{
					child.guiText.text = textSplitter((string)paramManager.hashTutorialMap["phase" + phaseTuto]);
				}
			}
			iTween.MoveTo(currentBubble, iTween.Hash("y", 0.96f, "easeType", "easeOutSine", "time", 0.3f));
		}
		else if (inTuto3)
		{
			boatBlocked = true;
			yield return new WaitForSeconds(0.2f);
			bateau.SendMessage("disableMove");
		}
		else if (inTuto4)
		{
			iTween.MoveTo(currentBubble, iTween.Hash("y", 1.15f, "easeType", "easeOutSine", "time", 0.3f));
			yield return new WaitForSeconds(0.3f);
			PlayerPrefs.SetInt("tutoMapDone", 3);
			UnityEngine.Object.Destroy(currentBubble);
			inTuto4 = false;
		}
		else if (inTuto5)
		{
			iTween.MoveTo(currentBubble, iTween.Hash("y", 1.15f, "easeType", "easeOutSine", "time", 0.3f));
			yield return new WaitForSeconds(0.3f);
			PlayerPrefs.SetInt("tutoMapDone", 4);
			UnityEngine.Object.Destroy(currentBubble);
			inTuto5 = false;
		}
	}

	public virtual IEnumerator launchLevelStory(string str)
	{
		// Same zoom-and-fade as launchLevel, but the fade leads to "storyPanel" and no lvl0 or
		// altar checks are made.
		bateau.SendMessage("disableMove");
		inAnimation = true;
		PlayerPrefs.SetString("typeLevel", str);
		PlayerPrefs.SetString("currentSavedLevel", str);
		GameObject island = GameObject.Find("ile_" + str);
		Vector3 pos = default(Vector3);
		foreach (Transform child in island.transform)
		{
			if (child.name == "imgIsland")
			{
				pos = child.position;
			}
		}
		GameObject fadeIn = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/fonduIn", typeof(GameObject)), new Vector3(0.5f, 0.5f, 5000f), Quaternion.identity);
		iTween.MoveTo(gameObject, iTween.Hash("x", pos.x, "y", pos.y - 0.32f, "easeType", "easeOutSine", "time", 0.5f));
		// Zooms toward size 1 by SmoothDamp. The fade is sent once, when the size first drops
		// below 1.2, and inZoom guards against repeating it.
		while (Camera.main.orthographicSize > 0.9f)
		{
			Camera.main.orthographicSize = Mathf.SmoothDamp(Camera.main.orthographicSize, 1f, ref xVelocity, smoothTime);
			if (!inZoom && !(Camera.main.orthographicSize >= 1.2f))
			{
				fadeIn.SendMessage("fadeIn", "storyPanel");
				inZoom = true;
			}
			yield return null;
		}
	}

	public virtual IEnumerator launchLevel(string str)
	{
		// lvl0 is launched through launchLevelStory instead.
		if (selectedLevel == "lvl0")
		{
			yield break;
		}
		if (currentTypeLevel != "altar")
		{
			bateau.SendMessage("disableMove");
			inAnimation = true;
			// Saves the launched level name under both keys before the fade leaves the scene.
			PlayerPrefs.SetString("typeLevel", str);
			PlayerPrefs.SetString("currentSavedLevel", str);
			GameObject island = GameObject.Find("ile_" + str);
			Vector3 pos = default(Vector3);
			foreach (Transform child in island.transform)
			{
				if (child.name == "imgIsland")
				{
					pos = child.position;
				}
			}
			GameObject fadeIn = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/fonduIn", typeof(GameObject)), new Vector3(0.5f, 0.5f, 5000f), Quaternion.identity);
			// Moves the camera onto the island image with a -0.32 y offset while zooming in.
			iTween.MoveTo(gameObject, iTween.Hash("x", pos.x, "y", pos.y - 0.32f, "easeType", "easeOutSine", "time", 0.5f));
			while (Camera.main.orthographicSize > 0.9f)
			{
				Camera.main.orthographicSize = Mathf.SmoothDamp(Camera.main.orthographicSize, 1f, ref xVelocity, smoothTime);
				if (!inZoom && !(Camera.main.orthographicSize >= 1.2f))
				{
					fadeIn.SendMessage("fadeIn", "game");
					inZoom = true;
				}
				yield return null;
			}
		}
		else if (PlayerPrefs.GetInt(str + "_altar") < 1)
		{
			bateau.SendMessage("disableMove");
			GameObject obAltar = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/UI/altar", typeof(GameObject)), new Vector3(0.5f, 1.5f, 0f), Quaternion.identity);
			obAltar.SendMessage("init", modeTutorial);
			yield return new WaitForSeconds(0.1f);
			iTween.MoveTo(obAltar, iTween.Hash("y", 0.5f, "easeType", "EaseOutSine", "time", 0.3f));
			altarHere = true;
			yield return new WaitForSeconds(0.3f);
			playSound(3);
		}
	}

	public virtual void boatPosition()
	{
		// Finds the badge named after the saved level and places the boat on it, with the arrow
		// 0.5 above.
		GameObject currentNode = GameObject.Find(currentSavedLevel);
		Vector3 boatPos = bateau.transform.position;
		boatPos.x = currentNode.transform.position.x;
		bateau.transform.position = boatPos;
		boatPos = bateau.transform.position;
		boatPos.y = currentNode.transform.position.y;
		bateau.transform.position = boatPos;
		Vector3 flechePos = fleche.transform.position;
		flechePos.x = currentNode.transform.position.x;
		fleche.transform.position = flechePos;
		flechePos = fleche.transform.position;
		flechePos.y = 0.5f + currentNode.transform.position.y;
		fleche.transform.position = flechePos;
		// Centres the camera just right of the boat. For boat x 20, lissage=(20+1)/129-0.5≈-0.337
		// and camera x=129*(lissage+0.5)=21.
		lissage = (bateau.transform.position.x + 1f) / lengthScroll - 0.5f;
		Vector3 camPos = transform.position;
		camPos.x = lengthScroll * (lissage + 0.5f);
		transform.position = camPos;
		// Past the barrier limit, the camera is pinned 0.05 short of it and lissage is recomputed
		// from that x so the slider agrees.
		if (transform.position.x >= maxScrollProgression)
		{
			camPos = transform.position;
			camPos.x = maxScrollProgression - 0.05f;
			transform.position = camPos;
			lissage = transform.position.x / lengthScroll - 0.5f;
		}
		initPosCamera = transform.position;
		Vector3 sliderPos = btSlider.transform.localPosition;
		sliderPos.x = lissage;
		btSlider.transform.localPosition = sliderPos;
		checkCurrentMap();
	}

	public virtual void wind()
	{
		// Waits windBaseTimer plus a random 0..2 s between gusts, then spawns one within ±1.5 of
		// the camera at z -5.
		if (!(Time.time - initWindTime > windBaseTimer + additionnalWindTime))
		{
			return;
		}
		Vector3 position = transform.position;
		UnityEngine.Object.Instantiate(windObject, new Vector3(position.x + UnityEngine.Random.Range(-1.5f, 1.5f), position.y + UnityEngine.Random.Range(-1.5f, 1.5f), -5f), Quaternion.identity);
		initWindTime = Time.time;
		additionnalWindTime = UnityEngine.Random.Range(0f, 2f);
	}

	public virtual IEnumerator seagul()
	{
		// Started every frame by Update. It ends at once unless the interval has passed and no
		// seagull is flying; seagulHere prevents overlapping flights.
		if (Time.time - initSeagulTime > seagulBaseTimer + additionnalSeagulTime && !seagulHere)
		{
			seagulHere = true;
			Vector3 posSeagul = transform.position;
			int side = UnityEngine.Random.Range(0, 2);
			GameObject obSeagul = null;
			// Side 0 enters from the lower left and moves 4 right to y 3.5. Side 1 mirrors it by
			// flipping x scale and moving left.
			if (side == 0)
			{
				obSeagul = (GameObject)UnityEngine.Object.Instantiate(seagulObject, new Vector3(posSeagul.x - 3f, posSeagul.y - 3f, -7f), Quaternion.identity);
				iTween.MoveTo(obSeagul, iTween.Hash("x", obSeagul.transform.position.x + 4f, "y", 3.5f, "easeType", "linear", "time", 2));
			}
			else
			{
				obSeagul = (GameObject)UnityEngine.Object.Instantiate(seagulObject, new Vector3(posSeagul.x + 3f, posSeagul.y - 3f, -7f), Quaternion.identity);
				Vector3 seagulScale = obSeagul.transform.localScale;
				seagulScale.x = obSeagul.transform.localScale.x * -1f;
				obSeagul.transform.localScale = seagulScale;
				iTween.MoveTo(obSeagul, iTween.Hash("x", obSeagul.transform.position.x - 4f, "y", 3.5f, "easeType", "linear", "time", 2));
			}
			yield return new WaitForSeconds(0.2f);
			playSound(UnityEngine.Random.Range(5, 7));
			yield return new WaitForSeconds(1.8f);
			initSeagulTime = Time.time;
			// The next seagull waits seagulBaseTimer plus a random 0..10 s.
			additionnalSeagulTime = UnityEngine.Random.Range(0f, 10f);
			seagulHere = false;
			UnityEngine.Object.Destroy(obSeagul);
		}
	}

	public virtual IEnumerator boatMoveSound()
	{
		yield return new WaitForSeconds(0.3f);
		playSound(4);
	}

	public virtual void Update()
	{
		// Water offsets build up continuously; negated or divided copies give each layer its own
		// direction and speed.
		offsetWater += waterScrollVector * (Time.deltaTime * 2f);
		water.renderer.material.SetTextureOffset("_MainTex", offsetWater / 2f);
		water2.renderer.material.SetTextureOffset("_MainTex", -offsetWater / 2f);
		water3.renderer.material.SetTextureOffset("_MainTex", offsetWater / 4f);
		water4.renderer.material.SetTextureOffset("_MainTex", -offsetWater / 3f);
		water5.renderer.material.SetTextureOffset("_MainTex", offsetWater / 4f);
		wind();
		StartCoroutine_Auto(seagul());
		// Scenery keeps animating, but input waits for the unlock animation, the map build and any
		// open altar.
		if (inUnlockAnimation)
		{
			return;
		}
		if (!mapBuilded || altarHere)
		{
			return;
		}
		if (loadingScoreboard && !(Time.time - initTimerGC <= timeGC))
		{
			StartCoroutine_Auto(showLeaderBoardWithoutGC());
			loadingScoreboard = false;
		}
		// Escape behaves as a home press, fading to "intro", except during tutorials.
		if (Input.GetKeyDown(KeyCode.Escape) && !inTuto1 && !inTuto2 && !inTuto3 && !inTuto4 && !inTuto5)
		{
			onHome = false;
			playSound(7);
			StartCoroutine_Auto(buttonAnimation(btHome));
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		// Buttons work as press-then-release: a press over a button only sets its "on" flag, and
		// the action runs on release over the same button.
		if (Input.GetMouseButtonDown(0) && !inAnimation)
		{
			initMapClicPosition = Input.mousePosition;
			mapClicked = true;
			if (btHome.guiTexture.HitTest(Input.mousePosition) && !onHome && !inTuto1 && !inTuto2 && !inTuto3 && !inTuto4 && !inTuto5 && !showingAchievement)
			{
				onHome = true;
				return;
			}
			if (btPlay.guiTexture.HitTest(Input.mousePosition) && !onPlay && !inTuto1 && !showingAchievement && !classementOpen && !boatBubbleHere)
			{
				// During step 3 the play button responds only when lvl5 is selected.
				if (inTuto3)
				{
					if (selectedLevel == "lvl5")
					{
						onPlay = true;
					}
				}
				else
				{
					onPlay = true;
				}
				return;
			}
			if (classement.guiTexture.HitTest(Input.mousePosition) && !onClassement && !inTuto1 && !inTuto2 && !inTuto3 && !inTuto4 && !inTuto5 && !showingAchievement && selectedLevel != "lvl0" && currentTypeLevel != "altar" && !loadingScoreboard && !boatBubbleHere)
			{
				onClassement = true;
				return;
			}
			if (btSlider.guiTexture.HitTest(Input.mousePosition) && !onSlider && !inTuto1 && !inTuto2 && !inTuto3 && !inTuto4 && !inTuto5 && !classementOpen && !boatBubbleHere)
			{
				onSlider = true;
				lastTypeScroll = "slider";
				magnitude = 0f;
				// initScroll keeps the offset between the grab point and the slider, so the slider
				// does not jump to the finger.
				Vector3 viewportPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
				lissage = btSlider.transform.localPosition.x;
				initScroll = btSlider.transform.position.x - viewportPoint.x;
				scrollWithBar = true;
				return;
			}
			if (Physics.Raycast(ray, out hit, 100f) && !inTuto2 && !boatBlocked && !boatBubbleHere)
			{
				string hitName = hit.collider.name;
				if (hitName == "gfxBateau")
				{
					return;
				}
				// Clicking an island image is treated as clicking its badge, using the id from its
				// parent's ile component.
				if (hitName == "imgIsland")
				{
					int id = ((ile)hit.collider.gameObject.transform.parent.gameObject.GetComponent(typeof(ile))).getID();
					hitName = "lvl" + id;
				}
				// Step 1 accepts only lvl2 and step 3 only lvl5; other islands are not recorded.
				if (inTuto1)
				{
					if (hitName == "lvl2")
					{
						islandPressed = hitName;
					}
				}
				else if (inTuto3)
				{
					if (hitName == "lvl5")
					{
						islandPressed = hitName;
					}
				}
				else
				{
					islandPressed = hitName;
				}
			}
			else if (!inTuto1 && !inTuto2 && !inTuto3 && !classementOpen && !boatBubbleHere)
			{
				lastTypeScroll = "libre";
				init = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				lissageMap = transform.position;
				magnitude = 0f;
				scrollManuel = true;
				bateau.SendMessage("disableMove");
			}
		}
		else if (Input.GetMouseButtonUp(0) && !inAnimation)
		{
			mapClicked = false;
			// Any release dismisses an open boat bubble and is consumed by it.
			if (boatBubbleHere)
			{
				boatBubbleHere = false;
				UnityEngine.Object.Destroy(boatBubbleObject);
				return;
			}
			if (btHome.guiTexture.HitTest(Input.mousePosition) && onHome && !inTuto1 && !inTuto2 && !inTuto3 && !inTuto4 && !inTuto5)
			{
				onHome = false;
				playSound(7);
				StartCoroutine_Auto(buttonAnimation(btHome));
				return;
			}
			if (btPlay.guiTexture.HitTest(Input.mousePosition) && onPlay && !inTuto1 && !classementOpen && !boatBubbleHere)
			{
				onPlay = false;
				// A used altar cannot be launched again from the play button.
				if (currentTypeLevel == "altar" && PlayerPrefs.GetInt(selectedLevel + "_altar") > 0)
				{
					return;
				}
				levelLaunched = true;
				playSound(1);
				StartCoroutine_Auto(buttonAnimation(btPlay));
				return;
			}
			if (classement.guiTexture.HitTest(Input.mousePosition) && onClassement && !inTuto1 && !inTuto2 && !inTuto3 && !inTuto4 && !inTuto5 && selectedLevel != "lvl0" && currentTypeLevel != "altar" && !boatBubbleHere)
			{
				onClassement = false;
				StartCoroutine_Auto(buttonAnimation(classement));
				return;
			}
			if (btSlider.guiTexture.HitTest(Input.mousePosition) && onSlider && !inTuto1 && !inTuto2 && !inTuto3 && !inTuto4 && !inTuto5 && !classementOpen && !boatBubbleHere)
			{
				onSlider = false;
				scrollWithBar = false;
				return;
			}
			// !scrollManuel means a press that turned into a drag never selects an island on
			// release.
			if (Physics.Raycast(ray, out hit, 100f) && !boatMoving && !inTuto2 && !classementOpen && !boatBlocked && !scrollManuel && !boatBubbleHere)
			{
				string hitName = hit.collider.name;
				bool clickedIsland = false;
				if (hitName == "gfxBateau" && !boatBubbleHere)
				{
					boatBubbleHere = true;
					boatBubbleObject = (GameObject)UnityEngine.Object.Instantiate(boatBubble, Vector3.zero, Quaternion.identity);
					boatBubbleObject.BroadcastMessage("setAnimation", selectedAnimationBoat);
					boatBubbleObject.BroadcastMessage("playSound", selectedAnimationBoat);
					return;
				}
				GameObject targetNode = null;
				if (hitName == "imgIsland")
				{
					int id = ((ile)hit.collider.gameObject.transform.parent.gameObject.GetComponent(typeof(ile))).getID();
					hitName = "lvl" + id;
					targetNode = GameObject.Find(hitName);
					clickedIsland = true;
				}
				else
				{
					targetNode = hit.collider.gameObject;
				}
				// The release must hit the same node that was pressed, so a tap needs press and
				// release on one island.
				if (islandPressed == hitName)
				{
					if (inTuto1 || inTuto3 || inTuto4 || inTuto5)
					{
						StartCoroutine_Auto(closeTuto());
					}
					Vector3 flechePos = fleche.transform.position;
					flechePos.x = targetNode.transform.position.x;
					fleche.transform.position = flechePos;
					flechePos = fleche.transform.position;
					flechePos.y = 0.5f + targetNode.transform.position.y;
					fleche.transform.position = flechePos;
					// A different level moves the boat along its path. A second tap on the
					// selected island image launches it. A tap on the current badge only re-runs
					// showInfo, which returns at once.
					if (islandPressed != selectedLevel)
					{
						playSound(0);
						StartCoroutine_Auto(boatMoveSound());
						bateau.SendMessage("FindPath", targetNode.transform.position);
					}
					else if (clickedIsland)
					{
						StartCoroutine_Auto(launchWithIsland());
						islandPressed = string.Empty;
						return;
					}
					StartCoroutine_Auto(showInfo(islandPressed, false));
					islandPressed = string.Empty;
				}
			}
			else
			{
				// Releasing elsewhere ends dragging, and the boat is freed except in tutorial
				// steps 1–3.
				scrollManuel = false;
				scrollWithBar = false;
				onSlider = false;
				if (!inTuto1 && !inTuto2 && !inTuto3)
				{
					bateau.SendMessage("enableMove");
				}
			}
		}
		if (scrollManuel && !levelLaunched)
		{
			Vector3 mouseWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector3 dragDelta = new Vector3(mouseWorld.x - init.x, 0f, -10f);
			Vector3 scrollTarget = new Vector3(transform.position.x - dragDelta.x, 0f, -10f);
			// Eases toward camera x minus the finger's world drag. It is clamped to 0, then
			// lengthScroll, then the barrier limit, in that order.
			lissageMap = Vector3.SmoothDamp(lissageMap, scrollTarget, ref velocity, 0.1f);
			if (!(lissageMap.x >= 0f))
			{
				lissageMap.x = 0f;
			}
			else if (!(lissageMap.x <= lengthScroll))
			{
				lissageMap.x = lengthScroll;
			}
			else if (!(lissageMap.x <= maxScrollProgression))
			{
				lissageMap.x = maxScrollProgression;
			}
			transform.position = lissageMap;
			Vector3 sliderPos = btSlider.transform.localPosition;
			sliderPos.x = lissageMap.x / lengthScroll - 0.5f;
			btSlider.transform.localPosition = sliderPos;
			Vector3 remaining = new Vector3(lissageMap.x, 0f, -10f) - scrollTarget;
			// Stores the remaining distance squared, with a sign for direction. For example,
			// lissageMap.x 10 and target 10.5 give remaining -0.5, so magnitude is +0.25 and
			// inertia carries on rightwards after release.
			magnitude = ((!(remaining.x <= 0f)) ? (0f - remaining.sqrMagnitude) : remaining.sqrMagnitude);
			lissageMapAuto = transform.position.x;
			checkCurrentMap();
		}
		else if (scrollWithBar && !levelLaunched)
		{
			Vector3 viewportPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
			// Converts the pointer into the scroll bar's local space, where the slider runs from
			// -0.5 to 0.5.
			Vector3 localPoint = blocScroll.InverseTransformPoint(viewportPoint);
			lissage = Mathf.SmoothDamp(lissage, localPoint.x + initScroll, ref zVelocity, 0.1f);
			if (!(lissage <= 0.5f))
			{
				lissage = 0.5f;
			}
			else if (!(lissage >= -0.5f))
			{
				lissage = -0.5f;
			}
			// Beyond the barrier, the slider is pinned at maxScrollProgression/129-0.5 and the
			// camera at the limit. A limit of 40 pins the slider near -0.19.
			if (!(lengthScroll * (lissage + 0.5f) >= maxScrollProgression))
			{
				Vector3 sliderPos = btSlider.transform.localPosition;
				sliderPos.x = lissage;
				btSlider.transform.localPosition = sliderPos;
				Vector3 camPos = transform.position;
				camPos.x = lengthScroll * (lissage + 0.5f);
				transform.position = camPos;
			}
			else
			{
				Vector3 sliderPos = btSlider.transform.localPosition;
				sliderPos.x = maxScrollProgression / lengthScroll - 0.5f;
				btSlider.transform.localPosition = sliderPos;
				Vector3 camPos = transform.position;
				camPos.x = maxScrollProgression;
				transform.position = camPos;
			}
			Vector3 remaining = new Vector3(lissage, 0f, 0f) - new Vector3(localPoint.x + initScroll, 0f, 0f);
			magnitude = ((!(remaining.x <= 0f)) ? (0f - remaining.sqrMagnitude) : remaining.sqrMagnitude);
			checkCurrentMap();
		}
		else if (mapClicked && !scrollManuel && !classementOpen && !boatBubbleHere && !levelLaunched)
		{
			// A press on a button or island that moves more than 0.1 world units becomes a free
			// drag from the current pointer.
			float dragDistance = Vector3.Distance(Camera.main.ScreenToWorldPoint(initMapClicPosition), Camera.main.ScreenToWorldPoint(Input.mousePosition));
			if (!(dragDistance <= 0.1f))
			{
				lastTypeScroll = "libre";
				init = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				lissageMap = transform.position;
				magnitude = 0f;
				scrollManuel = true;
			}
		}
		else
		{
			if (levelLaunched)
			{
				return;
			}
			if (lastTypeScroll == "libre")
			{
				// Free-drag inertia: the target is x plus magnitude, and magnitude shrinks by 1.1
				// per frame. From 0.25 it drops below 0.0001 after about 82 frames, bouncing at
				// half strength off any bound.
				if (!(Mathf.Abs(magnitude) <= 0.0001f))
				{
					Vector3 inertiaTarget = new Vector3(lissageMap.x + magnitude, 0f, -10f);
					lissageMap = Vector3.SmoothDamp(lissageMap, inertiaTarget, ref velocity, 0.1f);
					magnitude /= 1.1f;
					if (!(lissageMap.x <= lengthScroll))
					{
						lissageMap.x = lengthScroll;
						magnitude = magnitude / 2f * -1f;
					}
					else if (!(lissageMap.x <= maxScrollProgression))
					{
						lissageMap.x = maxScrollProgression;
						magnitude = magnitude / 2f * -1f;
					}
					else if (!(lissageMap.x >= 0f))
					{
						lissageMap.x = 0f;
						magnitude = magnitude / 2f * -1f;
					}
					transform.position = lissageMap;
					Vector3 sliderPos = btSlider.transform.localPosition;
					sliderPos.x = lissageMap.x / lengthScroll - 0.5f;
					btSlider.transform.localPosition = sliderPos;
					checkCurrentMap();
				}
			}
			else if (!(Mathf.Abs(magnitude) <= 0.0001f) && !levelLaunched)
			{
				// Slider inertia works the same way in slider space, with the same clamping to the
				// barrier limit as live slider dragging.
				lissage = Mathf.SmoothDamp(lissage, btSlider.transform.localPosition.x + magnitude, ref zVelocity, 0.1f);
				magnitude /= 1.1f;
				if (!(lissage <= 0.5f))
				{
					lissage = 0.5f;
					magnitude = magnitude / 2f * -1f;
				}
				else if (!(lissage >= -0.5f))
				{
					lissage = -0.5f;
					magnitude = magnitude / 2f * -1f;
				}
				if (!(lengthScroll * (lissage + 0.5f) >= maxScrollProgression))
				{
					Vector3 sliderPos = btSlider.transform.localPosition;
					sliderPos.x = lissage;
					btSlider.transform.localPosition = sliderPos;
					Vector3 camPos = transform.position;
					camPos.x = lengthScroll * (lissage + 0.5f);
					transform.position = camPos;
				}
				else
				{
					Vector3 sliderPos = btSlider.transform.localPosition;
					sliderPos.x = maxScrollProgression / lengthScroll - 0.5f;
					btSlider.transform.localPosition = sliderPos;
					Vector3 camPos = transform.position;
					camPos.x = maxScrollProgression;
					transform.position = camPos;
				}
				checkCurrentMap();
			}
		}
	}

	public virtual IEnumerator launchWithIsland()
	{
		// Tapping the selected island image acts like the play button, but a used altar is
		// ignored.
		if (currentTypeLevel == "altar" && PlayerPrefs.GetInt(selectedLevel + "_altar") > 0)
		{
			yield break;
		}
		if (!onPlay && !inTuto1 && !showingAchievement && !classementOpen && !boatBubbleHere)
		{
			levelLaunched = true;
			playSound(1);
			// Saves tutorial progress just as the play button does, so a tutorial is not repeated
			// after launching from the island.
			if (modeTutorial)
			{
				if (inTuto2)
				{
					PlayerPrefs.SetInt("tutoMapDone", 1);
				}
				else if (inTuto3)
				{
					flecheTuto3.SetActive(false);
					iTween.MoveTo(currentBubble, iTween.Hash("y", 1.15f, "easeType", "easeOutSine", "time", 0.3f));
					yield return new WaitForSeconds(0.3f);
					UnityEngine.Object.Destroy(currentBubble);
					PlayerPrefs.SetInt("tutoMapDone", 2);
				}
			}
			inAnimation = false;
			if (selectedLevel != "lvl0")
			{
				StartCoroutine_Auto(launchLevel(selectedLevel));
			}
			else
			{
				StartCoroutine_Auto(launchLevelStory(selectedLevel));
			}
		}
	}

	public virtual IEnumerator showInfo(string t, bool force)
	{
		// Runs unless the level is already selected and force is off. mapBuilded is false during
		// the transition so input waits.
		if (!(t == selectedLevel && !force))
		{
			mapBuilded = false;
			// Find by level name returns the badge, and its parent is the island group whose stars
			// are restored to full opacity.
			GameObject obIslandPrev = GameObject.Find(selectedLevel).transform.parent.gameObject;
			foreach (Transform tr in obIslandPrev.transform)
			{
				if (tr.name == "stars")
				{
					iTween.FadeTo(tr.gameObject, iTween.Hash("alpha", 1f, "easeType", "linear", "time", 0.3f));
				}
			}
			// Opening a level removes its "new" marker for good.
			GameObject isNew = GameObject.Find("new_" + t);
			if (isNew)
			{
				PlayerPrefs.SetInt("newPanel_" + t, 0);
				UnityEngine.Object.Destroy(isNew);
			}
			selectedLevel = t;
			GameObject obIsland = GameObject.Find(selectedLevel).transform.parent.gameObject;
			int nbStar = PlayerPrefs.GetInt("star_" + t);
			Hashtable currentIsland = (Hashtable)hashLevel[t];
			string typeLevel = (string)currentIsland["typeLevel"];
			idLeaderboardGoogle = (string)currentIsland["scoreboardGoogle"];
			currentTypeLevel = typeLevel;
			// Level types map to icons 0–5, and lvl0 uses icon 6. An unknown type leaves the
			// previous icon shown.
			if (selectedLevel != "lvl0")
			{
				if (typeLevel == "collectBanana")
				{
					img_iconType.texture = iconType[0];
				}
				else if (typeLevel == "monkeyChase")
				{
					img_iconType.texture = iconType[1];
				}
				else if (typeLevel == "chain")
				{
					img_iconType.texture = iconType[2];
				}
				else if (typeLevel == "survival")
				{
					img_iconType.texture = iconType[3];
				}
				else if (typeLevel == "boss")
				{
					img_iconType.texture = iconType[4];
				}
				else if (typeLevel == "altar")
				{
					img_iconType.texture = iconType[5];
				}
			}
			else
			{
				img_iconType.texture = iconType[6];
			}
			// Altars and lvl0 show "-" for score and hide the leaderboard button.
			if (typeLevel != "altar" && selectedLevel != "lvl0")
			{
				txtScore.text = arrangeNumber(string.Empty + PlayerPrefs.GetInt("score_" + t));
				txtScoreOmbre.text = txtScore.text;
				classement.guiTexture.enabled = true;
			}
			else
			{
				classement.guiTexture.enabled = false;
				txtScore.text = "-";
				txtScoreOmbre.text = txtScore.text;
			}
			if (typeLevel == "altar" && PlayerPrefs.GetInt(selectedLevel + "_altar") > 0)
			{
				btPlay.transform.parent.gameObject.SendMessage("setStop", true);
			}
			else
			{
				btPlay.transform.parent.gameObject.SendMessage("setStop", false);
			}
			// Circle and icon are reset to zero size and alpha, then spring to full size at half
			// opacity.
			cercleType.transform.localScale = new Vector3(0f, 0f, 1f);
			img_iconType.gameObject.transform.localScale = new Vector3(0f, 0f, 1f);
			Color circleColor = cercleType.guiTexture.color;
			circleColor.a = 0f;
			cercleType.guiTexture.color = circleColor;
			Color iconColor = img_iconType.color;
			iconColor.a = 0f;
			img_iconType.color = iconColor;
			for (int i = 0; i < 3; i++)
			{
				starsObject[i].guiTexture.texture = null;
			}
			iTween.ScaleTo(cercleType, iTween.Hash("x", 0.15f, "y", 0.1f, "easeType", "spring", "time", 0.3f));
			iTween.ScaleTo(img_iconType.gameObject, iTween.Hash("x", 0.149f, "y", 0.1f, "easeType", "spring", "time", 0.3f));
			iTween.FadeTo(cercleType, iTween.Hash("alpha", 0.5f, "easeType", "linear", "time", 0.3f));
			iTween.FadeTo(img_iconType.gameObject, iTween.Hash("alpha", 0.5f, "easeType", "linear", "time", 0.3f));
			// The island's own stars fade out while the panel stars pop in 0.1 s apart. nbStar 2
			// gives full, full, empty. With no stars the panel slots stay without texture.
			if (nbStar > 0 && typeLevel != "altar")
			{
				foreach (Transform tr in obIsland.transform)
				{
					if (tr.name == "stars")
					{
						iTween.FadeTo(tr.gameObject, iTween.Hash("alpha", 0f, "easeType", "linear", "time", 0.3f));
					}
				}
				for (int j = 0; j < 3; j++)
				{
					iTween.Stop(starsObject[j]);
					Vector3 starScale = starsObject[j].transform.localScale;
					starScale.y = 0f;
					starsObject[j].transform.localScale = starScale;
					starScale = starsObject[j].transform.localScale;
					starScale.x = 0f;
					starsObject[j].transform.localScale = starScale;
					if (j + 1 > nbStar)
					{
						starsObject[j].guiTexture.texture = starEmpty;
					}
					else
					{
						starsObject[j].guiTexture.texture = starFull;
					}
					iTween.ScaleTo(starsObject[j], iTween.Hash("x", 0.91f, "y", 0.91f, "easeType", "spring", "time", 0.3f));
					yield return new WaitForSeconds(0.1f);
				}
			}
			mapBuilded = true;
		}
	}

	public virtual IEnumerator buttonAnimation(GameObject bt)
	{
		// Pulses the button to 90% scale for 0.2 s and then restores its scale. The home branch
		// leaves inAnimation set, so clicks stay blocked while fading to "intro".
		Vector3 initScale = bt.transform.localScale;
		inAnimation = true;
		iTween.ScaleTo(bt, iTween.Hash("x", bt.transform.localScale.x * 0.9f, "y", bt.transform.localScale.y * 0.9f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(bt);
		bt.transform.localScale = initScale;
		if (bt.name == "bt_home")
		{
			GameObject fadeIn = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/fonduIn", typeof(GameObject)), new Vector3(0.5f, 0.5f, 5000f), Quaternion.identity);
			fadeIn.SendMessage("fadeIn", "intro");
		}
		else if (bt.name == "fleche")
		{
			if (classementOpen)
			{
				if (list != null)
				{
					UnityEngine.Object.Destroy(list);
				}
				classement.guiTexture.texture = texClassementOpen;
				boatBlocked = false;
				bateau.SendMessage("enableMove");
				classementOpen = false;
			}
			else if (list == null)
			{
				list = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/UI/scrollList", typeof(GameObject)), Vector3.zero, Quaternion.identity);
				// Yielding the new object waits one frame before the list is asked to build.
				yield return list;
				list.SendMessage("buildLocalLeaderBoard", selectedLevel);
				classement.guiTexture.texture = texClassementClose;
				bateau.SendMessage("disableMove");
				classementOpen = true;
			}
			inAnimation = false;
		}
		else if (bt.name == "bt_play")
		{
			// Play during tutorials saves progress: step 2 saves 1, and step 3 removes its bubble
			// and arrow and saves 2.
			if (modeTutorial)
			{
				if (inTuto2)
				{
					PlayerPrefs.SetInt("tutoMapDone", 1);
				}
				else if (inTuto3)
				{
					flecheTuto3.SetActive(false);
					iTween.MoveTo(currentBubble, iTween.Hash("y", 1.15f, "easeType", "easeOutSine", "time", 0.3f));
					yield return new WaitForSeconds(0.3f);
					UnityEngine.Object.Destroy(currentBubble);
					PlayerPrefs.SetInt("tutoMapDone", 2);
				}
			}
			inAnimation = false;
			if (selectedLevel != "lvl0")
			{
				StartCoroutine_Auto(launchLevel(selectedLevel));
			}
			else
			{
				StartCoroutine_Auto(launchLevelStory(selectedLevel));
			}
		}
	}

	public virtual IEnumerator showLeaderBoardWithoutGC()
	{
		// Fallback used when loadingScoreboard has lasted longer than timeGC: builds the local
		// leaderboard.
		list = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/UI/scrollList", typeof(GameObject)), Vector3.zero, Quaternion.identity);
		yield return list;
		list.SendMessage("buildLocalLeaderBoard", selectedLevel);
		loadingScoreboard = false;
	}

	public virtual IEnumerator showLeaderBoardWithGC(ArrayList ar)
	{
		// Does nothing if loading already ended, for example when the timeout fallback has shown
		// the local list. A non-empty list goes to scoreboard.GCfriends, and an empty one falls
		// back to the local board.
		if (loadingScoreboard)
		{
			if (ar.Count > 0)
			{
				list = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/UI/scrollList", typeof(GameObject)), Vector3.zero, Quaternion.identity);
				yield return list;
				scoreboard scList = (scoreboard)list.GetComponent(typeof(scoreboard));
				scList.GCfriends(ar, selectedLevel);
				loadingScoreboard = false;
			}
			else
			{
				list = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/UI/scrollList", typeof(GameObject)), Vector3.zero, Quaternion.identity);
				yield return list;
				list.SendMessage("buildLocalLeaderBoard", selectedLevel);
				loadingScoreboard = false;
			}
		}
	}

	/// <summary>
	/// Adds thousands commas to 4–7 character strings: "1234"→"1,234", "12345"→"12,345",
	/// "123456"→"123,456", and "1234567"→"1,234,567" through two inserts. Other lengths, including
	/// "-", are returned unchanged.
	/// </summary>
	public virtual string arrangeNumber(string str)
	{
		if (str.Length == 4)
		{
			str = str.Insert(1, ",");
		}
		else if (str.Length == 5)
		{
			str = str.Insert(2, ",");
		}
		else if (str.Length == 6)
		{
			str = str.Insert(3, ",");
		}
		else if (str.Length == 7)
		{
			str = str.Insert(1, ",");
			str = str.Insert(5, ",");
		}
		return str;
	}
}
