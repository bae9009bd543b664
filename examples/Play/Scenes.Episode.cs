using System.Collections.Generic;
using UnityEngine;

// The episodes (build indices Level_01 .. Level_08): one set, built by BuildSet, with what differs per episode as values
// (EpisodeValues.For). The tutorials build the same set (BuildSet(n, true)) and add their own objects to it.
//
// The set, in world units (y up); set node (i, j) is at (2.5 i, 0, 2.5 j), 30 x 30 nodes:
//   ground 0..72.5 on both axes; four blocks of buildings (Obstacles, 5 high) between a ring street (nodes 0-2 and
//   27-29) and a cross street (nodes 13-15) that meets in THE PLAZA at the centre; an alley (nodes x 7-8) splits the
//   south-west block and one (nodes z 21-22) the north-east block. The zombie gate stands at the north end of the
//   cross street (a second gate at the west end from episode 5); the contestants walk the "_AlphaPath" loop
//   wp1 (SW corner) > wp2 (south street) > wp3 (SE corner) > wp4 (east end) > wp5 (plaza) > wp6 (west end) > wp1,
//   or from the plaza back to wp2. THE MARKET is the middle of the south street.
//   The s_AStar_Grid starts 4 nodes before the set (at -10, -10; 34 x 34 nodes): the mobs look up nodes 6 and 13
//   units around them and GetNode gives null below the grid. Nodes off the ground are invalid.
//   "spot_*" objects (no collider) mark places to tap by name: the ground under them through the map camera.
// The cameras never see each other's objects:
//   main camera   perspective, straight down from 30 above the set (depth 0, tag MainCamera, fov 60)
//   map camera    orthographic, straight down from 45 above the set centre, shows all of it: full screen before the
//                 show and in the map view, an inset at the top left during the show (depth 5, s_MiniMapCam)
//   GUI camera    orthographic, straight down at x = 1000, far from the set; the HUD lies flat 40 below it (depth 10).
//                 HUD buttons sit in the bottom row (screen y < 90) and the top right corner, where the map never
//                 shows the set, so that a tap through the map reaches a ghost and not a button.
public class EpisodeSet
{
	public int episode;
	public bool tutorial;
	public EpisodeValues values;

	// managers
	public GameObject economyObject;               // "p_gen_managerEconomy"
	public s_gen_managerEconomy economy;
	public s_gen_managerButton buttonManager;
	public s_gen_episodeEnd episodeEnd;
	public s_gen_managerGame game;
	public s_AStar_Input input;
	public s_gen_time time;
	public s_gen_managerTimerVisual timerVisual;

	// the set
	public GameObject setRoot;                     // "Set": ground and buildings
	public GameObject ground;
	public List<GameObject> obstacles = new List<GameObject>();
	public s_AStar_Grid grid;
	public ParticleSystem fog;
	public List<s_PlaceCam> camGhosts = new List<s_PlaceCam>();                 // "cam1".."camN"
	public List<s_PlaceBillboard> billboardSlots = new List<s_PlaceBillboard>(); // "billboardSlot1".., ghosts "billboard1"..
	public List<s_AStar_ZombieGate> gates = new List<s_AStar_ZombieGate>();      // "p_ZombieGate1"..
	public s_AStar_ZombieGate gate;                                            // the first gate
	public s_AStar_Mob_Control contestants;        // "p_Mob_Contestants"
	public List<s_AStar_Unit> contestantUnits = new List<s_AStar_Unit>();       // "Contestant1"..
	public Transform alphaPath;                    // "_AlphaPath", AINode children "wp1".."wp6"
	public List<AINode> waypoints = new List<AINode>();
	public Transform spawnPositions;               // "_SpawnPositions"
	public Transform zombieTarget;                 // "ZombieTarget": the gates' mapTarget, moved by taps after a release
	public Transform unitsGroup;                   // "Units": released zombie mobs
	public Transform namedArea;                    // "THE MARKET" (episode 4), "THE PLAZA" (episode 6), else null
	public Dictionary<string, Transform> spots = new Dictionary<string, Transform>(); // named places on the set to tap

	// cameras
	public Camera mainCamera, guiCamera, miniMapCamera;
	public s_MiniMapCam miniMap;

	// the HUD (under guiRoot)
	public Transform guiRoot;                      // "GUI"
	public GameObject preShow, showTime, showPlacement;  // "HUD_PreShow", "HUD_Show", "HUD_Map"
	public Dictionary<string, s_Button> buttons = new Dictionary<string, s_Button>();
	public s_Button keyCamButton, roadblockButton, billboardButton, undoButton, showtimeButton;   // pre-show
	public s_Button medkitButton, weaponButton, gateButton, mapButton;                          // show
	public s_Button fillCamButton, closeMapButton;                                             // map view
	public s_Button menuButton;                                                                // always
	public TextMesh budgetText, ratingsText, timerText, budgetText2, ratingsText2, timerText2;
	public TextMesh keyCamText, roadblockText, billboardText, fillCamCostText;
	public GameObject[] contestantHud;             // "Cont_HUD1".. with "Cont_WeaponAmmo{n}", "Cont_Health{n}", "Cont_WeaponIcon{n}"
	public GameObject camBorder, blockingVolume, staticScreen, flash1, flash2, flash3;

