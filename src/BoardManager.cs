/*
 * Lays out the board's child tiles on a grid, spawns unit pieces from info objects, turns mouse
 * and touch input into taps or quick swipes, and animates moves and battle results. A unit click
 * goes through OnUnitClicked and SelectUnit, which raises OnUnitSelected; outside code then
 * answers with ShowPossibleMoves to light target tiles. A tile click passes CheckMoveCorrect and
 * raises OnMoveSelected, and MoveUnit later tweens the piece and ends in MoveUnitCompleted and,
 * for battles, OnAttackMenuClosed. Units are shared by id in _unitsDict and tiles by an "_x_y" key
 * in _tilesDict. OrganizeLevel must run before GridPosToScreenPos gives board positions, because
 * it sets the grid origin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.EventSystems;
using System;
using System.Linq;


public class BoardManager : MonoBehaviour {

	/// <summary>
	/// Raised by InitBoard when originalSetup is false, and by OnUnitClicked after two setup pieces
	/// swap places.
	/// </summary>
	public delegate void UnitSwappedDelegate();
	public UnitSwappedDelegate OnUnitSwapped;
	/// <summary>
	/// Raised when a free move finishes its tween, and again after a battle result is applied in
	/// OnAttackMenuClosed.
	/// </summary>
	public delegate void UnitMovedDelegate();
	public UnitMovedDelegate OnUnitMoved;
	/// <summary>
	/// Carries the selected unit's id and the grid cell of the tile the player confirmed.
	/// </summary>
	public delegate void UnitMoveSelectedDelegate(int unitId, int targetX, int targetY);
	public UnitMoveSelectedDelegate OnMoveSelected;
	/// <summary>
	/// SelectUnit invokes this outside setup mode with no null check, so a listener must be
	/// assigned before a unit is selected in play.
	/// </summary>
	public delegate void UnitSelectedDelegate(int player, int unitId, int targetX, int targetY);
	public UnitSelectedDelegate OnUnitSelected;
	public GameObject AttackPopup;
	public bool IsTutorial = false;
	/// <summary>
	/// Local-space size of one column and one row; OrganizeLevel snaps children with these and
	/// GridPosToScreenPos spaces them.
	/// </summary>
	private float tileWidth = 1.15f;
	private float tileHeight = 1.63f;

	/// <summary>
	/// Local position of grid cell (0,0): floored on OrganizeLevel's first pass, then replaced by
	/// the exact snapped bottom corner.
	/// </summary>
	private float _contentZeroX = 0;
	private float _contentZeroY = 0;
	/// <summary>
	/// Id of the selected unit and a key into _unitsDict, or -1 when nothing is selected.
	/// </summary>
	private int _highlightedUnit = -1;
	/// <summary>
	/// Kept after DeSelectUnit so AllowInput can reselect it; cleared when that unit is destroyed
	/// or the units are rebuilt.
	/// </summary>
	private UnitScript _lastSelectedUnit = null;
	private Dictionary<int, UnitScript> _unitsDict = new Dictionary<int, UnitScript>();
	private Dictionary<string, TileScript> _tilesDict = new Dictionary<string, TileScript>();
	/// <summary>
	/// Ids of units revealed after a battle, each counting down its UnitScript.MovesVisible.
	/// </summary>
	private List<int> _visibleEnemyUnits = new List<int>();
	/// <summary>
	/// Number of MoveUnit calls a revealed unit stays visible: at 2, the next move drops it to 1
	/// and the one after to 0, which hides it.
	/// </summary>
	private int _visibleMoves = 2;
	private bool _lockBoard = false;
	/// <summary>
	/// True while InitBoard was given only one list: clicks swap pieces, swipe and drag handling in
	/// Update is off, and GetGridY does not flip rows.
	/// </summary>
	private bool _setupMode = false;
	private InterfaceManager _interfaceManager = null;
	private TileScript _highlightedTile = null;
	private float _touchStartTime = 0;
	private Vector2 _mouseDownPos;
	/// <summary>
	/// A release within 0.4 s of the press that moved more than 10 screen pixels on either axis
	/// counts as a quick swipe.
	/// </summary>
	private float _fastSwipeTiming = 0.4f;
	private float _minMoveDist = 10f;
	/// <summary>
	/// One of "none", "left", "right", "up" or "down", set on release; CheckMoveCorrect requires a
	/// target tile to lie in this direction.
	/// </summary>
	private string _lastMoveDirection = "none";
	private TileScript _lastHighlightedTile = null;
	/// <summary>
	/// True between press and release in play mode; it drives the per-frame touch light that
	/// follows the pointer.
	/// </summary>
	private bool _downEvtRecieved = false;
	/// <summary>
	/// True only while AllowInput runs, so ShowPossibleMoves triggered by its reselection plays no
	/// selection sound.
	/// </summary>
	private bool _playerActivating = false;

	/// <summary>
	/// Every tile ShowPossibleMoves lit, green or red, so DeactivateTiles can reset them all.
	/// </summary>
	private List<TileScript> _activeTiles = new List<TileScript> ();
	private List<GridObject> _blockedTiles = new List<GridObject> ();
	private GameObject _lastMoveArrow;
	/// <summary>
	/// Tiles sit at local z 200 and units at 100, so units render in front.
	/// </summary>
	public float tileZPos = 200;
	public float unitZPos = 100;

	/// <summary>
	/// Found in Awake so Start can subscribe to the attack menu's close event.
	/// </summary>
	void Awake() {
		_interfaceManager = FindObjectOfType<InterfaceManager>();
	}

	void Start() {
		if(_interfaceManager) {
			_interfaceManager.OnAttackMenuClosed+=OnAttackMenuClosed;
		}
	}

	/// <summary>
	/// Runs each frame: stops when the board is locked, skips pointer handling over UI, then tracks
	/// drag, press and release in that order.
	/// </summary>
	void Update () {
		if(LockBoard) return;
		bool mouseOverUi = false;

		// Pointer id -1 is the mouse in IsPointerOverGameObject, so the loop tests the mouse first
		// and then each touch index; a nonzero UIClickCount counts as being over UI.
		if(InterfaceManager.UIClickCount == 0) {
			int touchCount = Input.touches.Length;
			for(int touchIndex = -1; touchIndex<touchCount; touchIndex++) {
				if(EventSystem.current.IsPointerOverGameObject(touchIndex)) {
					mouseOverUi = true;
				}
			}
		} else {
			mouseOverUi = true;
		}

		if(!mouseOverUi) {
			// While a unit is selected and the button is held, the tile under the pointer gets the
			// touch light; _lastHighlightedTile remembers the last tile that accepted it.
			if(_highlightedUnit != -1 && _downEvtRecieved && !_setupMode) {
				Vector2 mousePos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
				if(hit) {
					TileScript tileScript = hit.transform.gameObject.GetComponent<TileScript>();
					if(_highlightedTile) {
						_highlightedTile.HideTouchLight();
					}
					if(tileScript) {
						if(tileScript.ShowTouchLight()) {
							_highlightedTile = tileScript;
							_lastHighlightedTile = tileScript;
						}
					}
				} else if(_highlightedTile) {
					_highlightedTile.HideTouchLight();
				}
			}
			// A press resets the swipe direction, stamps time and position, and lets a unit under
			// the pointer react.
			if(Input.GetMouseButtonDown (0) && !_setupMode) {
				_lastMoveDirection = "none";
				_downEvtRecieved = true;
				_touchStartTime = Time.time;
				_mouseDownPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(_mouseDownPos), Vector2.zero);
				if(hit.transform != null) {
					UnitScript unitScript = hit.transform.GetComponent<UnitScript>();
					if(unitScript) {
						unitScript.OnTouch();
					}
				}
			}
			// Release in play mode: the larger axis decides the direction. Down at (100,100) and
			// up at (130,112) gives moveX 30 and moveY 12, so "right"; equal moves count as
			// vertical.
			if(Input.GetMouseButtonUp(0) && !_setupMode) {

				_downEvtRecieved = false;
				float touchEndTime = Time.time;
				float timeDiff = touchEndTime-_touchStartTime;
				Vector2 mouseUpPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
				float moveX = Mathf.Abs(_mouseDownPos.x-mouseUpPos.x);
				float moveY = Mathf.Abs(_mouseDownPos.y-mouseUpPos.y);
				if(moveX > _minMoveDist || moveY > _minMoveDist) {
					if(moveX > moveY) {
						if(_mouseDownPos.x > mouseUpPos.x) {
							_lastMoveDirection = "left";
						} else {
							_lastMoveDirection = "right";
						}
					} else {
						if(_mouseDownPos.y > mouseUpPos.y) {
							_lastMoveDirection = "down";
						} else {
							_lastMoveDirection = "up";
						}
					}
				} else {
					_lastMoveDirection = "none";
				}
				// On a quick swipe that starts and ends on the same unit, the tile one step away
				// in the swipe direction is touched directly; otherwise the last lit tile is used.
				// The return skips the tap handling below.
				if(timeDiff < _fastSwipeTiming){
					if(moveX > _minMoveDist || moveY > _minMoveDist) {
						UnitScript mouseDownUnitScript = null;
						UnitScript mouseUpUnitScript = null;
						RaycastHit2D hitMouseDown = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(_mouseDownPos), Vector2.zero);
						if(hitMouseDown) {
							mouseDownUnitScript = hitMouseDown.transform.gameObject.GetComponent<UnitScript>();
						}
						RaycastHit2D hitMouseUp = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mouseUpPos), Vector2.zero);
						if(hitMouseUp) {
							mouseUpUnitScript = hitMouseUp.transform.gameObject.GetComponent<UnitScript>();
						}
						if(mouseDownUnitScript && mouseUpUnitScript && mouseDownUnitScript == mouseUpUnitScript) {
							Vector2 gridPos = new Vector2();
							if(moveX > moveY) {
								if(_mouseDownPos.x-mouseUpPos.x < 0) {
									// Columns grow to the right on screen for both players, so x
									// needs no flipping.
									gridPos.x = mouseUpUnitScript.infoObject.x+1;
									gridPos.y = mouseUpUnitScript.infoObject.y;
								} else {
									gridPos.x = mouseUpUnitScript.infoObject.x-1;
									gridPos.y = mouseUpUnitScript.infoObject.y;
								}
							} else {
								// Up and down are screen rows, which run the other way for human player 2.
								if(_mouseDownPos.y-mouseUpPos.y < 0) {
									gridPos.x = mouseUpUnitScript.infoObject.x;
									// Converts to a screen row, steps and converts back: for human
									// player 2 in play, y 3 becomes screen row 6, then 7, then
									// grid y 2.
									gridPos.y = GetGridY(GetGridY(mouseUpUnitScript.infoObject.y)+1);
								} else {
									gridPos.x = mouseUpUnitScript.infoObject.x;
									gridPos.y = GetGridY(GetGridY(mouseUpUnitScript.infoObject.y)-1);
								}
							}
							// Cells off the board, such as x -1, have no entry in _tilesDict and
							// are ignored there.
							SendTouchToTile(gridPos, true);
						} else if(_lastHighlightedTile) {
							_lastHighlightedTile.OnTouch(true);
						}
						return;
					}
				}
				// A slow drag or a short tap touches the tile under the release point.
				RaycastHit2D hitUp = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mouseUpPos), Vector2.zero);
				if(hitUp) {
					TileScript tileScript = hitUp.transform.gameObject.GetComponent<TileScript>();
					if(tileScript) {
						tileScript.OnTouch();
					}
				}

			} else if(Input.GetMouseButtonUp(0)) {
				Vector2 mousePos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePos), Vector2.zero);
				if(hit) {
					TileScript tileScript = hit.transform.gameObject.GetComponent<TileScript>();
					if(tileScript) {
						tileScript.OnTouch();
					} else {
						UnitScript unitScript = hit.transform.gameObject.GetComponent<UnitScript>();
						if(unitScript) {
							unitScript.OnTouch();
						}
					}
				}
			}
		}

		// In a debug build, keyboard keys show or hide every non-human piece at once.
		if(Debug.isDebugBuild && Input.GetKeyDown("s")) {
			RevealUnits(true);
		} else if(Debug.isDebugBuild && Input.GetKeyDown("h")) {
			RevealUnits(false);
		}
	}

	/// <summary>
	/// Builds the same "_x_y" key as OrganizeLevel; whole float values print without decimals, so
	/// (3,4) becomes "_3_4".
	/// </summary>
	private void SendTouchToTile(Vector2 tileGridPos, bool noClickSound = false) {
		string key = "_" + tileGridPos.x + "_" + tileGridPos.y;
		if(_tilesDict.ContainsKey(key)) {
			TileScript tileScript = _tilesDict[key];
			if(tileScript) {
				tileScript.OnTouch(noClickSound);
			}
		}
	}

	/// <summary>
	/// Acts on every unit not owned by the human player.
	/// </summary>
	private void RevealUnits(bool show) {
		foreach(KeyValuePair<int, UnitScript> kp in _unitsDict) {
			UnitScript unitScript = kp.Value;
			if(unitScript.infoObject.playerId == GameModel.Instance.HumanPlayerId) {
				continue;
			}
			if(show) {
				unitScript.ShowUnit();
			} else {
				unitScript.HideUnit();
			}
		}
	}

	//tile and units have to be childs in the scene then this function organizes the tiles and transforms the units in GridScripts
	public void OrganizeLevel () {
		_tilesDict = new Dictionary<string, TileScript>();
		// Starts from the floored lower-left of all children so the snapping below rounds to whole
		// cells.
		Vector2 thisContent = GetBottomCorner(gameObject);
		_contentZeroX = Mathf.Floor(thisContent.x);
		_contentZeroY = Mathf.Floor(thisContent.y);
		int childCount = transform.childCount;
		float maxX = 0;
		float maxY = 0;
		for (int i = 0; i<childCount; i++) {
			Transform child = gameObject.transform.GetChild(i);
			GridScript gridScript = child.GetComponent<GridScript>();
			if(gridScript) {
				// Adding half a tile before truncating rounds to the nearest column: an offset of
				// 2.4 becomes 2.975, divided by 1.15 gives 2.58, so column 2.
				int tileX = (int)((child.localPosition.x-_contentZeroX+tileWidth*0.5f) / tileWidth);
				int tileY = (int)((child.localPosition.y-_contentZeroY+tileHeight*0.5f) / tileHeight);
				gridScript.gridX = tileX;
				// For human player 2 rows are mirrored, so tileY 2 is stored as gridY 7; with no
				// GameModel or as player 1 the row stays.
				if(GameModel.Instance == null || GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_1_ID) {
					gridScript.gridY = tileY;
				} else {
					gridScript.gridY = 9 - tileY;
				}
				// Places the tile exactly on its cell and tracks the largest x and y to centre the
				// board afterwards.
				Vector3 gridPosOnScreen = GridPosToScreenPos(gridScript.gridX, gridScript.gridY);
				gridPosOnScreen.z = tileZPos;
				child.transform.localPosition = gridPosOnScreen;
				if(gridPosOnScreen.x > maxX) {
					maxX = gridPosOnScreen.x;
				}
				if(gridPosOnScreen.y > maxY) {
					maxY = gridPosOnScreen.y;
				}

				TileScript tileScript = child.GetComponent<TileScript>();
				tileScript.OnTileClicked+=OnTileClicked;
				tileScript.gridX = gridScript.gridX;
				tileScript.gridY = gridScript.gridY;


				string tileKey = "_" + tileScript.gridX + "_" + tileScript.gridY;
				// Dictionary.Add throws if two children snap to the same cell.
				_tilesDict.Add(tileKey, tileScript);
				// Blocked tiles are recorded as grid objects and hidden instead of taking clicks.
				if(tileScript.Blocked) {
					GridObject blockObject = new GridObject(gridScript.gridX, gridScript.gridY, true);
					_blockedTiles.Add(blockObject);
					tileScript.gameObject.SetActive(false);
				}
			}
		}
		// Shifts the board by half its extent so it is centred on its parent.
		Vector3 boardPos = new Vector3();
		boardPos.x = -(maxX / 2f);
		boardPos.y = -(maxY / 2f);
		boardPos.z = 100;
		transform.localPosition = boardPos;
		// Moving the board leaves the children's local positions as they are, so this pass gives
		// the snapped minimum without flooring, which GridPosToScreenPos uses from now on.
		thisContent = GetBottomCorner(gameObject);
		_contentZeroX = thisContent.x;
		_contentZeroY = thisContent.y;
	}
		

	/// <summary>
	/// Takes the minimum x and y over all children separately; with no children it returns (40000,
	/// 40000).
	/// </summary>
	private Vector2 GetBottomCorner(GameObject parent) {
		Vector2 minPos = new Vector2(40000, 40000);
		int childCount = parent.transform.childCount;
		for (int i = 0; i<childCount; i++) {
			Transform child = parent.transform.GetChild(i);
			if(child.transform.localPosition.x < minPos.x) {
				minPos.x = child.transform.localPosition.x;
			}
			if(child.transform.localPosition.y < minPos.y) {
				minPos.y = child.transform.localPosition.y;
			}
		}
		return minPos;
	}

	/// <summary>
	/// Returns the list itself, not a copy.
	/// </summary>
	public List<GridObject> GetBlockedTiles() {
		return _blockedTiles;
	}

	/// <summary>
	/// While true, Update returns before any input handling.
	/// </summary>
	public bool LockBoard {
		get {
			return _lockBoard;
		}
		set {
			_lockBoard = value;
		}
	}

	/// <summary>
	/// Unsubscribes each unit before returning it to the pool, then starts an empty dictionary.
	/// </summary>
	private void RemoveAllUnits() {
		foreach(KeyValuePair<int, UnitScript> kp in _unitsDict) {
			UnitScript unitScript = kp.Value.GetComponent<UnitScript>();
			unitScript.OnUnitClicked-=OnUnitClicked;
			ResourcePool.Instance.Despawn(unitScript.gameObject);
		}
		_lastSelectedUnit = null;
		_unitsDict = new Dictionary<int, UnitScript>();
	}

	/// <summary>
	/// With one list missing, the other is placed in setup mode and the human's pieces take input;
	/// with both lists, both are placed for play. If both are null, units is null and the Count
	/// call throws.
	/// </summary>
	public void InitBoard(List<UnitInfoObject> unitInfoListPlayer1, List<UnitInfoObject> unitInfoListPlayer2 = null, bool originalSetup = true) {
		int unitCount;
		int i;
		if(unitInfoListPlayer1 == null || unitInfoListPlayer2 == null) {
			List<UnitInfoObject> units = unitInfoListPlayer1 != null?unitInfoListPlayer1:unitInfoListPlayer2;
			RemoveAllUnits();
			_setupMode = true;
			unitCount = units.Count;
			for(i = 0; i<unitCount; i++) {
				UnitInfoObject currUnit = units[i];
				PlaceUnit(currUnit);
			}
			AllowInput(true, GameModel.Instance.HumanPlayerId);
		} else {
			RemoveAllUnits();
			_setupMode = false;
			unitCount = unitInfoListPlayer1.Count;
			for(i = 0; i<unitCount; i++) {
				UnitInfoObject currUnit = unitInfoListPlayer1[i];
				PlaceUnit(currUnit);
			}
			if(unitInfoListPlayer2 != null) {
				unitCount = unitInfoListPlayer2.Count;
				for(i = 0; i<unitCount; i++) {
					UnitInfoObject currUnit = unitInfoListPlayer2[i];
					PlaceUnit(currUnit);
				}
			}
		}
		// A rebuild that is not the original setup is reported as a swap; depth is re-sorted after
		// every rebuild.
		if(!originalSetup && OnUnitSwapped != null) {
			OnUnitSwapped();
		}
		UpdateDepth();
	}

	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so units turned off through
	/// SetUnitsActive are not returned.
	/// </summary>
	public List<UnitInfoObject> GetPlayerUnits(int playerId) {
		UnitScript[] uArray = GetComponentsInChildren<UnitScript>();
		int uArrayCount = uArray.Length;
		int i = 0;
		UnitScript unitScript;
		List<UnitInfoObject> playerUnits = new List<UnitInfoObject>();
		for(i = 0; i<uArrayCount; i++) {
			unitScript = uArray[i];
			if(unitScript.infoObject.playerId == playerId) {
				playerUnits.Add(unitScript.infoObject);
			}
		}
		return playerUnits;
	}


	/// <summary>
	/// The unit keeps local placement under the board, gets its cell from the info object, and
	/// starts with its collider off until AllowInput enables it. Units not owned by the human start
	/// hidden; Dictionary.Add throws on a duplicate unitId.
	/// </summary>
	private void PlaceUnit(UnitInfoObject currUnit) {
		GameObject unit = StrategoUtil.GetUnit(currUnit.rank, currUnit.color, true);
		unit.transform.SetParent(gameObject.transform, false);
		unit.transform.localScale = new Vector3(1, 1, 1);
		GridScript gridScript = unit.GetComponent<GridScript>();
		if(gridScript) {
			gridScript.gridX = currUnit.x;
			gridScript.gridY = currUnit.y;
		} else {
			Debug.LogError("BoardManager; PlaceUnit; no Grid found for " + currUnit.unitId + ", " + currUnit.rank);
		}
		Vector3 gridPosOnScreen = GridPosToScreenPos(gridScript.gridX, gridScript.gridY);
		gridPosOnScreen.z = unitZPos;
		unit.transform.localPosition = gridPosOnScreen;
		BoxCollider2D col = unit.GetComponent<BoxCollider2D>();
		col.enabled = false;
		UnitScript unitScript = unit.GetComponent<UnitScript>();
		if(unitScript) {
			unitScript.infoObject = currUnit;
			unitScript.OnUnitClicked+=OnUnitClicked;
			if(unitScript.infoObject.playerId != GameModel.Instance.HumanPlayerId) {
				unitScript.HideUnit();
			}
			_unitsDict.Add(currUnit.unitId, unitScript);
		} else {
			Debug.LogError("BoardManager; PlaceUnit; no UnitScript found for " + currUnit.unitId + ", " + currUnit.rank);
		}
	}

//###################BOX-COLLIDER HANDELING STARTS HERE################
	public void AllowInput(bool allowInput, int player) {
		_playerActivating = true;
		BoxCollider2D[] bcArray = GetComponentsInChildren<BoxCollider2D>();
		int bcArrayCount = bcArray.Length;
		int i = 0;
		for(i = 0; i<bcArrayCount; i++) {
			BoxCollider2D collider = bcArray[i];
			UnitScript unitScript = collider.GetComponent<UnitScript>();
			if(unitScript) {
				if(unitScript.infoObject.playerId == player) {
					collider.enabled = allowInput;
				}
			} else {
				collider.enabled = allowInput;
			}
		}
		// When input returns, the last selected unit is selected again so its moves can be shown
		// once more.
		if(allowInput && _lastSelectedUnit != null) {
			OnUnitClicked(_lastSelectedUnit);
		}
		_playerActivating = false;
	}

	/// <summary>
	/// In setup mode the first click selects, a second click on the same unit deselects, and a
	/// click on another unit swaps the two if their ranks differ and deselects both. In play a
	/// click on the selected unit does nothing, and a click on another moves the selection.
	/// </summary>
	private void OnUnitClicked(UnitScript unitScript, bool clicked = false) {
		if(_setupMode) {
			if(_highlightedUnit != -1) {
				if(_highlightedUnit == unitScript.infoObject.unitId) {
					DeSelectUnit(unitScript);
				} else {
					UnitScript activeUnit = _unitsDict[_highlightedUnit];
					if(activeUnit.infoObject.rank != unitScript.infoObject.rank) {
						SwitchPices(activeUnit, unitScript);
						OnUnitSwapped();
					}
					DeSelectUnit(activeUnit);
					DeSelectUnit(unitScript);
				}
			} else {
				SelectUnit(unitScript);
			}
		} else {
			if(_highlightedUnit != -1) {
				if(_highlightedUnit != unitScript.infoObject.unitId) {
					DeSelectUnit(_unitsDict[_highlightedUnit]);
					SelectUnit(unitScript, clicked);
				}
			} else {
				SelectUnit(unitScript, clicked);
			}
		}
	}

	/// <summary>
	/// Swaps the two grid cells through SetGridPos and the two local positions, each unit keeping
	/// its own z.
	/// </summary>
	void SwitchPices(UnitScript unit1, UnitScript unit2) {
		GridScript g1 = unit1.GetComponent<GridScript>();
		GridScript g2 = unit2.GetComponent<GridScript>();
		int g1x = g1.gridX;
		int g1y = g1.gridY;
		int g1rank = unit1.infoObject.rank;
		int g2x = g2.gridX;
		int g2y = g2.gridY;
		int g2rank = unit2.infoObject.rank;

		Vector3 tmpPosU1 = GridPosToScreenPos(g1.gridX, g1.gridY);
		tmpPosU1.z = unit1.transform.localPosition.z;
		Vector3 tmpPosU2 = GridPosToScreenPos(g2.gridX, g2.gridY);
		tmpPosU2.z = unit2.transform.localPosition.z;
		unit1.SetGridPos(g2x, g2y);
		unit2.SetGridPos(g1x, g1y);
		unit1.transform.localPosition = tmpPosU2;
		unit2.transform.localPosition = tmpPosU1;
		SoundEngine.Instance.PlayAudio("BattleSwapUnits");		
	}

	/// <summary>
	/// Sets both the current and the last selection; in play it reports the unit's grid position
	/// through OnUnitSelected.
	/// </summary>
	private void SelectUnit(UnitScript unitScript, bool clicked = false) {
		_lastSelectedUnit = unitScript;
		unitScript.GetComponent<UnitAnimationScript>().HighlightPice();
		_highlightedUnit = unitScript.infoObject.unitId;
		Vector2 gridPos = unitScript.GetGridPos();
		if(!_setupMode) {
			OnUnitSelected(unitScript.infoObject.playerId, unitScript.infoObject.unitId, (int)gridPos.x, (int)gridPos.y);
		}
	}

	/// <summary>
	/// Clears the current selection but not _lastSelectedUnit, then resets every lit tile.
	/// </summary>
	public void DeSelectUnit(UnitScript unitScript) {
		_highlightedUnit = -1;
		unitScript.GetComponent<UnitAnimationScript>().SetToIdle();
		DeactivateTiles();
	}

	/// <summary>
	/// An empty list while a unit is selected cancels the selection. Each allowed cell lights up
	/// and each refused one turns red; both go into _activeTiles. A cell with no tile entry throws
	/// KeyNotFoundException.
	/// </summary>
	public void ShowPossibleMoves(int player, int unitId, List<GridObject> possibleMoves) {
		int possibleMovesCount = possibleMoves.Count;
		if(possibleMovesCount < 1 && _highlightedUnit != -1) {
			DeSelectUnit(_unitsDict[_highlightedUnit]);
		}
		for(int i = 0; i<possibleMovesCount; i++) {
			GridObject grid = possibleMoves[i];
			string key = "_" + grid.gridX + "_" + grid.gridY;
			if(grid.moveAllowed) {
				TileScript t = _tilesDict[key];
				t.ActivateTile();
				_activeTiles.Add(t);
			} else {
				TileScript t = _tilesDict[key];
				t.ShowRedHighlight(true);
				_activeTiles.Add(t);
				// The tip about refused moves is shown once, tracked on GameModel, and never in
				// the tutorial.
				if(GameModel.Instance.TipShownRepeatingMoves == false && !IsTutorial) {
					_interfaceManager.ShowDefaultMenu("TIP_MOVE_NOT_ALLOWED_TITLE", "TIP_MOVE_NOT_ALLOWED_TEXT");
					GameModel.Instance.TipShownRepeatingMoves = true;
				}
			}
		}
		// The selection sound depends on the selected unit's rank and is skipped during AllowInput
		// or when no moves exist.
		if(!_playerActivating && possibleMovesCount > 0) {
			if(_highlightedUnit != -1) {
				UnitScript unit = _unitsDict[_highlightedUnit];
				switch(unit.infoObject.rank) {
				case StrategoConstants.MARSHAL_RANK:
					SoundEngine.Instance.PlayAudio("BattleSelectMarshal");
					break;
				case StrategoConstants.MINER_RANK:
					SoundEngine.Instance.PlayAudio("BattleSelectMiner");
					break;
				case StrategoConstants.SPY_RANK:
					SoundEngine.Instance.PlayAudio("BattleSelectSpy");
					break;
				default:
					SoundEngine.Instance.PlayAudio("BattleSelectUnit");
					break;
				}

			}
		}
	}

	/// <summary>
	/// Resets every lit tile, empties the list and removes the touch light.
	/// </summary>
	void DeactivateTiles() {
		int activeTilesCount = _activeTiles.Count;
		for(int i = 0; i<activeTilesCount; i++) {
			TileScript t = _activeTiles[i];
			t.DeactivateTile();
		}
		_activeTiles = new List<TileScript>();
		if(_highlightedTile) {
			_highlightedTile.HideTouchLight();
		}
		_highlightedTile = null;
	}

	/// <summary>
	/// A lit tile that matches the swipe direction confirms the move: OnMoveSelected is raised, and
	/// all colliders go off until AllowInput turns them back on. Any other tile cancels the
	/// selection. Both paths reset the swipe direction.
	/// </summary>
	private void OnTileClicked(TileScript tileScript) {
		if(tileScript.Highlighted && CheckMoveCorrect(tileScript)) {
			OnMoveSelected(_highlightedUnit, tileScript.gridX, tileScript.gridY);
			DeSelectUnit(_unitsDict[_highlightedUnit]);
			DeactivateTiles();
			DeactivateAllBoxColliders();
			_lastMoveDirection = "none";
		} else {
			if(_highlightedUnit != -1) {
				DeSelectUnit(_unitsDict[_highlightedUnit]);
			}
			DeactivateTiles();
			_lastMoveDirection = "none";
		}
	}

	/// <summary>
	/// "none" accepts any tile. Otherwise the direction from the unit to the tile is found, x
	/// first, then by screen rows. Human player 2 with the unit at y 6 and the tile at y 4 gives
	/// rows 3 and 5, so "up".
	/// </summary>
	private bool CheckMoveCorrect(TileScript tileScript) {
		if(_lastMoveDirection == "none") {
			return true;
		}
		UnitScript unitScript = _unitsDict[_highlightedUnit];
		Vector2 gridPos = unitScript.GetGridPos();
		string direction = "none";
		if(tileScript.gridX > gridPos.x) {
			direction = "right";
		} else if(tileScript.gridX < gridPos.x) {
			direction = "left";
		} else if(GetGridY(tileScript.gridY) > GetGridY((int)gridPos.y)) {
			direction = "up";
		} else if(GetGridY(tileScript.gridY) < GetGridY((int)gridPos.y)) {
			direction = "down";
		}
		if(_lastMoveDirection != direction) {
			return false;
		}

		return true;
	}
//###################BOX-COLLIDER HANDELING STOPS HERE################
//###################ATTACK-HANDELING STARTS HERE#############################
	public void MoveUnit(int player, int unitId, int targetX, int targetY, int result, int targetUnitId) {
		HideUnits();
		GameObject unitGO = _unitsDict[unitId].gameObject;
		GridScript gridScript = unitGO.GetComponent<GridScript>();
		Vector3 tmpPos = GridPosToScreenPos(targetX, targetY);
		// Shifts z by the row change, so a unit at z 100 going from row 3 to row 4 ends at 101.
		tmpPos.z = unitGO.transform.localPosition.z - gridScript.gridY + targetY;
		Hashtable ht = new Hashtable();
		ht.Add("position", tmpPos);
		ht.Add("islocal", true);
		ht.Add("time", 0.5f);
		ht.Add("oncomplete", "MoveUnitCompleted");
		ht.Add("oncompletetarget", gameObject);
		ht.Add("oncompleteparams", new int []{unitId, targetX, targetY, result, targetUnitId});
		ht.Add("easetype", iTween.EaseType.easeOutSine);
		SoundEngine.Instance.PlayAudio("BattleUnitMoves");

		StopCoroutine("ShowArrow");
		// StartCoroutine runs ShowArrow up to its first yield at once, so the arrow reads the
		// unit's old cell before SetGridPos below changes it.
		StartCoroutine(ShowArrow(unitGO, targetX, targetY));

		// Only a free move (result -1) takes the new cell here; after a battle, OnAttackMenuClosed
		// sets the winner's cell.
		if(result == -1) {
			_unitsDict[unitId].SetGridPos(targetX, targetY);
		}
		iTween.MoveTo(unitGO, ht);
	}

	/// <summary>
	/// args[3] picks the case: 0, 1 and 2 are battles and -1 is a free move. Battles pass args to
	/// the attack animation, and OnAttackMenuClosed reads the same index layout.
	/// </summary>
	void MoveUnitCompleted(int []args) {
		UnitScript aggressorUS = null;
		UnitScript enemieUS = null;
		switch(args[3]) {
			case 0://BlokBlok
			case 1://Attacker Wins
			case 2://Target Wins
				aggressorUS = _unitsDict[args[0]];
				enemieUS = _unitsDict[args[4]];
			break;
			case -1://Free movement
				aggressorUS = _unitsDict[args[0]];
				if(OnUnitMoved != null) {
					OnUnitMoved();
				}
			break;
		}

		if(args[3] != -1) {
			_interfaceManager.ShowAttackAnimation(aggressorUS, enemieUS, args);
		}
		UpdateDepth();
	}

	/// <summary>
	/// The arrow is placed hidden at once and shown 0.1 s later.
	/// </summary>
	IEnumerator ShowArrow(GameObject unitGO, int targetX, int targetY) {
		ShowLastMoveIndicator(unitGO, targetX, targetY);
		yield return new WaitForSeconds(0.1f);
		_lastMoveArrow.SetActive(true);
	}

	/// <summary>
	/// One pooled arrow is reused, parented to the tile the unit leaves. The "red" and "blue" color
	/// strings set its tint; any other color keeps the previous tint.
	/// </summary>
	private void ShowLastMoveIndicator(GameObject unitGO, int targetX, int targetY) {
		if(_lastMoveArrow == null) {
			_lastMoveArrow = ResourcePool.Instance.Spawn("LastMoveArrow");
		}
		_lastMoveArrow.SetActive(false);
		UnitScript unitScript = unitGO.GetComponent<UnitScript>();
		Vector2 oldGridPos = unitScript.GetGridPos();
		string key = "_" + oldGridPos.x + "_" + oldGridPos.y;
		TileScript oldTileScript = _tilesDict[key];
		_lastMoveArrow.transform.SetParent(oldTileScript.gameObject.transform, false);
		if(unitScript.infoObject.color == "red") {
			_lastMoveArrow.GetComponent<SpriteRenderer>().color = new Color(0.847f, 0.129f, 0.098f, 0.471f);
		}
		if(unitScript.infoObject.color == "blue") {
			_lastMoveArrow.GetComponent<SpriteRenderer>().color = new Color(0.008f, 0.345f, 0.78f, 0.471f);
		}
		// Direction is worked out as in CheckMoveCorrect, and each case sets the arrow's offset
		// and rotation on the tile; "down" keeps zero rotation.
		string direction = "none";
		if(targetX > oldGridPos.x) {
			direction = "right";
		} else if(targetX < oldGridPos.x) {
			direction = "left";
		} else if(GetGridY(targetY) > GetGridY((int)oldGridPos.y)) {
			direction = "up";
		} else if(GetGridY(targetY) < GetGridY((int)oldGridPos.y)) {
			direction = "down";
		}
		Vector3 posOffset = new Vector3();
		posOffset.z = -51;
		Vector3 rotation = new Vector3();
		switch(direction) {
		case "right":
			posOffset.x = 0.21f;
			rotation.z = 90f;
			break;
		case "left":
			posOffset.x = -0.21f;
			rotation.z = 270f;
			break;
		case "up":
			posOffset.y = 0.45f;
			rotation.z = 180f;
			break;
		case "down":
			posOffset.y = -0.44f;
			break;
		}
		_lastMoveArrow.transform.localPosition = posOffset;
		_lastMoveArrow.transform.localEulerAngles = rotation;
	}

	/// <summary>
	/// result[0] is the attacker, [1] and [2] the target cell, [3] the outcome and [4] the
	/// defender. Destroyed units leave _unitsDict and the reveal list, and a destroyed last
	/// selection is cleared.
	/// </summary>
	private void OnAttackMenuClosed(int[] result) {
		UnitScript aggressorUS = null;
		UnitScript enemieUS = null;
		switch(result[3]) {
			//resolve the move after its closed here
			case 1://attacker wins
				aggressorUS = _unitsDict[result[0]];
				enemieUS = _unitsDict[result[4]];
				if(_lastSelectedUnit == enemieUS) {
					_lastSelectedUnit = null;
				}
				Destroy((enemieUS).gameObject);
				_unitsDict.Remove(result[4]);
				_visibleEnemyUnits.Remove(result[4]);
				// When the human's piece loses, the winner is revealed for _visibleMoves moves.
				if(enemieUS.infoObject.playerId == GameModel.Instance.HumanPlayerId) {
					ShowUnit(result[0]);
				}
				aggressorUS.SetGridPos(result[1], result[2]);
			break;
			case 2://target wins
				aggressorUS = _unitsDict[result[0]];
				enemieUS = _unitsDict[result[4]];
				if(_lastSelectedUnit == aggressorUS) {
					_lastSelectedUnit = null;
				}
				Destroy((aggressorUS).gameObject);
				_unitsDict.Remove(result[0]);
				_visibleEnemyUnits.Remove(result[0]);
				if(aggressorUS.infoObject.playerId == GameModel.Instance.HumanPlayerId) {
					ShowUnit(result[4]);
				}
				// The defender keeps its place: result[1] and result[2] are the cell it already
				// held.
				enemieUS.SetGridPos(result[1], result[2]);
			break;
			case 0://blok blok
				aggressorUS = _unitsDict[result[0]];
				enemieUS = _unitsDict[result[4]];
				if(_lastSelectedUnit == aggressorUS || _lastSelectedUnit == enemieUS) {
					_lastSelectedUnit = null;
				}
				Destroy((aggressorUS).gameObject);
				Destroy((enemieUS).gameObject);
				_unitsDict.Remove(result[0]);
				_visibleEnemyUnits.Remove(result[4]);
				_unitsDict.Remove(result[4]);
				_visibleEnemyUnits.Remove(result[0]);
			break;
		}

		// Each battle tip is shown once, tracked on GameModel, and never in the tutorial.
		if(!GameModel.Instance.TipShownMarshelBeatSpy && aggressorUS != null && enemieUS != null
			&& aggressorUS.infoObject.rank == StrategoConstants.MARSHAL_RANK && enemieUS.infoObject.rank == StrategoConstants.SPY_RANK && !IsTutorial) {
			_interfaceManager.ShowDefaultMenu("TIP_MARSHEL_BEAT_SPY_TITLE", "TIP_MARSHEL_BEAT_SPY_TEXT");
			GameModel.Instance.TipShownMarshelBeatSpy = true;
		}
		if(!GameModel.Instance.TipShownSpyBeatMarshel && aggressorUS != null && enemieUS != null
			&& aggressorUS.infoObject.rank == StrategoConstants.SPY_RANK && enemieUS.infoObject.rank == StrategoConstants.MARSHAL_RANK && !IsTutorial) {
			_interfaceManager.ShowDefaultMenu("TIP_SPY_BEAT_MARSHEL_TITLE", "TIP_SPY_BEAT_MARSHEL_TEXT");
			GameModel.Instance.TipShownSpyBeatMarshel = true;
		}

		// OnUnitMoved is raised whatever the outcome was.
		if(OnUnitMoved != null) {
			OnUnitMoved();
		}
	}
//###################ATTACK-HANDELING STOPS HERE#############################
//#################FIELD-OF-VIEW-HANDELING STARTS HERE############################
	private void UpdateDepth() {
		DepthSorter[] dArr = GetComponentsInChildren<DepthSorter>();
		int dArrCount = dArr.Length;
		int i = 0;
		for(i = 0; i<dArrCount; i++) {
			DepthSorter depth = dArr[i];
			depth.SortDepth();
		}
	}

	/// <summary>
	/// Each revealed unit's counter drops by one and those at zero or below are hidden. Removals
	/// are collected first, so the list is not changed while it is being walked by index.
	/// </summary>
	void HideUnits() {
		int visibleUnitsCount = _visibleEnemyUnits.Count;
		int i = 0;
		UnitScript unitScript;
		List<int> arrNeedsRemoval = new List<int>();
		for(i = 0; i<visibleUnitsCount; i++) {
			unitScript = _unitsDict[_visibleEnemyUnits[i]];
			unitScript.MovesVisible--;
			if(unitScript.MovesVisible <= 0) {
				arrNeedsRemoval.Add(_visibleEnemyUnits[i]);
				unitScript.HideUnit();
			}
		}
		visibleUnitsCount = arrNeedsRemoval.Count;
		for(i = 0; i<visibleUnitsCount; i++) {
			_visibleEnemyUnits.Remove(arrNeedsRemoval[i]);
		}
	}

	/// <summary>
	/// A unit already revealed just has its counter reset to _visibleMoves.
	/// </summary>
	void ShowUnit(int unitId) {
		UnitScript unitScript = _unitsDict[unitId];
		if(_visibleEnemyUnits.Contains(unitId)) {
			unitScript.MovesVisible = _visibleMoves;
		} else {
			_visibleEnemyUnits.Add(unitId);
			unitScript.MovesVisible = _visibleMoves;
			unitScript.ShowUnit();
		}
	}

	/// <summary>
	/// Turns off every active collider under the board, tiles and units alike.
	/// </summary>
	public void DeactivateAllBoxColliders() {
		BoxCollider2D[] bcArray = GetComponentsInChildren<BoxCollider2D>();
		int bcArrayCount = bcArray.Length;
		int i = 0;
		for(i = 0; i < bcArrayCount; i++) {
			BoxCollider2D collider = bcArray[i];
			collider.enabled = false;
		}
	}
//#################FIELD-OF-VIEW-HANDELING STOPS HERE############################

//#################GENERIC METHODS START HERE#############################
	private int GetGridY(int y) {//Player 2 starts down and player 1 at top. Thats bad for calculation.
		// Applying it twice returns the row, since 9-(9-y) is y: 2 becomes 7 and back. It is the
		// identity in setup mode, with no GameModel, or for player 1.
		if(_setupMode == false && GameModel.Instance != null) {
			if(GameModel.Instance.HumanPlayerId == GameConstants.PLAYER_2_ID) {
				return 9-y;
			}
		}
		return y;
	}
  	/// <summary>
  	/// A cell at (2,3) with origin (0,0) for player 1 gives (2.3, 4.89); z is 0 and callers set
  	/// their own.
  	/// </summary>
  	public Vector3 GridPosToScreenPos(int gridX, int gridY) {
  		Vector3 pos = new Vector3();
  		pos.x = _contentZeroX+gridX*tileWidth;
  		pos.y = _contentZeroY+GetGridY(gridY)*tileHeight;
		pos.z = 0;
		return pos;
  	}

	/// <summary>
	/// onlyOwnUnits limits the change to the human player's units.
	/// </summary>
	public void SetUnitsActive(bool active = true, bool onlyOwnUnits = false) {
		UnitScript unitScript;
		foreach(KeyValuePair<int, UnitScript> kp in _unitsDict) {
			unitScript = kp.Value;
			if(!onlyOwnUnits) {
				unitScript.gameObject.SetActive(active);
			} else {
				if(unitScript.infoObject.playerId == GameModel.Instance.HumanPlayerId) {
					unitScript.gameObject.SetActive(active);
				}
			}
		}
	}

	/// <summary>
	/// -1 means no unit; any other id missing from _unitsDict throws.
	/// </summary>
	public void HighlightUnit(int unitId) {
		if(unitId == -1) return;
		UnitScript unitScript = _unitsDict[unitId];
		unitScript.GetComponent<UnitAnimationScript>().ShowGlowPulse();
	}

	/// <summary>
	/// -1 on either coordinate means no tile.
	/// </summary>
	public void HighlightTile(int gridX, int gridY) {
		if(gridX == -1 || gridY == -1) {
			return;
		}
		string key = "_" + gridX + "_" + gridY;
		TileScript tileScript = _tilesDict[key];
		tileScript.ShowHighlight();
	}

	public void UnhighlightTile(int gridX, int gridY) {
		if(gridX == -1 || gridY == -1) {
			return;
		}
		string key = "_" + gridX + "_" + gridY;
		TileScript tileScript = _tilesDict[key];
		tileScript.HideHighlight();
	}

	public void UnhighlightUnit(int unitId) {
		if(unitId == -1) return;
		UnitScript unitScript = _unitsDict[unitId];
		unitScript.GetComponent<UnitAnimationScript>().SetToIdle();
	}

	/// <summary>
	/// Darkens every tile whose GridScript cell is not in the exceptions; hidden blocked tiles are
	/// still in _tilesDict and are reached too.
	/// </summary>
	public void DarkenField(GridObject[] exeptions) {
		foreach(KeyValuePair<string, TileScript> kp in _tilesDict) {
			TileScript tileScript = kp.Value;
			GridScript gridScript = tileScript.GetComponent<GridScript>();
			int exCount = exeptions.Length;
			int i = 0;
			GridObject exGrid;
			bool skip = false;
			for(i = 0; i<exCount; i++) {
				exGrid = exeptions[i];
				if(exGrid.gridX == gridScript.gridX && exGrid.gridY == gridScript.gridY) {
					skip = true;
				}
			}
			if(!skip) {
				tileScript.ShowDarkOverlay(true);
			}
		}
	}

	/// <summary>
	/// Clears the dark overlay on every tile in _tilesDict.
	/// </summary>
	public void UndarkenField() {
		foreach(KeyValuePair<string, TileScript> kp in _tilesDict) {
			TileScript tileScript = kp.Value;
			tileScript.ShowDarkOverlay(false);
		}
	}

//#################GENERIC METHODS END HERE#############################
}
