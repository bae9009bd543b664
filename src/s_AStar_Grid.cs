/*
 * Builds a grid of s_AStar_Node cells spread out from this object's position, marks each cell
 * valid or not by raycast, and runs two queued A* searches. One search serves units that call
 * QuePath, the other mobs that call QueMobPath. Each runs in its own endless coroutine and yields
 * a frame whenever its millisecond budget is spent. The grid also drives a fog particle system
 * with one particle per cell, recoloured each LateUpdate from the cell's fogColor, and Update
 * shows or hides camera and billboard placement ghosts according to the active input button. Start
 * must build the grid before validation, the search loops and the fog use it, since all of them
 * index grid.
 */
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class s_AStar_Grid : MonoBehaviour
{

	#region @ Public Variables

	/// <summary>
	/// Set only at the end of BuildGrid; LateUpdate does nothing until then, so the fog code never
	/// indexes a grid that has not been allocated.
	/// </summary>
	private bool gridBuilt = false;

	/// <summary>
	/// Indexed [x, y] with x in 0..gridSize.x-1 and y in 0..gridSize.y-1. The cell at (x, y) sits
	/// at this transform's position plus gridRes*x on world X and gridRes*y on world Z.
	/// </summary>
	public s_AStar_Node[,] grid;

	public s_AStar_Grid smallGrid = default(s_AStar_Grid);

	public ParticleSystem fog = default(ParticleSystem);

	/// <summary>
	/// World spacing between neighbouring cell centres. With 2.5 and a 10 by 10 grid, the first and
	/// last centres on each axis are 9 * 2.5 = 22.5 units apart.
	/// </summary>
	public float gridRes = 2.5F;
	/// <summary>
	/// Both components are truncated to int wherever they are used as counts or bounds, so
	/// fractional sizes round down.
	/// </summary>
	public Vector2 gridSize = new Vector2(10, 10);

	public List<s_AStar_Node> listOfCorners = new List<s_AStar_Node>();

	/// <summary>
	/// If already true when Start runs, the raycast validation is skipped. It also gates the yellow
	/// gizmo sphere in OnDrawGizmos.
	/// </summary>
	public bool nodesChecked = false;

	//	   			RAYCAST SETTINGS

	public Vector3 raycastDir = Vector3.down;
	/// <summary>
	/// Passed with raycastDir and both layer names to every node's CheckValid.
	/// </summary>
	public float raycastDist = 30;

	public string groundLayer = "Ground";
	public string obstacleLayer = "Obstacles";

	//	   		DRAWING AND TESTING VARIABLES

	public bool showGrid = false;
	public bool showGridNumbers = false;
	public bool drawPath = false;
	public float nodeDrawSize = 0.5F;
	public Color validColour = Color.green;
	public Color invalidColour = Color.red;

	/// <summary>
	/// Update manages camera ghosts only while this is assigned and at least one ghost exists;
	/// billboardPre does the same for billboard ghosts.
	/// </summary>
	public s_PlaceCam camPre;
	public s_PlaceBillboard billboardPre;

	/// <summary>
	/// When false, a diagonal step is allowed only if both orthogonal neighbours sharing that
	/// corner are valid, so paths never squeeze between two blocked cells.
	/// </summary>
	public bool cutCorners = true;

	/// <summary>
	/// Filled in Start with the transforms of child cameras and billboards whose isPlaced was false
	/// at that moment.
	/// </summary>
	public List<Transform> camGhosts = new List<Transform>();
	public List<Transform> billboardGhosts = new List<Transform>();
	public List<Transform> billboardPositions = new List<Transform>();

	/// <summary>
	/// Milliseconds MobPathLoop may run before it yields a frame.
	/// </summary>
	public float maxTimeAllowedForMobPathfinding = 5;

	#endregion

	#region @ Private Variables

	private ParticleSystem.Particle[] fogNodes;

	/// <summary>
	/// Reused for every mob request and cleared at the start of each, so only one mob search can be
	/// in progress at a time.
	/// </summary>
	private List<s_AStar_SearchNode> mobOpenList = new List<s_AStar_SearchNode>();
	private List<s_AStar_SearchNode> mobClosedList = new List<s_AStar_SearchNode>();
	private List<s_AStar_Node> mobFinalPath = new List<s_AStar_Node>();

	/// <summary>
	/// First-in-first-out queue read from index 0 by MobPathLoop. An entry is removed once
	/// processed, whether or not a path was found.
	/// </summary>
	public List<s_AStar_QueMobPath> mobPathQue = new List<s_AStar_QueMobPath>();

	public List<s_AStar_Que> PathQue = new List<s_AStar_Que>();

	/// <summary>
	/// Milliseconds PathLoop may run before it yields a frame.
	/// </summary>
	public float maxTimeAllowedForPathfinding = 5;
	/// <summary>
	/// Number of budget overruns allowed per request. The counter resets for each request, so a
	/// search is abandoned on its 21st overrun, after at most 20 yielded frames.
	/// </summary>
	private int maxTicks = 20;
	private List<s_AStar_SearchNode> openList = new List<s_AStar_SearchNode>();
	private List<s_AStar_SearchNode> closedList = new List<s_AStar_SearchNode>();
	private List<s_AStar_Node> finalPath = new List<s_AStar_Node>();

	/// <summary>
	/// Every child s_PlaceCam found in Start, placed or not; ContOnCamera walks this list.
	/// </summary>
	private List<s_PlaceCam> sceneCams = new List<s_PlaceCam>();

	#endregion

	#region @ Emiting Nodes For Fog

	/// <summary>
	/// One particle per cell, in x-major order: particle i belongs to cell (i / gridSize.y, i %
	/// gridSize.y) in integer division.
	/// </summary>
	ParticleSystem.Particle[] fogParticles;

	/// <summary>
	/// Zero means the fog has not been emitted yet, which makes LateUpdate emit and lay out the
	/// particles on its next frame.
	/// </summary>
	int fogParticleCount;

	/// <summary>
	/// Emits one particle per cell and reads them back into a fresh array one larger than the live
	/// count; the count GetParticles returns bounds the loop. Each particle is placed 5 units above
	/// its cell with a random rotation, and each cell's fogColor is reset to grey. The indices walk
	/// y first and wrap at gridSize.y, so in a 10 by 10 grid particle 13 lands on cell (1, 3).
	/// </summary>
	public void StartShow()
	{
		fog.Emit((int)gridSize.x * (int)gridSize.y);
		fogParticles = new ParticleSystem.Particle[fog.particleCount + 1];
		fogParticleCount = fog.GetParticles(fogParticles);

		int i = 0, iy = 0, ix = 0;
		while(i < fogParticleCount)
		{
			fogParticles[i].position = new Vector3(grid[ix, iy].nodePos.x, grid[ix, iy].nodePos.y + 5, grid[ix, iy].nodePos.z);
			fogParticles[i].rotation = Random.Range(0, 359);
			grid[ix, iy].fogColor = Color.grey;
			
			iy++;
			if(iy >= (int)gridSize.y)
			{
				iy = 0;
				ix++;
			}
			
			++i;
		}
		fog.SetParticles(fogParticles, fogParticleCount);
	}

	#endregion

	/// <summary>
	/// Order matters: BuildGrid allocates the cells before CheckNodes raycasts them and before
	/// either search loop can read grid.
	/// </summary>
	void Start()
	{
		BuildGrid();

		if(!nodesChecked) { CheckNodes(); CheckCorners(); }

		camGhosts.Clear();

		// Every child camera goes into sceneCams, but only unplaced ones become ghosts toggled by
		// Update.
		foreach(s_PlaceCam c in GetComponentsInChildren<s_PlaceCam>())
		{
			sceneCams.Add(c);

			if(!c.isPlaced)
				camGhosts.Add(c.transform);

		}

		billboardGhosts.Clear();

		foreach(s_PlaceBillboard b in GetComponentsInChildren<s_PlaceBillboard>())
		{
			if(!b.isPlaced)
				billboardGhosts.Add(b.transform);
		}

		// Both loops run for the object's lifetime; neither coroutine ever exits its outer
		// while(true).
		StartCoroutine(PathLoop());
		StartCoroutine(MobPathLoop());
	}

	/// <summary>
	/// Every 10 seconds drops every pending request in both queues. The dropped requests' isInQue
	/// flags are left as they were.
	/// </summary>
	IEnumerator ClearQues()
	{
		while(true)
		{
			yield return new WaitForSeconds(10);
			mobPathQue.Clear();
			PathQue.Clear();
			yield return null;
		}
	}

	/// <summary>
	/// Camera ghosts appear only in CamPlacement mode, except those hidden for the tutorial. In any
	/// other mode every camera ghost is deactivated. Billboard ghosts follow BillboardPlacement the
	/// same way through their billboardGhost object.
	/// </summary>
	void Update()
	{
		if(camPre != null && camGhosts.Count > 0)
		{
			if(s_AStar_Input.buttonActive == ButtonActive.CamPlacement)
			{
				foreach(Transform c in camGhosts)
				{						
					s_PlaceCam camScript = c.GetComponent<s_PlaceCam>();

					if(!camScript.isHideForTute)
					{
						c.gameObject.SetActiveRecursively(true);

						// A feedback camera shows exactly one radius: the key radius renderer if
						// it is a key camera, otherwise the fill radius renderer. A non-feedback
						// camera has both radius components disabled.
						if(camScript.isFeedback)
						{
							if(camScript.isKeyCam)
							{
								camScript.fillRadius.enabled = false;
								camScript.keyRadius.renderer.enabled = true;
							}
							else
							{
								camScript.keyRadius.enabled = false;
								camScript.fillRadius.renderer.enabled = true;
							}
						}
						else
						{
							camScript.fillRadius.enabled = false;
							camScript.keyRadius.enabled = false;
						}
					}
				}
			}
			else
			{
				foreach(Transform c in camGhosts)
				{
					c.gameObject.SetActiveRecursively(false);
				}
			}
		}

		if(billboardPre != null && billboardGhosts.Count > 0)
		{
			if(s_AStar_Input.buttonActive == ButtonActive.BillboardPlacement)
			{
				foreach(Transform b in billboardGhosts)
				{
					b.GetComponent<s_PlaceBillboard>().billboardGhost.active = true;
				}
			}
			else
			{
				foreach(Transform b in billboardGhosts)
				{
					b.GetComponent<s_PlaceBillboard>().billboardGhost.active = false;
				}
			}
		}

	}

	/// <summary>
	/// Starts one more PathLoop. Every running copy pulls from the same PathQue and uses the same
	/// openList, closedList and finalPath.
	/// </summary>
	public void StartLoop()
	{
		StartCoroutine(PathLoop());
	}

	/// <summary>
	/// On the first built frame, emits and places one particle per cell. Each later frame calls
	/// CheckFog on every cell and copies its fogColor into the matching particle. The two branches
	/// differ only at emission: during showtime particles float 5 units above their cells with
	/// random rotation, otherwise 0.1 units above with rotation left unset.
	/// </summary>
	void LateUpdate()			//	FOG CALCULATION
	{
		if(gridBuilt)
		{
			if(s_gen_managerGame.isShowtime)
			{
				// The lay-out runs only while fogParticleCount is zero, so it happens once per
				// object unless the count is reset.
				if(fogParticleCount == 0)
				{
					fog.Emit((int)gridSize.x * (int)gridSize.y);
					fogParticles = new ParticleSystem.Particle[fog.particleCount + 1];
					fogParticleCount = fog.GetParticles(fogParticles);
					
					int i = 0, iy = 0, ix = 0;
					while(i < fogParticleCount)
					{
						fogParticles[i].position = new Vector3(grid[ix, iy].nodePos.x, grid[ix, iy].nodePos.y + 5, grid[ix, iy].nodePos.z);
						fogParticles[i].rotation = Random.Range(0, 359);
						grid[ix, iy].fogColor = Color.grey;
						
						iy++;
						if(iy >= (int)gridSize.y)
						{
							iy = 0;
							ix++;
						}
						
						++i;
					}
					fog.SetParticles(fogParticles, fogParticleCount);
				}
				else
				{
					// Same index walk as at emission, so particle i keeps mapping to the same cell
					// every frame.
					int i = 0, iy = 0, ix = 0;
					while(i < fogParticleCount)
					{
						grid[ix, iy].CheckFog();
						fogParticles[i].color = grid[ix, iy].fogColor;
						
						iy++;
						if(iy >= (int)gridSize.y)
						{
							iy = 0;
							ix++;
						}
						
						++i;
					}
					fog.SetParticles(fogParticles, fogParticleCount);
				}
			}
			else
			{
				if(fogParticleCount == 0)
				{
					fog.Emit((int)gridSize.x * (int)gridSize.y);
					fogParticles = new ParticleSystem.Particle[fog.particleCount + 1];
					fogParticleCount = fog.GetParticles(fogParticles);
					
					int i = 0, iy = 0, ix = 0;
					while(i < fogParticleCount)
					{
						fogParticles[i].position = new Vector3(grid[ix, iy].nodePos.x, grid[ix, iy].nodePos.y + 0.1F, grid[ix, iy].nodePos.z);
						
						grid[ix, iy].fogColor = Color.grey;
						
						iy++;
						if(iy >= (int)gridSize.y)
						{
							iy = 0;
							ix++;
						}
						
						++i;
					}
					fog.SetParticles(fogParticles, fogParticleCount);
				}
				else
				{
					int i = 0, iy = 0, ix = 0;
					while(i < fogParticleCount)
					{
						grid[ix, iy].CheckFog();
						fogParticles[i].color = grid[ix, iy].fogColor;
						
						iy++;
						if(iy >= (int)gridSize.y)
						{
							iy = 0;
							ix++;
						}
						
						++i;
					}
					fog.SetParticles(fogParticles, fogParticleCount);
				}
			}
		}
	}


	#region @ Build Grid
	/// <summary>
	/// Allocates every cell at its world position and computes its fog state. Validity is not set
	/// here; CheckNodes does that afterwards.
	/// </summary>
	void BuildGrid()
	{
		grid = new s_AStar_Node[(int)gridSize.x, (int)gridSize.y];
		
		for(int x = 0; x < gridSize.x; x++)
		{
			for(int y = 0; y < gridSize.y; y++)
			{
				grid[x, y] = new s_AStar_Node();
				grid[x, y].nodePos = new Vector3(transform.position.x + gridRes * x, transform.position.y, transform.position.z + gridRes * y);
				grid[x, y].indexX = x;
				grid[x, y].indexY = y;

				grid[x, y].CheckFog();
			}
		}

		gridBuilt = true;
	}
	#endregion

	/// <summary>
	/// Raycasts from each cell along raycastDir against the ground and obstacle layers through
	/// CheckValid, then records that validation is done.
	/// </summary>
	void CheckNodes()
	{
		foreach(s_AStar_Node n in grid)
			n.CheckValid(raycastDir, raycastDist, groundLayer, obstacleLayer);
		
		nodesChecked = true;
	}

	void CheckCorners()
	{
	}

	#region @ Pathfinding

	/// <summary>
	/// Stores the request on the unit's bigPathCalculating with isInQue set, so the unit can poll
	/// until PathLoop clears it. outputList is rewritten only if a path is found.
	/// </summary>
	public void QuePath(List<s_AStar_Node> outputList, s_AStar_Node start, s_AStar_Node end, s_AStar_Unit parentScript, bool isCheckCont)
	{
		s_AStar_Que newQue = new s_AStar_Que();
		newQue.output = outputList;
		newQue.start = start;
		newQue.end = end;
		newQue.isCheckCont = isCheckCont;
		newQue.parentScript = parentScript;

		parentScript.bigPathCalculating = newQue;

		parentScript.bigPathCalculating.isInQue = true;

		PathQue.Add(newQue);
	}

	/// <summary>
	/// Returns the request so the caller can poll isInQue and isComplete; isComplete becomes true
	/// only when MobPathLoop finds a path.
	/// </summary>
	public s_AStar_QueMobPath QueMobPath(List<s_AStar_Node> outputList, s_AStar_Node start, s_AStar_Node end)
	{
		s_AStar_QueMobPath newQue = new s_AStar_QueMobPath();
		newQue.output = outputList;
		newQue.start = start;
		newQue.end = end;
		newQue.isComplete = false;
		newQue.isInQue = true;

		mobPathQue.Add(newQue);

		return newQue;
	}
	
	/// <summary>
	/// A* over the grid for one request at a time from PathQue[0]. Orthogonal steps cost 10 and
	/// diagonal steps 14. The heuristic h is ten times the Manhattan distance to the end cell, and
	/// the open node with the lowest f = g + h is expanded next. The search ends when the end cell
	/// is chosen, when the open list empties, or when the overrun limit is hit. After every budget
	/// overrun the coroutine yields a frame and then resumes where it stopped.
	/// </summary>
	public IEnumerator PathLoop()
	{
		Stopwatch watch = new Stopwatch();
		watch.Start();

		int ticks = 0;

		while(true)
		{
			watch.Reset();
			watch.Start();
			ticks = 0;

			while(PathQue.Count > 0)
			{
				// Requests with a missing endpoint, or whose start and end are the same node, are
				// dropped without touching their output list.
				if(PathQue[0].end == null || PathQue[0].start == null || PathQue[0].start == PathQue[0].end)
				{
					PathQue[0].isInQue = false;
					PathQue.RemoveAt(0);
				}
				else
				{
					ticks = 0;
					float timeElapsed = watch.ElapsedMilliseconds;

					if(timeElapsed > maxTimeAllowedForPathfinding)
					{
						ticks++;

						if(ticks > maxTicks)
						{
							PathQue[0].isInQue = false;
							PathQue.RemoveAt(0);
							continue;
						}

						watch.Reset();
						watch.Start();
						yield return null;
					}

					//	Clear Lists
					
					if(finalPath.Count > 0) { finalPath.Clear(); }
					if(openList.Count > 0) { openList.Clear(); }
					if(closedList.Count > 0) { closedList.Clear(); }
					
					//	Create Start Node
					
					s_AStar_SearchNode currentNode = new s_AStar_SearchNode();
					// Search nodes are separate objects that copy only the grid indices; the route
					// is rebuilt later through their parentNode links.
					currentNode.indexX = PathQue[0].start.indexX;
					currentNode.indexY = PathQue[0].start.indexY;
					currentNode.isValid = PathQue[0].start.isValid;

					// With isCheckCont set and a contestant standing on the start cell, the start
					// search node is marked invalid.
					if(PathQue[0].isCheckCont && PathQue[0].start.isContestant)
						currentNode.isValid = false;

					currentNode.g = 0;
					
					bool pathIsValid = true;
					
					bool pathCalculating = true;

					while(pathCalculating && pathIsValid)
					{
						timeElapsed = watch.ElapsedMilliseconds;

						if(timeElapsed > maxTimeAllowedForPathfinding)
						{
							ticks++;

							if(ticks > maxTicks)
							{
								pathIsValid = false;
								continue;
							}

							watch.Reset();
							watch.Start();
							yield return null;
						}

						if(currentNode == null || PathQue.Count == 0)
						{
							pathIsValid = false;
						}
						else
						{
							bool up = false;
							bool down = false;
							bool left = false;
							bool right = false;
							
							// Records which orthogonal neighbours are valid, for the corner rule
							// applied to diagonals below.
							if(!cutCorners)
							{
								int x = currentNode.indexX - 1;
								int y = currentNode.indexY;
								if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y)
								{
									if(grid[x, y].isValid)
										left = true;
								}
								
								x = currentNode.indexX + 1;
								if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y)
								{
									if(grid[x, y].isValid)
										right = true;
								}
								
								x = currentNode.indexX;
								y = currentNode.indexY - 1;
								if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y)
								{
									if(grid[x, y].isValid)
										down = true;
								}
								
								y = currentNode.indexY + 1;
								if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y)
								{
									if(grid[x, y].isValid)
										up = true;
								}
							}
							
							// Visits the 3 by 3 block around the current cell. Positions outside
							// the grid, the current cell itself and invalid cells are skipped.
							for(int x = currentNode.indexX - 1; x <= currentNode.indexX + 1 && pathIsValid; x++)
							{
								for(int y = currentNode.indexY - 1; y <= currentNode.indexY + 1 && pathIsValid; y++)
								{
									timeElapsed = watch.ElapsedMilliseconds;
									
									if(timeElapsed > maxTimeAllowedForPathfinding)
									{
										ticks++;

										if(ticks > maxTicks)
										{
											pathIsValid = false;
											continue;
										}

										watch.Reset();
										watch.Start();
										yield return null;
									}
									
									if(x >= 0 && x < (int)gridSize.x && y >= 0 && y < (int)gridSize.y)
									{
										bool isCurrent = false;
										if(x == currentNode.indexX && y == currentNode.indexY)
											isCurrent = true;
										
										if(grid[x, y].isValid && !isCurrent)
										{
											bool shouldCheck = true;
											
											if(!cutCorners)
											{
												if(x == currentNode.indexX || y == currentNode.indexY)
												{
													shouldCheck = true;
												}
												else
												{
													// Example: the diagonal to (x-1, y-1) is checked
													// only if both the left and down neighbours are
													// valid.
													shouldCheck = false;
													if(down && left)
													{
														if(x < currentNode.indexX && y < currentNode.indexY)
															shouldCheck = true;
													}
													
													if(down && right)
													{
														if(x > currentNode.indexX && y < currentNode.indexY)
															shouldCheck = true;
													}
													
													if(up && left)
													{
														if(x < currentNode.indexX && y > currentNode.indexY)
															shouldCheck = true;
													}
													
													if(up && right)
													{
														if(x > currentNode.indexX && y > currentNode.indexY)
															shouldCheck = true;
													}
												}
											}
											
											if(shouldCheck)
											{
												int g = 0; 
												
												// 14 approximates 10 * sqrt(2) = 14.14, so two
												// diagonal steps cost 28 against 40 for the four
												// orthogonal steps they replace.
												if(x == currentNode.indexX || y == currentNode.indexY)
												{
													g = currentNode.g + 10;
												}
												else // Diagonal
												{
													g = currentNode.g + 14;
												}
												
												bool onLists = false;
												
												//	openList (g)
												for(int i = 0; i < openList.Count; i++)
												{
													// A cell already on the open list is re-parented to
													// the current node when this route reaches it with a
													// lower g; its f is recomputed with the same h.
													if(openList[i].indexX == grid[x, y].indexX && openList[i].indexY == grid[x, y].indexY)
													{
														onLists = true;
														
														if(openList[i].g > g)
														{
															openList[i].parentNode = currentNode;
															openList[i].g = g;
															openList[i].f = openList[i].g + openList[i].h;
														}
														break;
													}
												}
												
												//	closedList
												for(int i = 0; i < closedList.Count; i++)
												{
													// Closed cells are never reopened, even if a cheaper
													// route to them turns up later.
													if(closedList[i].indexX == grid[x, y].indexX && closedList[i].indexY == grid[x, y].indexY)
													{
														onLists = true;
														break;
													}
												}
												
												if(!onLists)
												{
													s_AStar_SearchNode newNode = new s_AStar_SearchNode();
													newNode.indexX = x;
													newNode.indexY = y;
													newNode.parentNode = currentNode;
													
													// Example: neighbour (3, 4) with end (7, 1) gives
													// |3-7| + |4-1| = 7, so h = 70.
													int xResult = grid[x, y].indexX - PathQue[0].end.indexX;
													int yResult = grid[x, y].indexY - PathQue[0].end.indexY;
													
													if(xResult < 0) { xResult *= -1; }
													if(yResult < 0) { yResult *= -1; }
													newNode.h = (xResult + yResult) * 10;
													
													newNode.g = g;
													
													newNode.f = newNode.g + newNode.h;
													
													openList.Add(newNode);
												}
											}
										}
									}
								}
							}
							
							// Sentinel above any f a grid of practical size reaches. The scan
							// keeps the first node with the lowest f when several tie.
							int lowest = 1000000000;
							
							s_AStar_SearchNode nextNode = null;
							
							for(int i = 0; i < openList.Count && pathIsValid; i++)
							{
								timeElapsed = watch.ElapsedMilliseconds;
								
								if(timeElapsed > maxTimeAllowedForPathfinding)
								{
									ticks++;

									if(ticks > maxTicks)
									{
										pathIsValid = false;
										continue;
									}

									watch.Reset();
									watch.Start();
									yield return null;
								}
								
								if(openList[i].f < lowest)
								{
									lowest = openList[i].f;
									nextNode = openList[i];
									
								}
							}
							
							
							// The start node is never on the open list, so on the first pass the
							// Remove finds nothing. nextNode stays null when the open list is
							// empty, which ends the search as failed.
							closedList.Add(currentNode);
							openList.Remove(currentNode);
							currentNode = nextNode;

							if(currentNode == null || PathQue.Count == 0)
							{
								pathIsValid = false;
							}
							else
							{
								// Walks parentNode links back from the end cell and then reverses
								// the list, so the output runs from start to end. The start search
								// node has no parent, so the walk breaks just before adding it.
								// For S to A to E the output is [A, E].
								if(currentNode.indexX == PathQue[0].end.indexX && currentNode.indexY == PathQue[0].end.indexY)
								{
									s_AStar_SearchNode node = currentNode;
									s_AStar_SearchNode newNode = currentNode.parentNode;
									bool complete = false;
									
									while(!complete)
									{
										//	If the node is equal to the start tile, the list is complete 
										//		 ensure this is the final iteration of while loop
										if(node.indexX == PathQue[0].start.indexX && node.indexY == PathQue[0].start.indexY)
										{
											complete = true;
										}
										
										
										//	Add the normal searchcells to the final grid
										s_AStar_Node pathNode = new s_AStar_Node();
										// Each path entry is a new s_AStar_Node copying the grid
										// cell's validity, position and indices, not a reference
										// to the grid cell.
										pathNode.isValid = grid[node.indexX, node.indexY].isValid;
										pathNode.nodePos = grid[node.indexX, node.indexY].nodePos;
										pathNode.indexX = node.indexX;
										pathNode.indexY = node.indexY;
										
										//	Add the node to our final path list
										finalPath.Add(pathNode);
										
										//	Set the newCell to the currentCell
										node = newNode;
										
										
										
										//	update the newNode if there are more to be built
										if(node.parentNode != null)
										{
											newNode = node.parentNode;
										}
										else
										{
											break;
										}
									}
									
									finalPath.Reverse();
									pathCalculating = false;
								}
							}
						}
					}

					// On failure the caller's list keeps its previous contents.
					if(finalPath.Count > 0)
					{
						PathQue[0].output.Clear();
						PathQue[0].output.AddRange(finalPath);
					}

					PathQue[0].isInQue = false;
					PathQue.RemoveAt(0);
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Same A* as PathLoop, but it reads mobPathQue with its own lists, stopwatch and budget. It
	/// skips the contestant check and sets isComplete on success. Running both loops in separate
	/// coroutines lets unit and mob searches advance in the same frame without sharing lists.
	/// </summary>
	public IEnumerator MobPathLoop()
	{
		Stopwatch mobWatch = new Stopwatch();
		mobWatch.Start();

		int ticks = 0;
		
		while(true)
		{
			mobWatch.Reset();
			mobWatch.Start();
			ticks = 0;

			while(mobPathQue.Count > 0)
			{
				if(mobPathQue[0].end == null || mobPathQue[0].start == null || mobPathQue[0].start == mobPathQue[0].end)
				{
					mobPathQue[0].isInQue = false;
					mobPathQue.RemoveAt(0);
				}
				else
				{
					ticks = 0;
					float timeElapsed = mobWatch.ElapsedMilliseconds;
					
					if(timeElapsed > maxTimeAllowedForMobPathfinding)
					{
						ticks++;

						if(ticks > maxTicks)
						{
							mobPathQue[0].isInQue = false;
							mobPathQue.RemoveAt(0);
							continue;
						}

						mobWatch.Reset();
						mobWatch.Start();
						yield return null;
					}

					//	Clear Lists

					if(mobFinalPath.Count > 0) { mobFinalPath.Clear(); }
					if(mobOpenList.Count > 0) { mobOpenList.Clear(); }
					if(mobClosedList.Count > 0) { mobClosedList.Clear(); }

					//	Create Start Node

					s_AStar_SearchNode currentNode = new s_AStar_SearchNode();
					currentNode.indexX = mobPathQue[0].start.indexX;
					currentNode.indexY = mobPathQue[0].start.indexY;
					currentNode.isValid = mobPathQue[0].start.isValid;
					currentNode.g = 0;

					bool pathIsValid = true;

					bool pathCalculating = true;

					while(pathCalculating && pathIsValid)
					{
						timeElapsed = mobWatch.ElapsedMilliseconds;
						
						if(timeElapsed > maxTimeAllowedForMobPathfinding)
						{
							ticks++;

							if(ticks > maxTicks)
							{
								pathIsValid = false;
								continue;
							}

							mobWatch.Reset();
							mobWatch.Start();
							yield return null;
						}

						if(currentNode == null || mobPathQue.Count == 0)
						{
							pathIsValid = false;
						}
						else
						{
							bool up = false; 
							bool down = false;
							bool left = false;
							bool right = false;

							if(!cutCorners)
							{
								int x = currentNode.indexX - 1;
								int y = currentNode.indexY;
								if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y)
								{
									if(grid[x, y].isValid)
										left = true;
								}
								
								x = currentNode.indexX + 1;
								if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y)
								{
									if(grid[x, y].isValid)
										right = true;
								}
								
								x = currentNode.indexX;
								y = currentNode.indexY - 1;
								if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y)
								{
									if(grid[x, y].isValid)
										down = true;
								}
								
								y = currentNode.indexY + 1;
								if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y)
								{
									if(grid[x, y].isValid)
										up = true;
								}
							}

							for(int x = currentNode.indexX - 1; x <= currentNode.indexX + 1 && pathIsValid; x++)
							{
								for(int y = currentNode.indexY - 1; y <= currentNode.indexY + 1 && pathIsValid; y++)
								{
									timeElapsed = mobWatch.ElapsedMilliseconds;
									
									if(timeElapsed > maxTimeAllowedForMobPathfinding)
									{
										ticks++;

										if(ticks > maxTicks)
										{
											pathIsValid = false;
											continue;
										}

										mobWatch.Reset();
										mobWatch.Start();
										yield return null;
									}
									
									if(x >= 0 && x < (int)gridSize.x && y >= 0 && y < (int)gridSize.y)
									{
										bool isCurrent = false;
										if(x == currentNode.indexX && y == currentNode.indexY)
											isCurrent = true;
										
										if(grid[x, y].isValid && !isCurrent)
										{
											bool shouldCheck = true;
											
											if(!cutCorners)
											{
												if(x == currentNode.indexX || y == currentNode.indexY)
												{
													shouldCheck = true;
												}
												else
												{
													shouldCheck = false;
													if(down && left)
													{
														if(x < currentNode.indexX && y < currentNode.indexY)
															shouldCheck = true;
													}
													
													if(down && right)
													{
														if(x > currentNode.indexX && y < currentNode.indexY)
															shouldCheck = true;
													}
													
													if(up && left)
													{
														if(x < currentNode.indexX && y > currentNode.indexY)
															shouldCheck = true;
													}
													
													if(up && right)
													{
														if(x > currentNode.indexX && y > currentNode.indexY)
															shouldCheck = true;
													}
												}
											}
											
											if(shouldCheck)
											{
												int g = 0; 
												
												if(x == currentNode.indexX || y == currentNode.indexY)
												{
													g = currentNode.g + 10;
												}
												else // Diagonal
												{
													g = currentNode.g + 14;
												}
												
												bool onLists = false;
												
												//	openList (g)
												for(int i = 0; i < mobOpenList.Count; i++)
												{
													if(mobOpenList[i].indexX == x && mobOpenList[i].indexY == y)
													{
														onLists = true;
														
														if(mobOpenList[i].g > g)
														{
															mobOpenList[i].parentNode = currentNode;
															mobOpenList[i].g = g;
															mobOpenList[i].f = mobOpenList[i].g + mobOpenList[i].h;
														}
														break;
													}
												}
												
												//	closedList
												for(int i = 0; i < mobClosedList.Count; i++)
												{
													// A match only sets the flag; the scan goes on to
													// the end of the closed list.
													if(mobClosedList[i].indexX == x && mobClosedList[i].indexY == y)
													{
														onLists = true;
													}
												}
												
												if(!onLists)
												{
													s_AStar_SearchNode newNode = new s_AStar_SearchNode();
													newNode.parentNode = currentNode;
													newNode.indexX = x;
													newNode.indexY = y;
													
													int xResult = x - mobPathQue[0].end.indexX;
													int yResult = y - mobPathQue[0].end.indexY;
													
													if(xResult < 0) { xResult *= -1; }
													if(yResult < 0) { yResult *= -1; }
													newNode.h = (xResult + yResult) * 10;
													
													newNode.g = g;
													
													newNode.f = newNode.g + newNode.h;
													
													mobOpenList.Add(newNode);
												}
											}
										}
									}
								}
							}
							
							int lowest = 1000000000;
							
							s_AStar_SearchNode nextNode = null;
							
							for(int i = 0; i < mobOpenList.Count && pathIsValid; i++)
							{
								timeElapsed = mobWatch.ElapsedMilliseconds;
								
								if(timeElapsed > maxTimeAllowedForMobPathfinding)
								{
									ticks++;

									if(ticks > maxTicks)
									{
										pathIsValid = false;
										continue;
									}

									mobWatch.Reset();
									mobWatch.Start();
									yield return null;
								}
								
								if(mobOpenList[i].f < lowest)
								{
									lowest = mobOpenList[i].f;
									nextNode = mobOpenList[i];
									
								}
							}

							mobClosedList.Add(currentNode);
							mobOpenList.Remove(currentNode);
							currentNode = nextNode;

							if(currentNode == null || mobPathQue.Count == 0)
							{
								pathIsValid = false;
							}
							else
							{
								// Same parent-chain rebuild as in PathLoop: the end cell is
								// included and the start cell is not.
								if(currentNode.indexX == mobPathQue[0].end.indexX && currentNode.indexY == mobPathQue[0].end.indexY)
								{
									s_AStar_SearchNode node = currentNode;
									s_AStar_SearchNode newNode = currentNode.parentNode;
									bool complete = false;
									
									while(!complete)
									{
										//	If the node is equal to the start tile, the list is complete 
										//		 ensure this is the final iteration of while loop
										if(node.indexX == mobPathQue[0].start.indexX && node.indexY == mobPathQue[0].start.indexY)
										{
											complete = true;
										}
										
										
										//	Add the normal searchcells to the final grid
										s_AStar_Node pathNode = new s_AStar_Node();
										pathNode.isValid = grid[node.indexX, node.indexY].isValid;
										pathNode.nodePos = grid[node.indexX, node.indexY].nodePos;
										pathNode.indexX = node.indexX;
										pathNode.indexY = node.indexY;
										
										//	Add the node to our final path list
										mobFinalPath.Add(pathNode);
										
										//	Set the newCell to the currentCell
										node = newNode;
										
										
										
										//	update the newNode if there are more to be built
										if(node.parentNode != null)
										{
											newNode = node.parentNode;
										}
										else
										{
											break;
										}
									}
									
									mobFinalPath.Reverse();
									pathCalculating = false;
								}
							}
						}
					}

					if(mobFinalPath.Count > 0)
					{
						mobPathQue[0].output.Clear();
						mobPathQue[0].output.AddRange(mobFinalPath);
						// isComplete is set only here, so a mob request that fails or is dropped
						// keeps isComplete false.
						mobPathQue[0].isComplete = true;
					}

					mobPathQue[0].isInQue = false;
					mobPathQue.RemoveAt(0);
				}
			}
			
			yield return null;
		}
	}

	#endregion

	#region @ Contestants
	/// <summary>
	/// For each placed camera, sets isContOnCam to whether a cell with the node's indices appears
	/// in that camera's visableNodes. Unplaced cameras keep their current value.
	/// </summary>
	public void ContOnCamera(s_AStar_Node node)
	{
		foreach(s_PlaceCam c in sceneCams)
		{
			if(c.isPlaced)
			{
				bool nodeInList = false;

				foreach(s_AStar_Node n in c.visableNodes)
				{
					if(n.indexX == node.indexX && n.indexY == node.indexY)
					{
						nodeInList = true;
						break;
					}
				}

				if(nodeInList)
				{
					c.isContOnCam = true;
				}
				else
				{
					c.isContOnCam = false;
				}
			}
		}
	}
	#endregion

	public s_AStar_Node GetNode(Vector3 target, bool isNeedValid)
	{
		// Subtracting half a cell before dividing makes truncation pick the nearest cell centre.
		// With gridRes 2.5 and origin x 0, target x 3.6 gives (3.6 + 1.25) / 2.5 = 1.94, so cell 1
		// at x 2.5; target x 3.8 gives 2.02, so cell 2 at x 5.0. The int cast truncates toward
		// zero, so results between -1 and 0 also become 0.
		int xResult = (int)((target.x - (transform.position.x + gridRes * -0.5F)) / gridRes);
		int yResult = (int)((target.z - (transform.position.z + gridRes * -0.5F)) / gridRes);
		
		// Only the high side is clamped; a target far enough below the origin still gives a
		// negative index and the method returns null.
		if(xResult >= (int)gridSize.x)
			xResult = (int)gridSize.x - 1;
		
		if(yResult >= (int)gridSize.y)
			yResult = (int)gridSize.y - 1;

		if(xResult >= 0 && xResult < gridSize.x && yResult >= 0 && yResult < gridSize.y)
		{
			s_AStar_Node node;
			
			if(grid[xResult, yResult] != null)
			{
				node = grid[xResult, yResult];

				// Searches outward up to 5 cells, checking +x, -x, +y and -y at each distance in
				// that order, and returns the first valid cell. If none is found, the original
				// invalid cell is returned.
				if(isNeedValid)
				{
					int count = 0;

					Vector3 pos = node.nodePos;

					int x = xResult;
					int y = yResult;

					while(!node.isValid)
					{
						count++;
						
						if(count > 5)
							break;

						//	CHECK X + 1
						x = xResult + count;
						y = yResult;
						if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y && grid[x, y].isValid)
						{
							node = grid[x, y];
							return node;
						}

						//	CHECK X - 1
						x = xResult - count;
						y = yResult;
						if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y && grid[x, y].isValid)
						{
							node = grid[x, y];
							return node;
						}

						//	CHECK Y + 1
						y = yResult + count;
						x = xResult;
						if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y && grid[x, y].isValid)
						{
							node = grid[x, y];
							return node;
						}

						//	CHECK Y - 1
						y = yResult - count;
						x = xResult;
						if(x >= 0 && x < gridSize.x && y >= 0 && y < gridSize.y && grid[x, y].isValid)
						{
							node = grid[x, y];
							return node;
						}
					}
				}
			}
			else
			{
				node = null;
				return node;
			}
			
			return node;
		}

		//	NODE CANT BE FOUND
		return null;
	}

	/// <summary>
	/// Draws a cube per cell when showGrid is set: yellow if valid and seen by a camera,
	/// validColour if only valid, invalidColour otherwise. Once nodes are checked, it also marks
	/// the cell chosen by the x and y fields with a yellow sphere.
	/// </summary>
	void OnDrawGizmos()
	{
		if(showGrid)
		{
			if(grid != null)
			{
				foreach(s_AStar_Node n in grid)
				{
					if(n.isValid)
					{
						if(n.isVisableByCam)
							Gizmos.color = Color.yellow;
						else
							Gizmos.color = validColour;
					}
					else
						Gizmos.color = invalidColour;

					Gizmos.DrawCube(n.nodePos, new Vector3(nodeDrawSize, nodeDrawSize, nodeDrawSize));
				}
			}
		}

		if(nodesChecked && grid != null)
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(grid[x,y].nodePos, 2f);
		}
	}
	
	#region @ Variables for Gui
	public TextMesh textMesh;
	/// <summary>
	/// Index grid directly in OnDrawGizmos, so they must stay within 0..gridSize-1 on their axis.
	/// </summary>
	public int x = 0;
	public int y = 0;
	#endregion
}
