using System.Collections.Generic;
using UnityEngine;

// The tutorials (build indices Tutorial_01 .. Tutorial_08): the episode's set (BuildSet(n, true)) with the tutorial's
// s_epN_tuteManager on a root object of its own ("p_tuteManager": the managers call DontDestroyOnLoad(this) to carry
// it into the menu, which takes the whole root along), Dave, the tap-to-proceed and blocking layers, the fade to black,
// and the tutorial's listeners with what they watch.
//
// Under the GUI camera (the HUD lies flat at y 0, its buttons 1 thick), from the camera down:
//   "FadeToBlack"        y 6, a renderer only, shown by the manager at the end
//   "btn_TapToProceed"   y 3, a Button-layer box over the whole screen with an s_Button TapToProceed: while it is up,
//                        every tap lands on it (the HUD buttons under it too) and sends Proceed to the tutorial manager
//   HUD buttons          y 0
//   "TuteBlockingLayer"  y -1.2, a Button-layer box over the whole screen with no s_Button: it swallows the taps that
//                        would reach the set, but the HUD buttons above it still take theirs
//   Dave                 y 1.5, no colliders; his model, speech bubbles and lines are his children on his +x side,
//                        his spots on and off screen at each side are not ("DaveSpots")
public class TutorialParts
{
	public EpisodeSet set;
	public GameObject managerRoot;          // "p_tuteManager"
	public GameObject listeners;            // "TuteListeners"
	public s_gen_daveManager dave;
	public GameObject tapLayer;             // "btn_TapToProceed"
	public GameObject blockingLayer;        // "TuteBlockingLayer"
	public GameObject fadeLayer;            // "FadeToBlack"
	public ParticleSystem tapParticle;      // "p_tapParticle"
	public Transform tutePath;              // "_TutePath", where the tutorial has its own contestant route
}

public static partial class Scenes
{
	static partial void Tutorial(int n)
	{
		EpisodeSet set = BuildSet(n, true);
		TutorialParts t = TuteCommon(set);
		// tutorial n gets s_epN_tuteManager, but for 5 and 6: s_ep6_tuteManager introduces firearms and marks
		// lvl_05_TuteComplete, s_ep5_tuteManager speaks of the AMMO packs already met and marks lvl_06_TuteComplete
		switch (n)
		{
			case 1: Tute1(t); break;
			case 2: Tute2(t); break;
			case 3: Tute3(t); break;
			case 4: Tute4(t); break;
			case 5: Tute6(t); break;
			case 6: Tute5(t); break;
			case 7: Tute7(t); break;
			case 8: Tute8(t); break;
		}
	}

	// ---------------------------------------------------------------- what every tutorial has

	static TutorialParts TuteCommon(EpisodeSet set)
	{
		TutorialParts t = new TutorialParts { set = set };
		Transform gui = set.guiRoot;

		t.dave = BuildDave(gui);

		t.tapLayer = Kit.Box("btn_TapToProceed", gui, EpisodeSet.GuiPoint(512, 384, 3f), new Vector3(40f, 1f, 30f), Kit.ButtonLayer);
		t.tapLayer.AddComponent<s_Button>().buttonType = ButtonType.TapToProceed;
		t.tapLayer.SetActive(false);

		t.blockingLayer = Kit.Box("TuteBlockingLayer", gui, EpisodeSet.GuiPoint(512, 384, -1.2f), new Vector3(40f, 1f, 30f), Kit.ButtonLayer);
		t.blockingLayer.SetActive(false);

		t.fadeLayer = Kit.Obj("FadeToBlack", gui, EpisodeSet.GuiPoint(512, 384, 6f));
		t.fadeLayer.AddComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0f);
		t.fadeLayer.SetActive(false);

		t.tapParticle = Kit.Obj("p_tapParticle", null, Node(14.5f, 14.5f, 1f)).AddComponent<ParticleSystem>();
		t.tapParticle.gameObject.AddComponent<Renderer>();

		t.managerRoot = Kit.Obj("p_tuteManager");
		t.listeners = Kit.Obj("TuteListeners");

		// the economy ends a tutorial's show in its manager's TimeUp
		set.economy.isTutorial = true;
		set.economy.tutorialManager = t.managerRoot;

