using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The level objects of an episode (cameras, roadblocks, pickups, the mini-map and the episode's lists), placed
// through the HUD and the set as a player places them, and judged by what the game then does with them.
public class LevelObjectTests
{
	// world position of set node (i, j) (Scenes.Episode.cs: 2.5 units a node from the set's corner)
	static Vector3 SetNode(float i, float j) { return new Vector3(i * 2.5f, 0f, j * 2.5f); }

	/// <summary>
	/// First throws when no scene object has that name, so a ghost that a test names must exist in
	/// the loaded scene.
	/// </summary>
	static s_PlaceCam Cam(string name) { return Engine.SceneObjects.First(go => go.name == name).GetComponent<s_PlaceCam>(); }

	// the grid's path between two nodes, as the mobs ask for it: the grid indices of its nodes
	static List<Vector2> Path(s_AStar_Grid grid, Vector3 from, Vector3 to)
	{
		// The grid fills this list. QueMobPath only queues the request, so the list is complete
		// only once isInQue has gone false.
		List<s_AStar_Node> output = new List<s_AStar_Node>();
		s_AStar_QueMobPath path = grid.QueMobPath(output, grid.GetNode(from, true), grid.GetNode(to, true));
		// If the queue doesn't finish within 2 seconds of game time, the test fails here rather
		// than comparing a partial path.
		Assert.True(Play.Until(() => !path.isInQue, 2f));
		return output.Select(Index).ToList();
	}

	/// <summary>
	/// Nodes are compared by grid index so that paths from separate queries compare by value.
	/// </summary>
	static Vector2 Index(s_AStar_Node n) { return new Vector2(n.indexX, n.indexY); }

	[Fact]
	public void ATappedGhostBecomesAPlacedKeyCameraThatSeesTheNodesAroundIt()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		// Level 1 starts with 3 key cameras in hand.
		Assert.Equal("3", Play.Text("txt_KeyCams"));

		Play.PlaceKeyCam("cam1");

		s_PlaceCam cam = Cam("cam1");
		Assert.True(cam.isPlaced);
		Assert.True(cam.isKeyCam);
		Assert.Equal("2", Play.Text("txt_KeyCams"));
		// Placing a camera ends the placement mode.
		Assert.Equal(ButtonActive.None, s_AStar_Input.buttonActive);
		// the placed camera stays shown while the ghosts go with the placement mode
		Assert.NotNull(Host.Find("cam1"));
		Assert.Null(Host.Find("cam2"));

		s_AStar_Grid grid = Play.Find<s_AStar_Grid>();
		s_AStar_Node under = grid.GetNode(cam.transform.position, true);
		Assert.Contains(under, cam.visableNodes);
		Assert.All(cam.visableNodes, n => Assert.True(n.isVisableByCam));
		Assert.False(grid.GetNode(SetNode(1, 1), true).isVisableByCam);   // the far corner stays in the fog
		Play.NoErrors();
	}

	[Fact]
	public void KeyCamerasRunOutAndUndoGivesTheLastOneBack()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		Play.PlaceKeyCam("cam1");
		Play.PlaceKeyCam("cam2");
		Play.PlaceKeyCam("cam3");
		Assert.Equal("0", Play.Text("txt_KeyCams"));

		// none left: a ghost tapped in the placement mode stays a ghost
		Play.PlaceKeyCam("cam4");
		// With the count at 0, the tap places nothing and the count doesn't go below 0.
		Assert.False(Cam("cam4").isPlaced);
		Assert.Equal("0", Play.Text("txt_KeyCams"));

		// undo takes back the last one: its count, its slot among the ghosts and the nodes it saw
		s_PlaceCam cam3 = Cam("cam3");
		// A copy is taken, so the check after undo doesn't depend on what undo does to the
		// camera's own list.
		List<s_AStar_Node> seen = cam3.visableNodes.ToList();
		Assert.True(Host.Tap("btn_Undo"));
		Host.Frame();
		Assert.False(cam3.isPlaced);
		Assert.Equal("1", Play.Text("txt_KeyCams"));
		Assert.Contains(cam3.transform, Play.Find<s_AStar_Grid>().camGhosts);
		Assert.All(seen, n => Assert.False(n.isVisableByCam));
		// Undo takes back only the last placement.
		Assert.True(Cam("cam2").isPlaced);

		// The camera given back can be spent on a ghost that failed before.
		Play.PlaceKeyCam("cam4");
		Assert.True(Cam("cam4").isPlaced);
		Assert.Equal("0", Play.Text("txt_KeyCams"));
		Play.NoErrors();
	}

	[Fact]
	public void AFillCameraDuringTheShowCostsItsPriceAndNothingWhenTheBudgetIsShort()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		Play.Showtime();
		Assert.True(Host.Tap("btn_Map"));
		// The map view stops game time, so the budget changes only by the purchases below. Fill
		// cameras mustn't draw on the key cameras.
		int keyCams = Play.Find<s_gen_managerEconomy>().episodeKeyCams;

		int budget = s_gen_managerEconomy.currentBudget;
		Assert.True(Host.Tap("btn_FillCam"));
		Assert.Equal(ButtonActive.CamPlacement, s_AStar_Input.buttonActive);
		Assert.True(Host.Tap("cam1"));
		Assert.True(Cam("cam1").isPlaced);
		Assert.False(Cam("cam1").isKeyCam);
		// A fill camera costs 1000.
		Assert.Equal(budget - 1000, s_gen_managerEconomy.currentBudget);
		Assert.Equal(1, s_gen_saveData.fillCamsUsed);
		Assert.Equal(keyCams, Play.Find<s_gen_managerEconomy>().episodeKeyCams);

		Assert.True(Host.Tap("btn_FillCam"));
		Assert.True(Host.Tap("cam2"));
		Assert.True(Cam("cam2").isPlaced);
		budget = s_gen_managerEconomy.currentBudget;
		// After two purchases less than 1000 is left, which is what makes the third tap a failed
		// purchase.
		Assert.True(budget < 1000);

		// too little left for a third
		Assert.True(Host.Tap("btn_FillCam"));
		Assert.True(Host.Tap("cam3"));
		Assert.False(Cam("cam3").isPlaced);
		Assert.Equal(budget, s_gen_managerEconomy.currentBudget);
		// A failed purchase is neither charged nor counted.
		Assert.Equal(2, s_gen_saveData.fillCamsUsed);

		Assert.True(Host.Tap("btn_CloseMap"));
		Host.Frame();
		// The HUD shows the budget as it was left in the map view.
		Assert.Equal(s_gen_managerEconomy.currentBudget.ToString(), Play.Text("txt_Budget"));
		Play.NoErrors();
	}

	[Fact]
	public void ARoadblockBlocksTheNodesItSpansSoPathsGoRoundIt()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_03);
		s_AStar_Grid grid = Play.Find<s_AStar_Grid>();
		s_AStar_Node alley = grid.GetNode(SetNode(7, 7), true);
		// from the south street to the cross street the way is up the alley
		Vector3 south = SetNode(7, 1), north = SetNode(7, 14);
		List<Vector2> before = Path(grid, south, north);
		Assert.Contains(Index(alley), before);

		Assert.True(Host.Tap("btn_Roadblock"));
		Assert.Equal(ButtonActive.RoadblockPlacement, s_AStar_Input.buttonActive);
		Assert.True(Host.Tap("spot_alley"));
		Host.Frame();
		Assert.Equal("1", Play.Text("txt_Roadblocks"));
		s_Roadblock roadblock = Play.Find<s_Roadblock>();
		// A roadblock spans 3 nodes. Here one of them is in a building (see the undo below).
		Assert.Equal(3, roadblock.nodes.Count);
		Assert.Contains(alley, roadblock.nodes);
		Assert.All(roadblock.nodes, n => Assert.False(n.isValid || n.isWalkable));

		List<Vector2> after = Path(grid, south, north);
		Assert.NotEmpty(after);
		Assert.Empty(after.Intersect(roadblock.nodes.Select(Index)));
		// The detour round the roadblock is longer than the way up the alley.
		Assert.True(after.Count > before.Count);

		// an open place is no road to block
		Assert.True(Host.Tap("spot_plaza"));
		Host.Frame();
		Assert.Equal("1", Play.Text("txt_Roadblocks"));
		// The plaza tap spent no roadblock and added no object.
		Assert.Single(Engine.SceneObjects, go => go.GetComponent<s_Roadblock>() != null);

		// undone, the way up the alley is open again and the roadblock is back in hand
		List<s_AStar_Node> spanned = roadblock.nodes.ToList();
		Assert.True(Host.Tap("btn_Undo"));
		Host.Frame();
		// Unity's == reports a destroyed object as null, which Assert.Null would not see.
		Assert.True(roadblock == null);
		Assert.Equal("2", Play.Text("txt_Roadblocks"));
		Assert.True(alley.isValid && alley.isWalkable);
		Assert.Contains(Index(alley), Path(grid, south, north));
		// Undo restores only the nodes the roadblock made invalid. The building node stays
		// invalid.
		Assert.Single(spanned, n => !n.isValid);   // the one in the building stays a building

		// the last one ends the placement mode; with none left nothing is placed
		Assert.True(Host.Tap("spot_alley"));
		Host.TapAt(802, 374);   // the east street, on the set's last column
		Host.Frame();
		Assert.Equal("0", Play.Text("txt_Roadblocks"));
		Assert.Equal(ButtonActive.None, s_AStar_Input.buttonActive);
		Assert.True(Host.Tap("btn_Roadblock"));
		Assert.True(Host.Tap("spot_southStreet_w"));
		Host.Frame();
		Assert.Equal("0", Play.Text("txt_Roadblocks"));
		// Two are left in the scene: the two just placed. The tap with none in hand added none.
		Assert.Equal(2, Engine.SceneObjects.Count(go => go.GetComponent<s_Roadblock>() != null));
		Play.NoErrors();
	}

	// the contestants' route: at a waypoint they head for its next one, whatever waypoints come after it in the path
	[Fact]
	public void AContestantAtAWaypointHeadsForItsNextOne()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		s_AStar_Mob_Control contestants = Host.Find("p_Mob_Contestants").GetComponent<s_AStar_Mob_Control>();
		AINode wp3 = Host.Find("wp3").GetComponent<AINode>();
		// The contestant is 1 unit from wp3, yet the node it gets is wp4.
		contestants.mob[0].transform.position = wp3.transform.position + new Vector3(1f, 0f, 0f);
		contestants.GetClosestNode();
		Assert.Same(Host.Find("wp4").GetComponent<AINode>(), contestants.currentNode);
		Play.NoErrors();
	}

	[Fact]
	public void AWeaponPlacedDuringTheShowIsFetchedByAContestant()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		Play.PlaceKeyCam("cam2");   // on camera the pickup pays the show (ContPickup)
		Play.Showtime();
		s_AStar_Unit contestant = Host.Find("Contestant1").GetComponent<s_AStar_Unit>();
		Assert.Equal("0 / 12", contestant.ammoText.text);

		Assert.True(Host.Tap("Contestant1"));   // on the inset: the main camera goes over them
		Assert.True(Host.Tap("btn_Weapon"));
		Host.TapAt(612, 384);                  // a little ahead of them
		// The placed weapon is the only entry in the level's firearms list.
		s_firearms weapon = Assert.Single(s_LevelObjectList.firearms);

		// A fetched pickup leaves the list within 5 seconds of game time.
		Assert.True(Play.Until(() => s_LevelObjectList.firearms.Count == 0, 5f));
		Host.Frame();
		Assert.True(weapon == null);
		// The pickup took the ammo from 0 to 3 of 12.
		Assert.Equal("3 / 12", contestant.ammoText.text);
		Play.NoErrors();
	}

	[Fact]
	public void AMedkitIsFetchedOnlyByAWoundedContestant()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		Play.PlaceKeyCam("cam2");   // on camera the wound and the pickup pay the show (ContWounded, ContPickup)
		Play.Showtime();
		s_AStar_Unit contestant = Host.Find("Contestant1").GetComponent<s_AStar_Unit>();
		Assert.True(Host.Tap("Contestant1"));
		Assert.True(Host.Tap("btn_Medkit"));
		Host.TapAt(612, 384);
		s_medkits medkit = Assert.Single(s_LevelObjectList.medkits);

		// seen, but a contestant in good health walks on
		Host.Wait(2f);
		Assert.True(medkit.isSeenByCon);
		Assert.Single(s_LevelObjectList.medkits);

		// 20 - 11 leaves 9, which makes the contestant wounded.
		contestant.TakeDamage(11);
		Host.Frame();
		Assert.Equal("9", contestant.healthText.text);
		Assert.True(Play.Until(() => s_LevelObjectList.medkits.Count == 0, 5f));
		Host.Frame();
		Assert.True(medkit == null);
		// The medkit heals back to 20.
		Assert.Equal("20", contestant.healthText.text);
		Play.NoErrors();
	}

	[Fact]
	public void AContestantInViewOfAPlacedCameraRaisesTheRatings()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		Play.PlaceKeyCam("cam2");   // the south-west corner, where the contestant sets out
		Play.Showtime();
		float start = Play.Find<s_gen_managerEconomy>().startingRatings;

		Host.Wait(1.5f);
		Assert.True(Cam("cam2").isContOnCam);
		float ratings = s_gen_managerEconomy.currentRatings;
		Assert.True(ratings > start, "ratings " + ratings);
		// In 1.5 seconds a payment once a second stays under this bound of four gains, and a
		// payment every frame goes over it.
		Assert.True(ratings <= start + 4 * Play.Find<s_gen_managerEconomy>().contOnCamGain, "paid more than once a second: " + ratings);
		// The HUD shows the ratings cut to a whole number.
		Assert.Equal("< " + (int)ratings + " %", Play.Text("txt_Ratings"));
		Play.NoErrors();
	}

	[Fact]
	public void AContestantInViewOfAPlacedCameraAndAFacingBillboardRaisesTheRatingsMore()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_08);
		Play.PlaceKeyCam("cam1");   // the plaza, where the contestants pass the billboards' streets
		Assert.True(Host.Tap("btn_Billboard"));
		Assert.True(Host.Tap("billboard1"));
		Assert.True(Host.Tap("btn_Billboard"));
		Assert.True(Host.Tap("billboard3"));
		Play.Showtime();
		s_gen_managerEconomy economy = Play.Find<s_gen_managerEconomy>();
		s_gen_episodeEnd end = Play.Find<s_gen_episodeEnd>();

		// the billboard's gain goes to the ratings and counts toward the episode's billboard goal
		Assert.True(Play.Until(() => end.billboardRatings > 0f, 120f), "no billboard ratings");
		// Until stops on the first frame with billboard ratings, so this is one payment: the
		// on-camera gain times the multiplier.
		Assert.Equal(economy.contOnCamGain * economy.billboardMultiplier, end.billboardRatings);
		Play.NoErrors();
	}

	[Fact]
	public void TheMapToggleSwitchesTheMiniMapBetweenInsetAndFullScreen()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		s_MiniMapCam map = Play.Find<s_MiniMapCam>();
		Camera camera = map.GetComponent<Camera>();
		// The inset is the rectangle given by the mini-map's left, top, width and height fields.
		Rect full = new Rect(0, 0, Screen.width, Screen.height), inset = new Rect(map.left, map.top, map.width, map.height);

		Play.Showtime();
		Assert.Equal(inset, camera.pixelRect);

		Assert.True(Host.Tap("btn_Map"));
		Assert.Equal(full, camera.pixelRect);
		Assert.True(s_AStar_Input.isMiniMapView);
		Assert.NotNull(Host.Find("btn_FillCam"));
		Assert.Null(Host.Find("btn_Gate"));
		// The full-screen map stops game time, and closing it starts time again.
		Assert.Equal(0f, Time.timeScale);

		Assert.True(Host.Tap("btn_CloseMap"));
		Assert.Equal(inset, camera.pixelRect);
		Assert.False(s_AStar_Input.isMiniMapView);
		Assert.NotNull(Host.Find("btn_Gate"));
		Assert.Equal(1f, Time.timeScale);
		Play.NoErrors();
	}

	[Fact]
	public void WhatAnEpisodePlacedIsGoneWhenTheNextOneStarts()
	{
		Play.Start();
		Play.Load(LevelOrder.Level_01);
		Play.PlaceKeyCam("cam1");
		Play.Showtime();
		Assert.True(Host.Tap("btn_Weapon"));
		Host.TapAt(512, 384);
		Assert.True(Host.Tap("btn_Gate"));
		Assert.Single(s_LevelObjectList.firearms);
		Assert.Single(s_LevelObjectList.ZombieMobs);

		Assert.True(Host.Tap("btn_Menu"));
		Host.Frame();
		// The menu button goes back to the Game scene.
		Assert.Equal((int)LevelOrder.Game, Application.loadedLevel);
		Play.Load(LevelOrder.Level_01);

		// Loading an episode empties the level's object lists.
		Assert.Empty(s_LevelObjectList.firearms);
		Assert.Empty(s_LevelObjectList.medkits);
		Assert.Empty(s_LevelObjectList.ZombieMobs);
		Assert.False(s_gen_managerGame.isShowtime);
		Assert.NotNull(Host.Find("btn_Showtime"));
		// nothing of the last episode is left to undo
		Assert.True(Host.Tap("btn_Undo"));
		Assert.Equal("3", Play.Text("txt_KeyCams"));
		Play.NoErrors();
	}
}