	// prefabs
	public s_AStar_Unit zombiePrefab;
	public GameObject deadContestantPrefab, roadblockPrefab, knockFeedbackPrefab;
	public s_AStar_DeadZ deadZombiePrefab;
	public s_medkits medkitPrefab;
	public s_firearms weaponPrefab;

	public const float GuiX = 1000f, GuiHeight = 40f, GuiSize = 10f;

	// the point of the HUD plane (GUI world) shown at screen pixel (px, py) of the 1024x768 screen, raised by height
	public static Vector3 GuiPoint(float px, float py, float height = 0f)
	{
		float aspect = (float)Screen.width / Screen.height;
		return new Vector3(GuiX + (px / Screen.width * 2f - 1f) * GuiSize * aspect, height, (py / Screen.height * 2f - 1f) * GuiSize);
	}

	public s_Button Button(string name) { s_Button b; return buttons.TryGetValue(name, out b) ? b : null; }
}

// What differs between the episodes
public class EpisodeValues
{
	public float episodeTime;       // seconds from showtime to dawn
	public int keyCams;             // key cameras to place before the show
	public int camGhosts;           // camera slots on the set ("cam1".."camN")
	public int roadblocks;
	public int billboards;
	public int billboardSlots;      // billboard slots on the set (0: no billboards in this episode)
	public int contestants;         // 1..4
	public int gates;               // 1..2
	public int zombiesPerGate;      // how many zombies a gate holds before it is opened
	public float zombieSpawnTicks;  // seconds between two zombies at a gate
	public int startingBudget;
	public int startingRatings;
	public int fillCameraCost;
	public string namedArea;        // "THE MARKET", "THE PLAZA" or null
	public float namedAreaRadius;

	public static EpisodeValues For(int n)
	{
		if (n < 1) n = 1;
		if (n > 8) n = 8;
		//                          1     2     3     4     5     6     7     8
		float[] time =          { 150,  180,  180,  210,  240,  240,  270,  300 };
		int[] keyCams =         {   3,    3,    3,    4,    4,    4,    5,    5 };
		int[] ghosts =          {   6,    6,    7,    7,    8,    8,    8,    8 };
		int[] roadblocks =      {   0,    0,    2,    2,    3,    3,    3,    4 };
		int[] billboards =      {   0,    0,    0,    0,    0,    0,    0,    2 };
		int[] slots =           {   0,    0,    0,    0,    0,    0,    0,    3 };
		int[] contestants =     {   1,    2,    2,    3,    3,    4,    4,    4 };
		int[] gates =           {   1,    1,    1,    1,    2,    2,    2,    2 };
		int[] zombies =         {   5,    6,    8,    8,   10,   10,   12,   12 };
		int[] budget =          {2000, 2500, 3000, 3500, 4000, 4500, 5000, 6000 };
		int[] ratings =         {  20,   20,   25,   25,   25,   30,   30,   30 };
		return new EpisodeValues
		{
			episodeTime = time[n - 1],
			keyCams = keyCams[n - 1],
			camGhosts = ghosts[n - 1],
			roadblocks = roadblocks[n - 1],
			billboards = billboards[n - 1],
			billboardSlots = slots[n - 1],
			contestants = contestants[n - 1],
			gates = gates[n - 1],
			zombiesPerGate = zombies[n - 1],
			zombieSpawnTicks = 2f,
			startingBudget = budget[n - 1],
			startingRatings = ratings[n - 1],
			fillCameraCost = 1000,
			namedArea = n == 4 ? "THE MARKET" : n == 6 ? "THE PLAZA" : null,
			namedAreaRadius = 8f,
		};
	}
}

// Marks a blank particle effect so that its copies go away as Unity's particle prefabs do (autodestruct)
public class FxLifetime : MonoBehaviour
{
	public float lifetime = 2f;
	void Start() { Destroy(gameObject, lifetime); }
}


public static partial class Scenes
{
	static partial void Episode(int n)
	{
		BuildSet(n, false);
	}

	const float Res = 2.5f;
	const int SetNodes = 30;      // the set: 30 x 30 nodes from (0, 0, 0)
	const int GridMargin = 4;     // the grid reaches 4 nodes past the set on every side: the mobs look 13 units around
	                              // them, GetNode gives null below the grid, and a roadblock reads its node's neighbours
	const int GridNodes = SetNodes + 2 * GridMargin;

	// world position of set node (i, j) (grid node (i + 4, j + 4)), at height y
	static Vector3 Node(float i, float j, float y = 0f) { return new Vector3(i * Res, y, j * Res); }