		// the tutorial managers watch the gate for the last contestant's death (isContestantDead) instead of the gate
		// ending the episode: every gate of a tutorial is a tute gate, or a second gate would end it the episode's way
		foreach (s_AStar_ZombieGate gate in set.gates) gate.isTuteGate = true;
		return t;
	}

	// Dave: model, bubbles and lines on his +x side (SetSpeechFacing(true) mirrors them to his -x side for the right
	// of the screen); his four spots at the screen's sides, in the HUD plane
	static s_gen_daveManager BuildDave(Transform gui)
	{
		Transform spots = Kit.Obj("DaveSpots", gui, gui.position).transform;
		Transform leftOn = Kit.Obj("dave_leftOn", spots, EpisodeSet.GuiPoint(130, 230, 1.5f)).transform;
		Transform leftOff = Kit.Obj("dave_leftOff", spots, EpisodeSet.GuiPoint(-220, 230, 1.5f)).transform;
		Transform rightOn = Kit.Obj("dave_rightOn", spots, EpisodeSet.GuiPoint(894, 230, 1.5f)).transform;
		Transform rightOff = Kit.Obj("dave_rightOff", spots, EpisodeSet.GuiPoint(1244, 230, 1.5f)).transform;

		Vector3 at = leftOff.position;
		GameObject go = Kit.Obj("Dave", gui, at);
		s_gen_daveManager dave = go.AddComponent<s_gen_daveManager>();
		dave.leftOn = leftOn;
		dave.leftOff = leftOff;
		dave.rightOn = rightOn;
		dave.rightOff = rightOff;

		GameObject model = Kit.Obj("daveModel", go.transform, at);
		model.AddComponent<Renderer>();
		model.transform.localScale = new Vector3(3f, 1f, 5f);
		dave.daveModel = model.transform;

		dave.speechBubbleLrg = Kit.Obj("speechBubbleLrg", go.transform, at + new Vector3(7.5f, -0.2f, 2f));
		dave.speechBubbleLrg.AddComponent<Renderer>();
		dave.speechBubbleLrg.transform.localScale = new Vector3(11f, 1f, 4.5f);
		dave.speechBubbleSml = Kit.Obj("speechBubbleSml", go.transform, at + new Vector3(5.5f, -0.2f, 2f));
		dave.speechBubbleSml.AddComponent<Renderer>();
		dave.speechBubbleSml.transform.localScale = new Vector3(7f, 1f, 2f);

		dave.dialogueLine1 = Kit.Text("dialogueLine1", go.transform, at + new Vector3(7.5f, 0.2f, 3.2f));
		dave.dialogueLine2 = Kit.Text("dialogueLine2", go.transform, at + new Vector3(7.5f, 0.2f, 2f));
		dave.dialogueLine3 = Kit.Text("dialogueLine3", go.transform, at + new Vector3(7.5f, 0.2f, 0.8f));
		return dave;
	}

	// "_TutePath": a loop of AINodes at those grid nodes (s_AStar_Mob_Control.Start finds it for a tute contestant mob)
	static Transform TutePath(TutorialParts t, params Vector2[] nodes)
	{
		GameObject path = Kit.Obj("_TutePath", null, Node(nodes[0].x, nodes[0].y));
		List<AINode> list = new List<AINode>();
		for (int i = 0; i < nodes.Length; i++)
			list.Add(Kit.Obj("tp" + (i + 1), path.transform, Node(nodes[i].x, nodes[i].y)).AddComponent<AINode>());
		for (int i = 0; i < list.Count; i++)
			list[i].nextNode.Add(list[(i + 1) % list.Count]);
		t.tutePath = path.transform;
		return path.transform;
	}

	// the contestants stand at those grid nodes when the scene starts and stay there at showtime (no random spawn);
	// their panels are wired here, as the game manager finds the panels' texts only after a random spawn
	static void PlaceContestants(EpisodeSet set, params Vector2[] nodes)
	{
		set.game.isRandomContPlacement = false;
		for (int i = 0; i < set.contestantUnits.Count && i < nodes.Length; i++)
			set.contestantUnits[i].transform.position = Node(nodes[i].x, nodes[i].y, 1f);
		for (int i = 0; i < set.contestantUnits.Count; i++)
			WireContestantHud(set, i, set.contestantUnits[i]);
	}

	// tutorials 1 and 2: their contestants walk the "_TutePath" and pay nothing on camera
	static void TuteContestantMob(EpisodeSet set, bool isTute1or2)
	{
		set.contestants.isTuteContestantMob = true;
		set.contestants.isTute1or2Cont = isTute1or2;
		foreach (s_AStar_Unit u in set.contestantUnits) u.isTute1or2Cont = isTute1or2;
	}

	// camera slots that take no part in this tutorial: never shown (the grid gathers only its active slots)
	static void KeepCamSlots(EpisodeSet set, int count)
	{
		for (int i = count; i < set.camGhosts.Count; i++) set.camGhosts[i].gameObject.SetActive(false);
	}

	static T Listener<T>(TutorialParts t, string name) where T : Component, new()
	{
		return Kit.Obj(name, t.listeners.transform).AddComponent<T>();
	}

	// a full-screen panel in the HUD plane (the static and flash of the tutorials' new-tool jingles), hidden
	static GameObject TutePanel(EpisodeSet set, string name, float height)
	{
		GameObject go = Kit.Obj(name, set.guiRoot, EpisodeSet.GuiPoint(512, 384, height));
		go.AddComponent<Renderer>();
		go.SetActive(false);
		return go;
	}

	// ---------------------------------------------------------------- 1: a camera, showtime, a gate, a test contestant

	// Taps: btn_TapToProceed x6, btn_KeyCam, cam1, btn_TapToProceed x2, btn_Showtime, (3.35 s) btn_TapToProceed x4,
	// (the camera goes to the gate) btn_TapToProceed x2, btn_Gate, btn_TapToProceed x3, any tap, a tap on the set near
	// the contestant (the zombies go there and kill him), btn_TapToProceed x4: the episode select.
	static void Tute1(TutorialParts t)
	{
		EpisodeSet set = t.set;

		// the slot to place (cam1, the plaza) and the three that the manager hides
		KeepCamSlots(set, 4);

		// the test contestant: p_Mob_Contestants, away until stage 13, then standing where he is ("he won't get far")
		TuteContestantMob(set, true);
		PlaceContestants(set, new Vector2(14, 6));
		TutePath(t, new Vector2(14, 5), new Vector2(14, 7));
		set.contestants.gameObject.SetActive(false);

		// the show starts the game manager's contestant mob, which must be in the scene then (the tute one is away):
		// an empty one, and the first contestant panel goes to the test contestant
		GameObject showMob = Kit.Obj("p_Mob_TuteShow", null, Node(2, 2));
		s_AStar_Mob_Control empty = showMob.AddComponent<s_AStar_Mob_Control>();
		empty.gridBig = set.grid;
		empty.mob = new List<s_AStar_Unit>();
		empty.isTuteContestantMob = true;
		set.game.contestantMob = empty;
		set.game.contestantText = new[] { set.contestantHud[1], set.contestantHud[2], set.contestantHud[3] };

		// no TimeUp in this manager: the show has no end at dawn
		set.economy.isNoTimerEnd = true;
		foreach (s_AStar_ZombieGate gate in set.gates) gate.isTute1or2 = true;

		s_ep1_tuteManager m = t.managerRoot.AddComponent<s_ep1_tuteManager>();
		m.isRunTute = true;
		m.dave = t.dave;
		m.tapToProceedLayer = t.tapLayer;
		m.blockingLayer = t.blockingLayer;
		m.fadeToBlackLayer = t.fadeLayer;
		m.keyCamButton = set.keyCamButton;
		m.showtimeButton = set.showtimeButton;
		m.zombieGateButton = set.gateButton;
		m.medkitButton = set.medkitButton;
		m.firearmsButton = set.weaponButton;
		m.camToHide1 = set.camGhosts[1];
		m.camToHide2 = set.camGhosts[2];
		m.camToHide3 = set.camGhosts[3];
		m.budgetText = set.budgetText;
		m.ratingsText = set.ratingsText;
		m.timerText = set.timerText;
		m.grid = set.grid;
		m.contestant1 = set.contestants;
		m.undo = set.undoButton.gameObject;
		m.mapToggle = set.mapButton.gameObject;
		m.tapParticle = t.tapParticle;
		m.inputManager = set.input;
		m.gameCamera = set.mainCamera.transform;

		s_ep1_camPlaceListener camPlace = Listener<s_ep1_camPlaceListener>(t, "ep1_camPlaceListener");
		camPlace.camPosition = set.camGhosts[0];
		camPlace.tuteManager = m;
		Listener<s_ep1_goLiveListener>(t, "ep1_goLiveListener").tuteManager = m;
		s_ep1_gateListener gateListener = Listener<s_ep1_gateListener>(t, "ep1_gateListener");
		gateListener.tuteGate = set.gate;
		gateListener.tuteManager = m;
		// the gate sends ZombiesLeftTheGate to its own object
		set.gate.gameObject.AddComponent<s_ep1_ZombieListener>().tuteManager = m;
	}

	// the contestant panel c shows that unit (what s_gen_managerGame.SpawnContestants does for its own mob)
	static void WireContestantHud(EpisodeSet set, int c, s_AStar_Unit unit)
	{
		foreach (Transform part in set.contestantHud[c].GetComponentsInChildren<Transform>(true))
		{
			if (part.name == "Cont_WeaponAmmo" + (c + 1)) unit.ammoText = part.GetComponent<TextMesh>();
			if (part.name == "Cont_Health" + (c + 1)) unit.healthText = part.GetComponent<TextMesh>();
			if (part.name == "Cont_WeaponIcon" + (c + 1)) unit.weaponIcon = part.GetComponent<Renderer>();
		}
	}

	// ---------------------------------------------------------------- 2: key cameras, the map view, a fill camera

	// Taps: btn_TapToProceed x7, btn_KeyCam, cam1, btn_KeyCam, cam2, btn_KeyCam, cam3, btn_Showtime, (3.35 s)
	// btn_TapToProceed x3, (8 s) btn_TapToProceed x5, btn_Map, btn_TapToProceed x3, btn_FillCam, cam4,
	// btn_TapToProceed x2, btn_CloseMap, btn_Gate, taps on the set to send the zombies at the contestants,
	// btn_TapToProceed x2: the episode select.
	static void Tute2(TutorialParts t)
	{
		EpisodeSet set = t.set;

		// three slots for the key cameras and cam4, the fill camera's, which the manager hides until the map view
		KeepCamSlots(set, 4);
		s_PlaceCam fillSlot = set.camGhosts[3];
		fillSlot.isHideForTute = true;

		// the contestants keep to the west street, where no key camera sees them, until "KILL THEM!"
		TuteContestantMob(set, true);
		TutePath(t, new Vector2(1, 12), new Vector2(1, 16), new Vector2(4, 14));
		PlaceContestants(set, new Vector2(1, 13), new Vector2(2, 13));

		// what the manager shows of them at showtime (hidden) and reveals once the fill camera is placed
		GameObject[] visuals = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			s_AStar_Unit u = set.contestantUnits[Mathf.Min(i, set.contestantUnits.Count - 1)];
			visuals[i] = Kit.Obj("contestantVisual" + (i + 1), u.transform, u.transform.position + new Vector3(0f, 2f, 0f));
			visuals[i].AddComponent<Renderer>().enabled = false;
			visuals[i].SetActive(false);
		}

		set.economy.isNoTimerEnd = true;
		foreach (s_AStar_ZombieGate gate in set.gates) gate.isTute1or2 = true;

		s_ep2_tuteManager m = t.managerRoot.AddComponent<s_ep2_tuteManager>();
		m.isRunTute = true;
		m.dave = t.dave;
		m.tapToProceedLayer = t.tapLayer;
		m.blockingLayer = t.blockingLayer;
		m.fadeToBlackLayer = t.fadeLayer;
		m.inputManager = set.input;
		m.keyCamButton = set.keyCamButton;
		m.showtimeButton = set.showtimeButton;
		m.fillCamButton = set.fillCamButton;
		m.miniMapButton = set.closeMapButton;     // back from the map view
		m.mapToggleButton = set.mapButton;        // into the map view
		m.undoButton = set.undoButton;
		m.zombieGateButton = set.gateButton;
		m.medkitButton = set.medkitButton;
		m.firearmsButton = set.weaponButton;
		m.camToHide1 = fillSlot;
		m.budgetText = set.budgetText;
		m.ratingsText = set.ratingsText;
		m.timerText = set.timerText;
		m.gameCamera = set.mainCamera.transform;
		m.contestants = set.contestantUnits[0].transform;
		m.contestantsMob = set.contestants;
		m.contestantsVisuals1 = visuals[0];
		m.contestantsVisuals2 = visuals[1];

		s_ep2_keyCamListener keyCam = Listener<s_ep2_keyCamListener>(t, "ep2_keyCamListener");
		keyCam.tuteManager = m;
		keyCam.economyManager = set.economy;
		Listener<s_ep2_goLiveListener>(t, "ep2_goLiveListener").tuteManager = m;
		Listener<s_ep2_camChangeListener>(t, "ep2_camChangeListener").tuteManager = m;
		s_ep2_camPlaceListener camPlace = Listener<s_ep2_camPlaceListener>(t, "ep2_camPlaceListener");
		camPlace.camPosition = fillSlot;
		camPlace.tuteManager = m;
		s_ep2_contestantListener contListener = Listener<s_ep2_contestantListener>(t, "ep2_contestantListener");
		contListener.tuteGate = set.gate;
		contListener.tuteManager = m;
	}

	// ---------------------------------------------------------------- 3: roadblocks, undo, ratings on camera, a fight

	// Taps: btn_TapToProceed x8, btn_Roadblock, two taps on streets (a roadblock each), btn_TapToProceed x6,
	// btn_KeyCam and camera slots (cam1 sees the plaza where the contestants walk), btn_Showtime, (a contestant comes
	// on camera) btn_TapToProceed x5, btn_Gate and taps on the set to bring the zombies to the contestants, (the fight)
	// btn_TapToProceed x3, then the zombies kill the contestants, any tap: the episode select.
	static void Tute3(TutorialParts t)
	{
		EpisodeSet set = t.set;

		// the contestants circle the plaza until the first fight sends them on the "_AlphaPath"; they stand south of
		// it, out of every camera slot's view, so that they come on camera only once the show is live
		TuteContestantMob(set, false);
		TutePath(t, new Vector2(14, 11), new Vector2(11, 14), new Vector2(14, 17), new Vector2(17, 14));
		PlaceContestants(set, new Vector2(14, 6), new Vector2(15, 6));

		s_ep3_tuteManager m = t.managerRoot.AddComponent<s_ep3_tuteManager>();
		m.isRunTute = true;
		m.dave = t.dave;
		m.tapToProceedLayer = t.tapLayer;
		m.blockingLayer = t.blockingLayer;
		m.fadeToBlackLayer = t.fadeLayer;
		m.keyCamButton = set.keyCamButton;
		m.showtimeButton = set.showtimeButton;
		m.roadblockButton = set.roadblockButton;
		m.undoButton = set.undoButton;
		m.gate = set.gate;
		m.economy = set.economy;
		m.inputManger = set.input;
		m.mainCamera = set.mainCamera.transform;
		m.gameCamera = set.mainCamera.transform;
		m.contestant = set.contestantUnits[0];
		m.contestants = set.contestants;

		s_ep3_roadblockListener roadblocks = Listener<s_ep3_roadblockListener>(t, "ep3_roadblockListener");
		roadblocks.tuteManager = m;
		roadblocks.economy = set.economy;

		// a fight listener on each contestant (the unit gets ContAttacked), each knowing the other
		List<s_ep3_fightListener> fights = new List<s_ep3_fightListener>();
		foreach (s_AStar_Unit u in set.contestantUnits)
		{
			s_ep3_fightListener f = u.gameObject.AddComponent<s_ep3_fightListener>();
			f.tuteManager = m;
			fights.Add(f);
		}
		for (int i = 0; i < fights.Count; i++) fights[i].fightListener = fights[(i + 1) % fights.Count];

		// a ratings listener on each camera slot: the first contestant on a placed camera explains ratings
		foreach (s_PlaceCam cam in set.camGhosts)
		{
			s_ep3_camRatingsListener r = cam.gameObject.AddComponent<s_ep3_camRatingsListener>();
			r.tuteManager = m;
			r.fight1 = fights[0];
			r.fight2 = fights[fights.Count > 1 ? 1 : 0];
			r.contestants = set.contestants;
		}
	}

	// ---------------------------------------------------------------- 4: zombies on the set, a wound, a medkit

	// Taps: btn_TapToProceed x2, set up (btn_KeyCam + slots, btn_Roadblock + streets), btn_Showtime, (the stray
	// zombies die, a contestant is wounded) btn_TapToProceed x5, btn_Medkit, a tap on the set near the contestants,
	// (the medkit is picked up) btn_TapToProceed x8, then the zombies kill the contestants, any tap: the episode select.
	static void Tute4(TutorialParts t)
	{
		EpisodeSet set = t.set;

		s_ep4_tuteManager m = t.managerRoot.AddComponent<s_ep4_tuteManager>();

		// the zombies that the cleaning crew missed: on the south street, on the contestants' way, away until showtime
		GameObject strayGo = Kit.Obj("p_Mob_TuteZombies", null, Node(9, 1));
		s_AStar_Mob_Control stray = strayGo.AddComponent<s_AStar_Mob_Control>();
		stray.gridBig = set.grid;
		stray.mob = new List<s_AStar_Unit>();
		stray.zombieGate = set.gate;
		stray.contestants = set.contestants;
		stray.deadzombie = set.deadZombiePrefab;
		stray.plus8Visual = set.gate.plus8Visual;
		stray.plus2Visual = set.gate.plus2Visual;
		stray.plus4BillVisual = set.gate.billPlus4Visual;
		stray.plus16BillVisual = set.gate.billPlus16Visual;
		stray.isTuteZombieMob = true;
		stray.tuteManager = m;
		stray.isSpawned = true;     // out on the set: it hunts the contestants (attack loop) like a released mob
		for (int i = 0; i < 2; i++)
		{
			s_AStar_Unit z = (s_AStar_Unit)Object.Instantiate(set.zombiePrefab, Node(9 + i, 1, 1.5f), Quaternion.identity);
			z.name = "TuteZombie" + (i + 1);
			z.transform.parent = strayGo.transform;
			z.gameObject.layer = Kit.Zombie;
			z.gridBig = set.grid;
			z.mobControl = stray;
			z.pathBig = new List<s_AStar_Node>();
			stray.mob.Add(z);
		}
		strayGo.SetActive(false);

		m.isRunTute = true;
		m.dave = t.dave;
		m.tapToProceedLayer = t.tapLayer;
		m.blockingLayer = t.blockingLayer;
		m.fadeToBlackLayer = t.fadeLayer;
		m.zombieGateButton = set.gateButton;
		m.medkitButton = set.medkitButton;
		m.firearmsButton = set.weaponButton;
		m.tuteZombieMob = stray;
		m.gameCamera = set.mainCamera.transform;
		m.contestants = set.contestantUnits[0].transform;
		m.contestantToWound = set.contestantUnits[0];
		m.grid = set.grid;
		m.gate = set.gate;
		m.economy = set.economy;
		m.inputManger = set.input;
		m.contestantMob = set.contestants;
	}

	// ---------------------------------------------------------------- s_ep5_tuteManager, tutorial 6: a head start (clicks)

	// s_ep5_tuteManager reads clicks (Mouse0), not Proceed: its blocking layer is up while Dave talks, and
	// "btn_TapToProceed" is on it, so the same tap name serves. Taps: btn_TapToProceed x5, then the episode as usual
	// (set up, btn_Showtime, btn_Gate, ...), and once the last contestant is dead, btn_TapToProceed: the episode select.
	static void Tute5(TutorialParts t)
	{
		EpisodeSet set = t.set;

		// the manager has no tap-to-proceed layer: the one built goes onto its blocking layer, shown with it
		t.tapLayer.transform.parent = t.blockingLayer.transform;
		t.tapLayer.SetActive(true);

		s_ep5_tuteManager m = t.managerRoot.AddComponent<s_ep5_tuteManager>();
		m.dave = t.dave;
		m.blockingLayer = t.blockingLayer;
		m.fadeToBlackLayer = t.fadeLayer;
		m.grid = set.grid;
		m.gameCamera = set.mainCamera.transform;
		m.gate = set.gate;
		m.economy = set.economy;
		m.inputManger = set.input;
		m.contestantMob = set.contestants;
	}

	// ---------------------------------------------------------------- s_ep6_tuteManager, tutorial 5: firearms

	// Taps: btn_TapToProceed x2, (the firearms jingle) btn_TapToProceed, set up, btn_Showtime, (6.35 s)
	// btn_TapToProceed x4, btn_Weapon, a tap on the set near the contestants, (the ammunition is picked up)
	// btn_TapToProceed x3, then the zombies kill the contestants, any tap: the episode select.
	static void Tute6(TutorialParts t)
	{
		EpisodeSet set = t.set;

		s_ep6_tuteManager m = t.managerRoot.AddComponent<s_ep6_tuteManager>();
		m.isRunTute = true;
		m.dave = t.dave;
		m.tapToProceedLayer = t.tapLayer;
		m.blockingLayer = t.blockingLayer;
		m.fadeToBlackLayer = t.fadeLayer;
		m.medkitButton = set.medkitButton;
		m.firearmsButton = set.weaponButton;
		m.undoButton = set.undoButton;
		m.gameCamera = set.mainCamera.transform;
		m.contestants = set.contestantUnits[0].transform;
		m.staticFlash = TutePanel(set, "tute_StaticFlash", 4.5f);
		m.firearmsFlash = TutePanel(set, "tute_FirearmsFlash", 4f);
		m.audioSource = Kit.Audio(Kit.Obj("tute_Audio", set.guiRoot, set.guiRoot.position));
		m.staticAudio = Clip("tuteStatic");
		m.firearmsAudio = Clip("tuteFirearms");
		m.gate = set.gate;
		m.economy = set.economy;
		m.inputManger = set.input;
		m.contestantMob = set.contestants;
	}

	// ---------------------------------------------------------------- 7: the whole neighbourhood

	// Taps: btn_TapToProceed x3, then the episode as usual; once the last contestant is dead, any tap: the episode select.
	static void Tute7(TutorialParts t)
	{
		EpisodeSet set = t.set;

		s_ep7_tuteManager m = t.managerRoot.AddComponent<s_ep7_tuteManager>();
		m.isRunTute = true;
		m.dave = t.dave;
		m.tapToProceedLayer = t.tapLayer;
		m.blockingLayer = t.blockingLayer;
		m.fadeToBlackLayer = t.fadeLayer;
		m.gate = set.gate;
		m.gameCamera = set.mainCamera.transform;
		m.economy = set.economy;
		m.inputManger = set.input;
		m.contestantMob = set.contestants;
	}

	// ---------------------------------------------------------------- 8: billboards

	// Taps: btn_TapToProceed x2, (the billboard jingle) btn_TapToProceed x3, btn_Billboard, billboard1,
	// btn_TapToProceed x3, then the episode as usual; once the last contestant is dead, any tap: the episode select.
	static void Tute8(TutorialParts t)
	{
		EpisodeSet set = t.set;

		s_ep8_tuteManager m = t.managerRoot.AddComponent<s_ep8_tuteManager>();
		m.isRunTute = true;
		m.dave = t.dave;
		m.tapToProceedLayer = t.tapLayer;
		m.blockingLayer = t.blockingLayer;
		m.fadeToBlackLayer = t.fadeLayer;
		m.billboardButton = set.billboardButton;
		m.staticFlash = TutePanel(set, "tute_StaticFlash", 4.5f);
		m.billboardFlash = TutePanel(set, "tute_BillboardFlash", 4f);
		m.audioSource = Kit.Audio(Kit.Obj("tute_Audio", set.guiRoot, set.guiRoot.position));
		m.staticAudio = Clip("tuteStatic");
		m.billboardAudio = Clip("tuteBillboard");
		m.billboardToPlace = set.billboardSlots[0];   // Z Cola's spot
		m.gate = set.gate;
		m.gameCamera = set.mainCamera.transform;
		m.economy = set.economy;
		m.inputManger = set.input;
		m.contestantMob = set.contestants;
	}
}