	// a building covering the nodes i0..i1 x j0..j1
	static GameObject Block(string name, Transform parent, int i0, int i1, int j0, int j1, float height = 5f)
	{
		Vector3 centre = new Vector3((i0 + i1) * Res / 2f, height / 2f, (j0 + j1) * Res / 2f);
		Vector3 size = new Vector3((i1 - i0) * Res + 2f, height, (j1 - j0) * Res + 2f);
		return Kit.Box(name, parent, centre, size, Kit.Obstacles);
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static ParticleSystem FxPrefab(string name, float lifetime = 2f)
	{
		GameObject go = Kit.Obj(name);
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		go.AddComponent<Renderer>();
		go.AddComponent<FxLifetime>().lifetime = lifetime;
		Kit.Prefab(go);
		return ps;
	}

	static TextMesh GuiText(string name, Transform parent, float px, float py, string text = "")
	{
		return Kit.Text(name, parent, EpisodeSet.GuiPoint(px, py, 0.5f), text);
	}

	static s_Button GuiButton(EpisodeSet set, string name, ButtonType type, Transform parent, float px, float py)
	{
		s_Button b = Kit.Button(name, type, parent, EpisodeSet.GuiPoint(px, py), 2f);
		set.buttons[name] = b;
		return b;
	}

	static GameObject GuiPanel(string name, Transform parent)
	{
		GameObject go = Kit.Obj(name, parent, EpisodeSet.GuiPoint(512, 384, 0.2f));
		go.AddComponent<Renderer>();
		return go;
	}

	// a unit: root with s_AStar_Unit and Rigidbody, its model child with s_gen_managerAnimation, Animation and a Renderer
	static s_AStar_Unit Unit(string name, Transform parent, Vector3 position, bool contestant, s_AStar_Grid grid, ParticleSystem[] fx, GameObject blood)
	{
		GameObject go = Kit.Obj(name, parent, position);
		s_AStar_Unit unit = go.AddComponent<s_AStar_Unit>();
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.drag = 8f;
		unit.isContestant = contestant;
		unit.gridBig = grid;
		unit.contestantHealth = 20;   // wounded at 10 or less, after a medkit below 10 (s_ep4_tuteManager wounds with 5)
		unit.zombieHealth = 3;        // three blows of a bat, or three rounds
		unit.bloodSpray = blood;

		GameObject model = Kit.Obj("model", go.transform, position);
		model.AddComponent<Renderer>();
		model.AddComponent<Animation>();
		model.AddComponent<s_gen_managerAnimation>();

		GameObject sfx = Kit.Obj("sfx", go.transform, position);
		AudioSource source = Kit.Audio(sfx);
		if (contestant)
		{
			unit.rotSpeed = 8f;   // turns fast enough to stop on a pickup's node
			Transform t = model.transform;
			foreach (string bone in new[] { "torso_ctrl", "waist_ctrl", "torso_bone", "r_bone_shoulder", "r_bone_forearm" })
				t = Kit.Obj(bone, t, position).transform;
			Kit.Obj("MuzzleFlash", t, position).AddComponent<Renderer>();
			Kit.Obj("MuzzleLighting", t, position).AddComponent<ParticleSystem>();
			Kit.Obj("lightFlash", model.transform, position).AddComponent<Renderer>();
			unit.gunModel = Kit.Obj("gun", t, position);
			unit.gunModel.AddComponent<Renderer>();
			unit.batModel = Kit.Obj("bat", t, position);
			unit.batModel.AddComponent<Renderer>();

			unit.contestantFeedback = source;
			unit.contestantMeleeAttack = Kit.Audio(Kit.Obj("sfx_melee", go.transform, position));
			unit.contestantRangedAttack = Kit.Audio(Kit.Obj("sfx_ranged", go.transform, position));
			unit.contestantHit = Clip("contestantHit");
			unit.contestantInjured = Clip("contestantInjured");
			unit.firearmsPickup = Clip("firearmsPickup");
			unit.medkitPickup = Clip("medkitPickup");
			unit.plus6Visual = fx[0];
			unit.plus3Visual = fx[1];
			unit.plus12BillVisual = fx[2];
			unit.plus6BillVisual = fx[3];
			unit.ammoPickUpVisual = fx[4];
			unit.healthPickUpVisual = fx[5];
		}
		else
		{
			unit.zombieAudioSource = source;
			unit.zombieAttack = Clip("zombieAttack");
			unit.roamingZombieClips = new[] { Clip("zombieRoam1"), Clip("zombieRoam2") };
			unit.zombieMoveVisuals = new[] { fx[0], fx[1] };
			unit.contestantsSpottedVisuals = new[] { fx[2], fx[3] };
		}
		return unit;
	}

	// The whole episode set. tutorial: the economy ends in the tutorial manager's TimeUp (set economy.tutorialManager).
	public static EpisodeSet BuildSet(int n, bool tutorial)
	{
		EpisodeValues v = EpisodeValues.For(n);
		EpisodeSet set = new EpisodeSet { episode = n, tutorial = tutorial, values = v };
		Vector3 centre = Node(14.5f, 14.5f);

		// ---- ground and buildings
		set.setRoot = Kit.Obj("Set");
		Transform setT = set.setRoot.transform;
		float extent = (SetNodes - 1) * Res;
		set.ground = Kit.Box("Ground", setT, new Vector3(extent / 2f, -0.5f, extent / 2f), new Vector3(extent + 2.5f, 1f, extent + 2.5f), Kit.Ground);
		set.obstacles.Add(Block("Block_SW_a", setT, 3, 6, 3, 12));
		set.obstacles.Add(Block("Block_SW_b", setT, 9, 12, 3, 12));
		set.obstacles.Add(Block("Block_SE", setT, 16, 26, 3, 12));
		set.obstacles.Add(Block("Block_NW", setT, 3, 12, 16, 26));
		set.obstacles.Add(Block("Block_NE_a", setT, 16, 26, 16, 20));
		set.obstacles.Add(Block("Block_NE_b", setT, 16, 26, 23, 26));

		// ---- prefabs (outside the running scene)
		ParticleSystem[] fx = new ParticleSystem[6];
		for (int i = 0; i < fx.Length; i++) fx[i] = FxPrefab("p_fx" + (i + 1));
		GameObject blood = FxPrefab("p_bloodSpray").gameObject;
		ParticleSystem plus8 = FxPrefab("p_plus8"), plus2 = FxPrefab("p_plus2"), plus16 = FxPrefab("p_billPlus16"), plus4 = FxPrefab("p_billPlus4");

		set.deadZombiePrefab = Kit.Obj("p_deadZombie").AddComponent<s_AStar_DeadZ>();
		set.deadZombiePrefab.isDeadZombie = true;
		set.deadZombiePrefab.zombieDeath = Clip("zombieDeath");
		set.deadZombiePrefab.sightRange = 1;
		set.deadZombiePrefab.gameObject.AddComponent<AudioSource>();
		set.deadZombiePrefab.gameObject.AddComponent<Renderer>();
		Kit.Prefab(set.deadZombiePrefab.gameObject);

		set.deadContestantPrefab = Kit.Obj("p_deadContestant");
		set.deadContestantPrefab.AddComponent<AudioSource>();
		set.deadContestantPrefab.AddComponent<Renderer>();
		set.deadContestantPrefab.AddComponent<s_AStar_DeadC>().contDeath = Clip("contDeath");
		Kit.Prefab(set.deadContestantPrefab);

		GameObject medkit = Kit.Obj("p_gen_medKit");
		medkit.AddComponent<Renderer>();
		set.medkitPrefab = medkit.AddComponent<s_medkits>();
		medkit.AddComponent<s_AStar_DeadZ>().sightRange = 2;
		Kit.Prefab(medkit);

		GameObject weapon = Kit.Obj("p_gen_weaponKit");
		weapon.AddComponent<Renderer>();
		set.weaponPrefab = weapon.AddComponent<s_firearms>();
		weapon.AddComponent<s_AStar_DeadZ>().sightRange = 2;
		Kit.Prefab(weapon);

		set.roadblockPrefab = Kit.Obj("p_roadblock");
		set.roadblockPrefab.AddComponent<Renderer>();
		set.roadblockPrefab.AddComponent<s_Roadblock>();
		Kit.Prefab(set.roadblockPrefab);

		set.knockFeedbackPrefab = FxPrefab("p_knockFeedback").gameObject;

		set.zombiePrefab = Unit("p_zombie", null, Vector3.zero, false, null, fx, blood);
		Kit.Prefab(set.zombiePrefab.gameObject);

		// ---- the grid, its fog, camera and billboard slots
		GameObject gridGo = Kit.Obj("p_AStar_Grid", null, Node(-GridMargin, -GridMargin));
		set.grid = gridGo.AddComponent<s_AStar_Grid>();
		set.grid.gridSize = new Vector2(GridNodes, GridNodes);
		set.grid.gridRes = Res;
		set.fog = Kit.Obj("fog", gridGo.transform, gridGo.transform.position).AddComponent<ParticleSystem>();
		set.fog.gameObject.AddComponent<Renderer>();
		set.grid.fog = set.fog;
		set.fog.maxParticles = GridNodes * GridNodes;

		Vector2[] camSlots =
		{
			new Vector2(14, 14), new Vector2(1, 1), new Vector2(28, 1), new Vector2(1, 14),
			new Vector2(28, 14), new Vector2(14, 1), new Vector2(7.5f, 7), new Vector2(21, 21.5f),
		};
		for (int i = 0; i < v.camGhosts && i < camSlots.Length; i++)
		{
			GameObject ghost = Kit.Box("cam" + (i + 1), gridGo.transform, Node(camSlots[i].x, camSlots[i].y, 3f), new Vector3(2f, 2f, 2f), Kit.ButtonLayer);
			s_PlaceCam cam = ghost.AddComponent<s_PlaceCam>();
			ghost.AddComponent<s_Button>().buttonType = ButtonType.ShowCamPlacement;
			cam.fillRadius = Kit.Obj("fillRadius", ghost.transform, Node(camSlots[i].x, camSlots[i].y, 0.1f)).AddComponent<Renderer>();
			cam.keyRadius = Kit.Obj("keyRadius", ghost.transform, Node(camSlots[i].x, camSlots[i].y, 0.1f)).AddComponent<Renderer>();
			set.camGhosts.Add(cam);
		}
		if (set.camGhosts.Count > 0) set.grid.camPre = set.camGhosts[0];

		// billboards: on a building's face, above its roof (so that the map camera sees them), looking into the street (forward)
		// in the background of a camera slot's view: the plaza from the south and the west (cam1), the north-east corner (cam5)
		Vector3[] boardPos = { new Vector3(31.5f, 6.5f, 27.5f), new Vector3(62.5f, 6.5f, 38.5f), new Vector3(27.5f, 6.5f, 38.5f) };
		float[] boardYaw = { 90f, 180f, 180f };
		for (int i = 0; i < v.billboardSlots && i < boardPos.Length; i++)
		{
			GameObject slot = Kit.Obj("billboardSlot" + (i + 1), gridGo.transform, boardPos[i]);
			slot.transform.rotation = Quaternion.Euler(0f, boardYaw[i], 0f);
			s_PlaceBillboard board = slot.AddComponent<s_PlaceBillboard>();
			GameObject ghost = Kit.Box("billboard" + (i + 1), slot.transform, boardPos[i], new Vector3(3f, 2f, 3f), Kit.ButtonLayer);
			ghost.AddComponent<s_Button>().buttonType = ButtonType.PreBillboard;
			board.billboardGhost = ghost;
			set.billboardSlots.Add(board);
		}
		if (set.billboardSlots.Count > 0) set.grid.billboardPre = set.billboardSlots[0];

		// ---- waypoints, spawn positions, named places
		GameObject path = Kit.Obj("_AlphaPath");
		set.alphaPath = path.transform;
		Vector2[] wp = { new Vector2(1, 1), new Vector2(14, 1), new Vector2(28, 1), new Vector2(28, 14), new Vector2(14, 14), new Vector2(1, 14) };
		for (int i = 0; i < wp.Length; i++)
			set.waypoints.Add(Kit.Obj("wp" + (i + 1), path.transform, Node(wp[i].x, wp[i].y)).AddComponent<AINode>());
		for (int i = 0; i < wp.Length; i++)
			set.waypoints[i].nextNode.Add(set.waypoints[(i + 1) % wp.Length]);
		set.waypoints[4].nextNode.Add(set.waypoints[1]);   // from the plaza, on west or back south

		GameObject spawns = Kit.Obj("_SpawnPositions", null, Node(2, 2));
		set.spawnPositions = spawns.transform;
		Vector2[] sp = { new Vector2(2, 2), new Vector2(27, 2), new Vector2(2, 13) };
		for (int i = 0; i < sp.Length; i++) Kit.Obj("spawn" + (i + 1), spawns.transform, Node(sp[i].x, sp[i].y));

		GameObject spotRoot = Kit.Obj("_Spots");
		string[] spotNames = { "spot_plaza", "spot_market", "spot_alley", "spot_southStreet_w", "spot_southStreet_e", "spot_eastStreet", "spot_westStreet", "spot_northAlley" };
		Vector2[] spotNodes = { new Vector2(14, 14), new Vector2(14, 1), new Vector2(7, 7), new Vector2(13, 8), new Vector2(15, 8), new Vector2(21, 13), new Vector2(8, 13), new Vector2(21, 21) };
		for (int i = 0; i < spotNames.Length; i++)
			set.spots[spotNames[i]] = Kit.Obj(spotNames[i], spotRoot.transform, Node(spotNodes[i].x, spotNodes[i].y)).transform;

		if (v.namedArea != null)
			set.namedArea = Kit.Obj(v.namedArea, null, v.namedArea == "THE MARKET" ? Node(14, 1) : Node(14, 14)).transform;

		set.zombieTarget = Kit.Obj("ZombieTarget", null, centre).transform;
		set.zombieTarget.gameObject.AddComponent<Renderer>();
		set.unitsGroup = Kit.Obj("Units").transform;

		// ---- cameras
		set.mainCamera = Kit.Camera("Main Camera", Node(14.5f, 8f, 30f), false, 60f, 0f, "MainCamera");
		Kit.Audio(Kit.Obj("guiAudio", set.mainCamera.transform, set.mainCamera.transform.position));
		set.miniMapCamera = Kit.Camera("MiniMap Camera", new Vector3(centre.x, 45f, centre.z), true, 48f, 5f);
		set.miniMap = set.miniMapCamera.gameObject.AddComponent<s_MiniMapCam>();
		set.miniMap.left = 8f;
		set.miniMap.top = 768f - 8f - 192f;
		set.miniMap.width = 256f;
		set.miniMap.height = 192f;
		set.guiCamera = Kit.Camera("GUI Camera", new Vector3(EpisodeSet.GuiX, EpisodeSet.GuiHeight, 0f), true, EpisodeSet.GuiSize, 10f);

		// ---- the HUD
		GameObject gui = Kit.Obj("GUI", null, new Vector3(EpisodeSet.GuiX, 0f, 0f));
		set.guiRoot = gui.transform;
		set.preShow = Kit.Obj("HUD_PreShow", gui.transform, gui.transform.position);
		set.showTime = Kit.Obj("HUD_Show", gui.transform, gui.transform.position);
		set.showPlacement = Kit.Obj("HUD_Map", gui.transform, gui.transform.position);

		// bottom row, before the show
		set.keyCamButton = GuiButton(set, "btn_KeyCam", ButtonType.PreCam, set.preShow.transform, 120, 48);
		set.keyCamText = GuiText("txt_KeyCams", set.preShow.transform, 120, 100);
		set.roadblockButton = GuiButton(set, "btn_Roadblock", ButtonType.PreRoadblockPlacement, set.preShow.transform, 260, 48);
		set.roadblockText = GuiText("txt_Roadblocks", set.preShow.transform, 260, 100);
		set.billboardButton = GuiButton(set, "btn_Billboard", ButtonType.PreBillboard, set.preShow.transform, 400, 48);
		set.billboardText = GuiText("txt_Billboards", set.preShow.transform, 400, 100);
		set.undoButton = GuiButton(set, "btn_Undo", ButtonType.Undo, set.preShow.transform, 540, 48);
		set.showtimeButton = GuiButton(set, "btn_Showtime", ButtonType.Showtime, set.preShow.transform, 900, 48);

		// bottom row, during the show
		set.medkitButton = GuiButton(set, "btn_Medkit", ButtonType.ShowHealthPlacement, set.showTime.transform, 120, 48);
		set.weaponButton = GuiButton(set, "btn_Weapon", ButtonType.ShowWeaponPlacement, set.showTime.transform, 260, 48);
		set.gateButton = GuiButton(set, "btn_Gate", ButtonType.ShowOpenGate, set.showTime.transform, 400, 48);
		set.mapButton = GuiButton(set, "btn_Map", ButtonType.ShowMapToggle, set.showTime.transform, 900, 48);
		set.budgetText = GuiText("txt_Budget", set.showTime.transform, 620, 730);
		set.ratingsText = GuiText("txt_Ratings", set.showTime.transform, 760, 730);
		set.timerText = GuiText("txt_Timer", set.showTime.transform, 512, 730);

		// bottom row, in the map view during the show
		set.fillCamButton = GuiButton(set, "btn_FillCam", ButtonType.ShowCamPlacement, set.showPlacement.transform, 120, 48);
		set.fillCamCostText = GuiText("txt_FillCamCost", set.showPlacement.transform, 120, 100);
		set.closeMapButton = GuiButton(set, "btn_CloseMap", ButtonType.ShowCam, set.showPlacement.transform, 900, 48);
		set.budgetText2 = GuiText("txt_Budget2", set.showPlacement.transform, 880, 730);
		set.ratingsText2 = GuiText("txt_Ratings2", set.showPlacement.transform, 880, 690);
		set.timerText2 = GuiText("txt_Timer2", set.showPlacement.transform, 880, 650);

		set.menuButton = GuiButton(set, "btn_Menu", ButtonType.PreMenu, gui.transform, 990, 734);

		// the contestants' panels, right side, in the camera border that s_AStar_Input shows every frame of the live
		// view. s_gen_managerGame.StartShow activates each one, takes its texts and deactivates it again; as
		// GetComponentsInChildren finds only active objects, that must happen once the border is up: after the random
		// spawn's path search (isRandomContPlacement), a frame or more into the show
		set.camBorder = GuiPanel("CamBorder", gui.transform);
		GameObject contHud = Kit.Obj("HUD_Contestants", set.camBorder.transform, gui.transform.position);
		set.contestantHud = new GameObject[4];
		for (int c = 0; c < 4; c++)
		{
			float py = 600 - c * 110;
			GameObject panel = Kit.Obj("Cont_HUD" + (c + 1), contHud.transform, EpisodeSet.GuiPoint(940, py, 0.5f));
			GuiText("Cont_Health" + (c + 1), panel.transform, 940, py);
			GuiText("Cont_WeaponAmmo" + (c + 1), panel.transform, 940, py - 30);
			Kit.Obj("Cont_WeaponIcon" + (c + 1), panel.transform, EpisodeSet.GuiPoint(900, py - 30, 0.5f)).AddComponent<Renderer>();
			set.contestantHud[c] = panel;
			panel.SetActive(false);
		}

		Transform timerFlashPos = Kit.Obj("timerFlashPos", gui.transform, EpisodeSet.GuiPoint(512, 420, 0.5f)).transform;
		Transform timerNormalPos = Kit.Obj("timerNormalPos", gui.transform, set.timerText.transform.position).transform;

		// the timer bar along the top
		GameObject timerBar = Kit.Obj("TimerBar", set.showTime.transform, EpisodeSet.GuiPoint(512, 760, 0.5f));
		Transform barStart = Kit.Obj("barStart", timerBar.transform, EpisodeSet.GuiPoint(300, 760, 0.5f)).transform;
		Transform barEnd = Kit.Obj("barEnd", timerBar.transform, EpisodeSet.GuiPoint(724, 760, 0.5f)).transform;
		Transform runner = Kit.Obj("runner", timerBar.transform, barStart.position).transform;
		runner.gameObject.AddComponent<Renderer>();
		Transform lerpTarget = Kit.Obj("lerpTarget", timerBar.transform, barStart.position).transform;

		// the showtime animation: flashes, static, a volume that swallows taps meanwhile
		set.staticScreen = GuiPanel("StaticScreen", gui.transform);
		set.flash1 = GuiPanel("Flash1", gui.transform);
		set.flash2 = GuiPanel("Flash2", gui.transform);
		set.flash3 = GuiPanel("Flash3", gui.transform);
		set.blockingVolume = Kit.Box("BlockingVolume", gui.transform, EpisodeSet.GuiPoint(512, 384, 2f), new Vector3(40f, 1f, 30f), Kit.ButtonLayer);
		foreach (GameObject g in new[] { set.camBorder, set.staticScreen, set.flash1, set.flash2, set.flash3, set.blockingVolume })
			g.SetActive(false);

		// ---- "p_gen_managerEconomy": economy, HUD groups, the episode's record
		GameObject eco = Kit.Obj("p_gen_managerEconomy");
		set.economyObject = eco;
		set.economy = eco.AddComponent<s_gen_managerEconomy>();
		set.buttonManager = eco.AddComponent<s_gen_managerButton>();
		set.episodeEnd = eco.AddComponent<s_gen_episodeEnd>();
		s_gen_managerEconomy e = set.economy;
		e.economyUpdateSpeed = 1f;
		e.baseBudget = 60;
		e.billboardMultiplier = 2f;
		e.mathCon = 2.718f;
		e.multiplierCeiling = 5f;
		e.startingBudget = v.startingBudget;
		e.startingRatings = v.startingRatings;
		e.zomKillContGain = 8f;
		e.SafehouseKillContGain = 8f;
		e.contWoundGain = 6f;
		e.contSafehouseGain = 3f;
		e.contPickupGain = 3f;
		e.contKillZomGain = 2f;
		e.contOnCamGain = 1.5f;
		e.fillCameraCost = v.fillCameraCost;
		e.episodeTime = v.episodeTime;
		e.currentTime = v.episodeTime;
		e.currentTimeF = v.episodeTime;
		e.episodeRoadblocks = v.roadblocks;
		e.episodeBillboards = v.billboards;
		e.episodeKeyCams = v.keyCams;
		e.isTutorial = tutorial;
		e.budgetText = set.budgetText;
		e.budgetText2 = set.budgetText2;
		e.ratingsText = set.ratingsText;
		e.ratingsText2 = set.ratingsText2;
		e.timerText = set.timerText;
		e.timerText2 = set.timerText2;
		e.keyCamText = set.keyCamText;
		e.roadblockText = set.roadblockText;
		e.billboardText = set.billboardText;
		e.fillCamCostText = set.fillCamCostText;
		e.timerFlashPos = timerFlashPos;
		e.timerNormalPos = timerNormalPos;
		set.keyCamText.text = v.keyCams.ToString();
		set.roadblockText.text = v.roadblocks.ToString();
		set.billboardText.text = v.billboards.ToString();

		set.buttonManager.preShow = set.preShow;
		set.buttonManager.showTime = set.showTime;
		set.buttonManager.showPlacement = set.showPlacement;
		set.buttonManager.ShowHealthPlacement = set.medkitButton.gameObject;
		set.buttonManager.ShowWeaponPlacement = set.weaponButton.gameObject;

		set.episodeEnd.namedArea = set.namedArea;
		set.episodeEnd.namedAreaRadius = v.namedArea != null ? v.namedAreaRadius : 0f;

		GameObject timerVisual = Kit.Obj("p_gen_timerVisual", set.showTime.transform, timerBar.transform.position);
		set.timerVisual = timerVisual.AddComponent<s_gen_managerTimerVisual>();
		set.timerVisual.startPos = barStart;
		set.timerVisual.endPos = barEnd;
		set.timerVisual.runnerVisual = runner;
		set.timerVisual.lerpTarget = lerpTarget;

		set.time = Kit.Obj("p_gen_time").AddComponent<s_gen_time>();

		// ---- "p_Mob_Contestants"
		GameObject mobGo = Kit.Obj("p_Mob_Contestants", null, Node(2, 2));
		set.contestants = mobGo.AddComponent<s_AStar_Mob_Control>();
		set.contestants.isContestant = true;
		set.contestants.gridBig = set.grid;
		set.contestants.mob = new List<s_AStar_Unit>();
		set.contestants.deadContestant = set.deadContestantPrefab;
		set.contestants.deadzombie = set.deadZombiePrefab;
		set.contestants.plus8Visual = plus8;
		set.contestants.plus2Visual = plus2;
		set.contestants.plus16BillVisual = plus16;
		set.contestants.plus4BillVisual = plus4;
		for (int s = 0; s < v.contestants; s++)
		{
			Vector3 offset = s < 2 ? new Vector3(-1 + s * 2, 1, 0) : new Vector3(0, 1, -1 + (s - 2) * 2);
			s_AStar_Unit cont = Unit("Contestant" + (s + 1), mobGo.transform, Node(2, 2) + offset, true, set.grid, fx, blood);
			cont.mobControl = set.contestants;
			set.contestants.mob.Add(cont);
			set.contestantUnits.Add(cont);
		}

		// ---- the zombie gates: north end of the cross street, then the west end
		Vector2[] gateNodes = { new Vector2(14, 29), new Vector2(0, 14) };
		Vector2[] spawnMin = { new Vector2(13, 29), new Vector2(0, 14) };
		Vector2[] spawnMax = { new Vector2(15, 29), new Vector2(2, 14) };
		Vector2[] gateTargets = { new Vector2(14, 28), new Vector2(1, 14) };
		for (int g = 0; g < v.gates && g < gateNodes.Length; g++)
		{
			Vector3 at = Node(gateNodes[g].x, gateNodes[g].y);
			GameObject gateGo = Kit.Obj("p_ZombieGate" + (g + 1), null, at);
			s_AStar_ZombieGate gate = gateGo.AddComponent<s_AStar_ZombieGate>();
			Kit.Audio(Kit.Obj("gateAudio", gateGo.transform, at));
			Vector3 doorAt = g == 0 ? at + new Vector3(0f, 2f, 2f) : at + new Vector3(-2f, 2f, 0f);
			gate.gateObj = Kit.Obj("gateDoor", gateGo.transform, doorAt).transform;
			gate.gateObj.gameObject.AddComponent<Renderer>();
			gate.spawnAreaMin = Kit.Obj("spawnAreaMin", gateGo.transform, Node(spawnMin[g].x, spawnMin[g].y)).transform;
			gate.spawnAreaMax = Kit.Obj("spawnAreaMax", gateGo.transform, Node(spawnMax[g].x, spawnMax[g].y)).transform;
			gate.gateTarget = Kit.Obj("gateTarget", gateGo.transform, Node(gateTargets[g].x, gateTargets[g].y)).transform;
			gate.gateCountText = Kit.Text("txt_Gate" + (g + 1), gateGo.transform, doorAt + new Vector3(0f, 2f, 0f), "0");
			gate.mapTarget = set.zombieTarget;
			gate.zombie = set.zombiePrefab;
			gate.zombieMaxCount = v.zombiesPerGate;
			gate.timeTicks = v.zombieSpawnTicks;
			gate.gridBig = set.grid;
			gate.contestants = set.contestants;
			gate.episodeEndScript = set.episodeEnd;
			gate.unitsGroup = set.unitsGroup;
			gate.deadzombie = set.deadZombiePrefab;
			gate.plus8Visual = plus8;
			gate.plus2Visual = plus2;
			gate.billPlus4Visual = plus4;
			gate.billPlus16Visual = plus16;
			gate.gateFull = Clip("gateFull");
			gate.gateOpen = Clip("gateOpen");
			set.gates.Add(gate);
		}
		set.gate = set.gates[0];

		// ---- the input
		GameObject inputGo = Kit.Obj("p_AStar_Input");
		set.input = inputGo.AddComponent<s_AStar_Input>();
		s_AStar_Input input = set.input;
		input.mainCamera = set.mainCamera;
		input.guiCamera = set.guiCamera;
		input.miniMapCamera = set.miniMap;
		input.gridBig = set.grid;
		input.camOffset = Vector2.zero;
		input.HeatlhCooldownTime = 10f;
		input.WeaponCooldownTime = 10f;
		input.healthObj = set.medkitPrefab;
		input.weaponObj = set.weaponPrefab;
		input.roadblockObj = set.roadblockPrefab;
		input.zombieTarget = set.zombieTarget;
		input.unitsGroup = set.unitsGroup;
		input.mapExtreemMin = Kit.Obj("mapExtreemMin", inputGo.transform, Node(0, 0)).transform;
		input.mapExtreemMax = Kit.Obj("mapExtreemMax", inputGo.transform, Node(SetNodes - 1, SetNodes - 1)).transform;
		input.knockFeedback = set.knockFeedbackPrefab;
		input.CamBorderObj = set.camBorder;
		input.economyManager = set.economy;
		input.buttonManager = set.buttonManager;
		input.buttonPress = Clip("buttonPress");
		input.itemPlace = Clip("itemPlace");
		input.roadblockPlace = Clip("roadblockPlace");
		input.negativeFeedback = Clip("negativeFeedback");
		input.zombieTargetMoveFeedback = Clip("zombieTargetMove");

		// ---- the game manager
		GameObject gameGo = Kit.Obj("p_gen_managerGame");
		set.game = gameGo.AddComponent<s_gen_managerGame>();
		s_gen_managerGame game = set.game;
		game.economyManager = set.economy;
		game.buttonManager = set.buttonManager;
		game.zombieGates = set.gates.ToArray();
		game.contestantMob = set.contestants;
		game.grid = set.grid;
		game.miniMapCam = set.miniMap;
		game.mainCam = set.mainCamera.transform;
		game.camBorder = set.camBorder;
		game.inputs = set.input;
		game.contestantCount = v.contestants;
		game.contestantText = set.contestantHud;
		game.isRandomContPlacement = true;
		game.isShowtimeAnim = true;
		game.showtimeFlashSpeed = 0.15f;
		game.showtimeStaticSpeed = 0.1f;
		game.staticScreen = set.staticScreen;
		game.flash1 = set.flash1;
		game.flash2 = set.flash2;
		game.flash3 = set.flash3;
		game.blockingVolume = set.blockingVolume;
		game.itsShowtime = Clip("itsShowtime");
		game.staticSound = Clip("static");
		game.flash1Sound = Clip("flash1");
		game.flash2Sound = Clip("flash2");
		game.flash3Sound = Clip("flash3");
		game.preshowMusic = Clip("preshowMusic");
		game.showtimeMusic = Clip("showtimeMusic");
		game.musicSource = Kit.Audio(Kit.Obj("music", gameGo.transform));
		game.musicSource.loop = true;
		game.showtimeParticle = Kit.Obj("showtimeParticle", gui.transform, EpisodeSet.GuiPoint(512, 384, 1f)).AddComponent<ParticleSystem>();

		return set;
	}
}
