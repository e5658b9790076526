/*
 * Works out which map slots a distance rule or a card target allows, and predicts where a player
 * may move on a dice roll. MapDistanceComputer walks the slot graph through each slot's
 * neighborSlot dictionary, using coordinate scans, stack or queue searches and recursive route
 * enumeration. The usual chain is PossibleRouteDictionary, which maps each dice value to its
 * routes, then PossibleStaySlotDictionary, which keeps each route's end, then the GetProbability
 * methods, which weigh every dice value equally and every route or end equally within it.
 * MapTargetCompter checks one card input against a target type using the battle model's players
 * and map. Every member is static and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using FenleLin;

namespace FenleLin
{
	/// <summary>
	/// 计算在地图上的距离和排除地图上不能使用的位置
	/// </summary>
	public static class MapDistanceComputer
	{
		#region 判断与排除因距离产生的合法位置
		/// <summary>
		/// 判断目标位置是否符合距离的条件
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDir"></param>
		/// <param name="distance"></param>
		/// <param name="targetPosition"></param>
		/// <returns></returns>
		public static bool isViablePosition(FullMapData map, MapSlotCoordinate startSlot, EDirection startDir, DistanceStruct distance, MapSlotCoordinate targetPosition)
		{
			// The Wonders rule accepts any target without building a slot list.
			if(distance.rule == EDistanceRule.Wonders)
            {
				return true;
            }

			// Builds the full allowed set for the rule and then searches it linearly, so the cost
			// is that of the rule's whole scan.
			List<MapGridSlot> allowPosition = GetAllowPosition(map, startSlot, startDir, distance);

			// Matches on x and y only, so a target counts as allowed when any slot in the list has
			// the same coordinates.
			bool isAllow = allowPosition.Any(pos => pos.x == targetPosition.x && pos.y == targetPosition.y);

			return isAllow;
		}

		/// <summary>
		/// 依據所給的距離規格取得該距離描述的範圍
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDir"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetAllowPosition(FullMapData map, MapSlotCoordinate startSlot, EDirection startDir, DistanceStruct distance)
		{
			// Picks one generator per rule; a rule with no branch here gives an empty list, so
			// isViablePosition rejects every target for it.
			if (distance.rule == EDistanceRule.RectangleDistance)
				return GetAllowPosition_RectangleDistance(map, startSlot, startDir, distance);
			else if (distance.rule == EDistanceRule.Front)
				return GetAllowPosition_Front(map, startSlot, startDir, distance);
			else if (distance.rule == EDistanceRule.Rear)
				return GetAllowPosition_Rear(map, startSlot, startDir, distance);
			else if (distance.rule == EDistanceRule.FrontAndRear)
				return GetAllowPosition_FrontAndRear(map, startSlot, startDir, distance);
			else if (distance.rule == EDistanceRule.NoDistance)
			{
				// NoDistance allows only the starting slot itself, whatever startDir or range is
				// given.
				List<MapGridSlot> realAllowPosition = new List<MapGridSlot>();
				MapGridSlot slot = map.getSlot(startSlot.x, startSlot.y);
				realAllowPosition.Add(slot);
				return realAllowPosition;
			}
			else if (distance.rule == EDistanceRule.Cross)
                return GetAllowPosition_Cross(map, startSlot, startDir, distance);
			else if (distance.rule == EDistanceRule.FullMap)
				return GetAllowPosition_FullMap(map, startSlot, startDir, distance);
			else
				return new List<MapGridSlot>();
		}

		/// <summary>
		/// 獲取所有合法地方
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDir"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetAllowPosition_FullMap(FullMapData map, MapSlotCoordinate startSlot, EDirection startDir, DistanceStruct distance)
		{
			// Ignores start, direction and range and returns every slot in the map's index, column
			// by column.
			List<MapGridSlot> allPossiblePoint = new List<MapGridSlot>();
			foreach (Dictionary<int, MapGridSlot> column in map.mapIndexData.Values)
			{
				foreach (MapGridSlot target in column.Values)
				{
					allPossiblePoint.Add(target);
				}
			}
			return allPossiblePoint;
		}


		/// <summary>
		/// 方格距離規則
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDir"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetAllowPosition_RectangleDistance(FullMapData map, MapSlotCoordinate startSlot, EDirection startDir, DistanceStruct distance)
		{
			List<MapGridSlot> allPossiblePoint = new List<MapGridSlot>();
			foreach (Dictionary<int, MapGridSlot> column in map.mapIndexData.Values)
			{
				foreach (MapGridSlot target in column.Values)
				{
					// Chebyshev distance on raw coordinates, not walking steps: from (3,3) with
					// range 1, x in 2..4 and y in 2..4 qualify, so up to 9 slots, including ones
					// that neighborSlot does not link.
					int x = Math.Abs(target.x - startSlot.x);
					int y = Math.Abs(target.y - startSlot.y);
					if (x <= distance.range && y <= distance.range)
					{
						allPossiblePoint.Add(target);
					}
				}
			}
			return allPossiblePoint;
		}

		/// <summary>
		/// One pending step of the Front search: the slot reached so far, the direction to step
		/// next from it, and how many steps are still left.
		/// </summary>
		struct ScanSlotStruct
		{
			/// <summary>
			/// The slot this entry stands on; it is added to the result when the entry is popped.
			/// </summary>
			public MapGridSlot slot;
			/// <summary>
			/// The direction to leave slot by; it must be a neighborSlot key of slot or the step is
			/// skipped.
			/// </summary>
			public EDirection nextDirection;
			/// <summary>
			/// Steps still allowed after reaching slot; at zero the entry only records its slot.
			/// </summary>
			public int remainDistance;
		}

		/// <summary>
		/// 前方距離規則
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDir"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetAllowPosition_Front(FullMapData map, MapSlotCoordinate startSlot, EDirection startDir, DistanceStruct distance)
		{
			// A HashSet because a slot with several exits is pushed once per exit and would
			// otherwise appear several times in the result.
			HashSet<MapGridSlot> allPossiblePoint = new HashSet<MapGridSlot>();
			Stack<ScanSlotStruct> scanStack = new Stack<ScanSlotStruct>();
			MapGridSlot startGridSlot = map.getSlot(startSlot.x, startSlot.y);
			// The start slot is always recorded, so range 0 returns just the start.
			scanStack.Push(new ScanSlotStruct()
			{
				slot = startGridSlot,
				nextDirection = startDir,
				remainDistance = distance.range
			});
			while (scanStack.Count > 0)
			{
				ScanSlotStruct scanSlot = scanStack.Pop();
				allPossiblePoint.Add(scanSlot.slot);
				if (scanSlot.remainDistance > 0)
				{
					// The walk stops at map edges: if there is no neighbor in the wanted
					// direction, this branch pushes nothing.
					if (scanSlot.slot.neighborSlot.ContainsKey(scanSlot.nextDirection))
					{
						MapGridSlot nextNeighbor = scanSlot.slot.neighborSlot[scanSlot.nextDirection];
						// The opposite direction is excluded so the walk never turns straight back
						// onto the slot it came from, though it may branch at junctions.
						EDirection oppDir = scanSlot.nextDirection.GetOppositeDirection();
						foreach (EDirection dir in nextNeighbor.neighborSlot.Keys)	// 掃描相鄰格是否有新一輪搜尋內容
						{
							if (dir != oppDir)
							{
								// With range 2 in a straight corridor the start is recorded, its
								// forward neighbor is pushed with 1 step left, and that entry's
								// own forward neighbor is pushed with 0 left, giving three slots.
								scanStack.Push(new ScanSlotStruct()
								{
									slot = nextNeighbor,
									nextDirection = dir,
									remainDistance = scanSlot.remainDistance - 1
								});
							}
						}
					}
				}
			}
			return allPossiblePoint.ToList();
		}

		/// <summary>
		/// 後方距離規則
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDir"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetAllowPosition_Rear(FullMapData map, MapSlotCoordinate startSlot, EDirection startDir, DistanceStruct distance)
		{
			// Unites a forward walk in every exit of the start except startDir, so "rear" covers
			// all the other directions, not only the opposite one.
			HashSet<MapGridSlot> allPossiblePoint = new HashSet<MapGridSlot>();
			MapGridSlot startGridSlot = map.getSlot(startSlot.x, startSlot.y);
			foreach (EDirection dir in startGridSlot.neighborSlot.Keys)
			{
				if (dir != startDir)
				{
					// Each walk restarts from the start coordinates with the full range; the
					// HashSet merges slots reached by more than one walk.
					List<MapGridSlot> result = GetAllowPosition_Front(map, startSlot, dir, distance);
					foreach (MapGridSlot endPos in result)
					{
						allPossiblePoint.Add(endPos);
					}
				}
			}
			return allPossiblePoint.ToList();
		}

		/// <summary>
		/// 前後方範圍規則
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDir"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetAllowPosition_FrontAndRear(FullMapData map, MapSlotCoordinate startSlot, EDirection startDir, DistanceStruct distance)
		{
			// Same union as the Rear rule but with no direction excluded, so startDir is not used
			// at all.
			HashSet<MapGridSlot> allPossiblePoint = new HashSet<MapGridSlot>();
			MapGridSlot startGridSlot = map.getSlot(startSlot.x, startSlot.y);
			foreach (EDirection dir in startGridSlot.neighborSlot.Keys)
			{
				List<MapGridSlot> result = GetAllowPosition_Front(map, startSlot, dir, distance);
				foreach (MapGridSlot endPos in result)
				{
					allPossiblePoint.Add(endPos);
				}
			}
			return allPossiblePoint.ToList();
		}

		/// <summary>
		/// 十字方向規則
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDir"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetAllowPosition_Cross(FullMapData map, MapSlotCoordinate startSlot, EDirection startDir, DistanceStruct distance)
		{
			// Same row or same column within range, checked on coordinates only: from (3,3) with
			// range 2, (3,1)..(3,5) and (1,3)..(5,3) qualify, at most 9 slots.
			List<MapGridSlot> allPossiblePoint = new List<MapGridSlot>();
			foreach (Dictionary<int, MapGridSlot> column in map.mapIndexData.Values)
			{
				foreach (MapGridSlot target in column.Values)
				{
					int x = Math.Abs(target.x - startSlot.x);
					int y = Math.Abs(target.y - startSlot.y);
					if ((x == 0 && y <= distance.range) || (x <= distance.range && y == 0))
					{
						allPossiblePoint.Add(target);
					}
				}
			}
			return allPossiblePoint;
		}
		#endregion

		/// <summary>
		/// 兩格之間的距離平方
		/// </summary>
		/// <param name="slotA"></param>
		/// <param name="slotB"></param>
		/// <returns></returns>
		public static int GetDistanceSquare(MapGridSlot slotA, MapGridSlot slotB)
		{
			// Squared Euclidean distance, cast from the double that Math.Pow returns: (0,0) and
			// (3,4) give 9 + 16 = 25.
			return (int)(Math.Pow(slotA.x - slotB.x, 2) + Math.Pow(slotA.y - slotB.y, 2));
		}

		/// <summary>
		/// 從起點出發，取得每一格的步數距離
		/// </summary>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <returns></returns>
		public static Dictionary<DorvimexTuple<int, int>, int> GetDistanceMapFromPoint(FullMapData map, MapSlotCoordinate startSlot)
		{
			// Breadth-first search over neighborSlot links; the result maps each reachable slot's
			// (x, y) to its step count, and unreachable slots are absent.
			Dictionary<DorvimexTuple<int, int>, int> distanceMap = new Dictionary<DorvimexTuple<int, int>, int>();
			HashSet<MapGridSlot> visited = new HashSet<MapGridSlot>();
			// The slot queue and the distance queue are enqueued and dequeued together, so their
			// heads always belong to the same slot.
			Queue<MapGridSlot> slotQueue = new Queue<MapGridSlot>();
			Queue<int> distanceQueue = new Queue<int>();
			MapGridSlot startGridSlot = map.getSlot(startSlot.x, startSlot.y);
			slotQueue.Enqueue(startGridSlot);
			distanceQueue.Enqueue(0);
			// Slots are marked visited when enqueued, not when dequeued, so each is queued once
			// and keeps its first, shortest distance; this also keeps Dictionary.Add from meeting
			// a key twice.
			visited.Add(startGridSlot);
			while (slotQueue.Count > 0)
			{
				MapGridSlot nowSlot = slotQueue.Dequeue();
				int nowDistance = distanceQueue.Dequeue();
				distanceMap.Add(new DorvimexTuple<int, int>(nowSlot.x, nowSlot.y), nowDistance);
				foreach (MapGridSlot neighbor in nowSlot.neighborSlot.Values)
				{
					if (!visited.Contains(neighbor))
					{
						slotQueue.Enqueue(neighbor);
						distanceQueue.Enqueue(nowDistance + 1);
						visited.Add(neighbor);
					}
				}
			}
			return distanceMap;
		}

		/// <summary>
		/// 取得距離起點最遠的指定類型格子
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetFarthestSpecificTile<T>(FullMapData map, MapSlotCoordinate startSlot) where T : MapSlotEffectBase
		{
			// Only slots reachable from the start are considered, and the effect type must equal T
			// exactly, so subclasses of T do not match.
			Dictionary<DorvimexTuple<int, int>, int> distanceMap = GetDistanceMapFromPoint(map, startSlot);
			List<MapGridSlot> result = new List<MapGridSlot>();
			// Starting at -1 lets the first matching slot win even at distance 0, the start
			// itself; ties at the greatest distance are all kept, and no match gives an empty
			// list.
			int farthestDistance = -1;
			foreach (KeyValuePair<DorvimexTuple<int, int>, int> pair in distanceMap)
			{
				MapGridSlot slot = map.getSlot(pair.Key.item1, pair.Key.item2);
				if (slot.slotEffect.GetType() == typeof(T))
				{
					if (pair.Value > farthestDistance)
					{
						farthestDistance = pair.Value;
						result.Clear();
						result.Add(slot);
					}
					else if (pair.Value == farthestDistance)
					{
						result.Add(slot);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// 取得距離起點最近的指定類型格子
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="map"></param>
		/// <param name="startSlot"></param>
		/// <returns></returns>
		public static List<MapGridSlot> GetNearestSpecificTile<T>(FullMapData map, MapSlotCoordinate startSlot) where T : MapSlotEffectBase
		{
			Dictionary<DorvimexTuple<int, int>, int> distanceMap = GetDistanceMapFromPoint(map, startSlot);
			List<MapGridSlot> result = new List<MapGridSlot>();
			// Starting at int.MaxValue lets any matching slot win first; ties at the smallest
			// distance are all kept, and if the start itself matches it alone is returned with
			// distance 0.
			int nearestDistance = int.MaxValue;
			foreach (KeyValuePair<DorvimexTuple<int, int>, int> pair in distanceMap)
			{
				MapGridSlot slot = map.getSlot(pair.Key.item1, pair.Key.item2);
				if (slot.slotEffect.GetType() == typeof(T))
				{
					if (pair.Value < nearestDistance)
					{
						nearestDistance = pair.Value;
						result.Clear();
						result.Add(slot);
					}
					else if (pair.Value == nearestDistance)
					{
						result.Add(slot);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// 取得從起點依方向與步數可走的所有路線
		/// </summary>
		/// <param name="start"></param>
		/// <param name="startDirection"></param>
		/// <param name="distance"></param>
		/// <returns></returns>
		public static List<List<MapGridSlot>> GetAllRoutesFromPointGivenDistanceAndStartDirection(MapGridSlot start, EDirection startDirection, int distance)
		{
			List<List<MapGridSlot>> finalRoutes = new List<List<MapGridSlot>>();
			// Zero steps gives one route that holds just the start; every other route holds only
			// the slots entered, not the start.
			if (distance == 0)
			{
				List<MapGridSlot> stayRoute = new List<MapGridSlot>();
				stayRoute.Add(start);
				finalRoutes.Add(stayRoute);
				return finalRoutes;
			}
			List<MapGridSlot> nowRoute = new List<MapGridSlot>();
			// The recursion fills finalRoutes in place; nowRoute is never changed because each
			// branch copies it.
			DFSGetAllRoutes(finalRoutes, nowRoute, start, startDirection, distance);
			return finalRoutes;
		}

		/// <summary>
		/// Recursive route walk: steps from nowNode through direction into nextNode, applies NPC
		/// effects there, then branches through every exit of nextNode except the one leading back
		/// to nowNode. direction must be a key of nowNode.neighborSlot or the dictionary indexer
		/// throws.
		/// </summary>
		private static void DFSGetAllRoutes(List<List<MapGridSlot>> finalRoutes, List<MapGridSlot> nowRoute, MapGridSlot nowNode, EDirection direction, int remainStep)
		{
			if (remainStep == 0)
			{
				return;
			}
			// The first call uses the player's facing direction; later calls use the exit chosen
			// at the previous slot.
			MapGridSlot nextNode = nowNode.neighborSlot[direction];
			if (nextNode.slotNPC != null)
			{
				ENPCType npcType = nextNode.slotNPC.GetNPCType();
				// A Banana grants one extra step, so the route goes one slot further than the
				// roll.
				if (npcType == ENPCType.Banana)
					remainStep++;
				else if (npcType == ENPCType.Roadblock)
					remainStep = 1;
			}
			foreach (EDirection dir in nextNode.neighborSlot.Keys)
			{
				// Exits are compared by slot reference, so only the slot just left is excluded.
				if (nextNode.neighborSlot[dir] == nowNode)
					continue;
				List<MapGridSlot> newRoute = new List<MapGridSlot>(nowRoute);
				newRoute.Add(nextNode);
				// The finished route is added once for each non-back exit of its last slot, so a
				// route ending at a three-way slot appears twice and weighs more in the
				// probability methods; a slot with no other exit adds nothing.
				if (remainStep == 1)
					finalRoutes.Add(newRoute);
				else
					DFSGetAllRoutes(finalRoutes, newRoute, nextNode, dir, remainStep - 1);
			}
		}

		/// <summary>
		/// 加入假想香蕉與路障後可能的路線
		/// </summary>
		/// <param name="calPlayer"></param>
		/// <param name="imaginaryBanana"></param>
		/// <param name="imaginaryBlock"></param>
		/// <returns></returns>
		public static Dictionary<int, List<List<MapGridSlot>>> PossibleRouteDictionaryWithImainaryObject(PlayerBase calPlayer, List<MapSlotCoordinate> imaginaryBanana = null, List<MapSlotCoordinate> imaginaryBlock = null)
		{
			// Null lists become empty ones so the walk below can scan them without null checks.
			if (imaginaryBanana == null)
				imaginaryBanana = new List<MapSlotCoordinate>();
			if (imaginaryBlock == null)
				imaginaryBlock = new List<MapSlotCoordinate>();
			MapGridSlot startSlot = calPlayer.currentSlot;
			EDirection startDirection = calPlayer.currentDirection;
			Dictionary<int, List<List<MapGridSlot>>> routeDictionary = new Dictionary<int, List<List<MapGridSlot>>>();
			List<int> diceValues = new List<int>();
			// A queued dice buff fixes the roll to the value at the queue's head; Peek leaves the
			// queue unchanged. Without a buff all six faces are tried.
			if (calPlayer.diceBuffQueue.Count > 0)
			{
				diceValues.Add(calPlayer.diceBuffQueue.Peek().diceValue);
			}
			else
			{
				for (int value = 1; value <= 6; value++)
					diceValues.Add(value);
			}
			for (int i = 0; i < diceValues.Count; i++)
			{
				List<List<MapGridSlot>> routes = GetAllRoutesFromPointGivenDistanceAndStartDirectionImaginaryObject(startSlot, startDirection, diceValues[i], imaginaryBanana, imaginaryBlock);
				// Keys are dice values, so a later face can never overwrite an earlier one.
				routeDictionary.Add(diceValues[i], routes);
			}
			return routeDictionary;
		}

		/// <summary>
		/// Same as GetAllRoutesFromPointGivenDistanceAndStartDirection, except that hypothetical
		/// banana and roadblock coordinates count as if NPCs stood there.
		/// </summary>
		public static List<List<MapGridSlot>> GetAllRoutesFromPointGivenDistanceAndStartDirectionImaginaryObject(MapGridSlot start, EDirection startDirection, int distance, List<MapSlotCoordinate> imaginaryBanana, List<MapSlotCoordinate> imaginaryBlock)
		{
			List<List<MapGridSlot>> finalRoutes = new List<List<MapGridSlot>>();
			if (distance == 0)
			{
				List<MapGridSlot> stayRoute = new List<MapGridSlot>();
				stayRoute.Add(start);
				finalRoutes.Add(stayRoute);
				return finalRoutes;
			}
			List<MapGridSlot> nowRoute = new List<MapGridSlot>();
			DFSGetAllRoutesImaginaryObject(finalRoutes, nowRoute, start, startDirection, distance, imaginaryBanana, imaginaryBlock);
			return finalRoutes;
		}

		/// <summary>
		/// Same walk as DFSGetAllRoutes with extra checks of nextNode's coordinates against both
		/// hypothetical lists.
		/// </summary>
		private static void DFSGetAllRoutesImaginaryObject(List<List<MapGridSlot>> finalRoutes, List<MapGridSlot> nowRoute, MapGridSlot nowNode, EDirection direction, int remainStep, List<MapSlotCoordinate> imaginaryBanana, List<MapSlotCoordinate> imaginaryBlock)
		{
			if (remainStep == 0)
			{
				return;
			}
			MapGridSlot nextNode = nowNode.neighborSlot[direction];
			if (nextNode.slotNPC != null)
			{
				ENPCType npcType = nextNode.slotNPC.GetNPCType();
				if (npcType == ENPCType.Banana)
					remainStep++;
				else if (npcType == ENPCType.Roadblock)
					remainStep = 1;
			}
			// A real banana and a listed banana on the same slot add two steps; the loop stops at
			// the first match, so repeated coordinates add only one.
			for (int i = 0; i < imaginaryBanana.Count; i++)
			{
				if (imaginaryBanana[i] == nextNode.GetCoordinate)
				{
					remainStep++;
					break;
				}
			}
			// The roadblock checks run after the banana ones, so a slot holding both a banana and
			// a roadblock still ends the route there.
			for (int i = 0; i < imaginaryBlock.Count; i++)
			{
				if (imaginaryBlock[i] == nextNode.GetCoordinate)
				{
					remainStep = 1;
					break;
				}
			}
			foreach (EDirection dir in nextNode.neighborSlot.Keys)
			{
				if (nextNode.neighborSlot[dir] == nowNode)
					continue;
				List<MapGridSlot> newRoute = new List<MapGridSlot>(nowRoute);
				newRoute.Add(nextNode);
				if (remainStep == 1)
					finalRoutes.Add(newRoute);
				else
					DFSGetAllRoutesImaginaryObject(finalRoutes, newRoute, nextNode, dir, remainStep - 1, imaginaryBanana, imaginaryBlock);
			}
		}

		/// <summary>
		/// Routes for the current player from their own slot and facing.
		/// </summary>
		public static Dictionary<int, List<List<MapGridSlot>>> PossibleRouteDictionarySelf(BattleController controller)
		{
			PlayerBase player = controller.dataModel.getCurrentPlayer();
			// Passing null and Middle makes PossibleRouteDictionary use the player's current slot
			// and direction.
			return PossibleRouteDictionary(player, null, EDirection.Middle);
		}

		/// <summary>
		/// Routes for the opponent of the current player index, from the opponent's own slot and
		/// facing.
		/// </summary>
		public static Dictionary<int, List<List<MapGridSlot>>> PossibleRouteDictionaryEnemy(BattleController controller)
		{
			PlayerBase player = controller.dataModel.GetOpponentPlayer(controller.dataModel.currentPlayerIndex);
			return PossibleRouteDictionary(player, null, EDirection.Middle);
		}

		/// <summary>
		/// 依骰子點數取得所有可能路線
		/// </summary>
		/// <param name="calPlayer"></param>
		/// <param name="startSlot"></param>
		/// <param name="startDirection"></param>
		/// <returns></returns>
		public static Dictionary<int, List<List<MapGridSlot>>> PossibleRouteDictionary(PlayerBase calPlayer, MapGridSlot startSlot = null, EDirection startDirection = EDirection.Middle)
		{
			if (startSlot == null)
				startSlot = calPlayer.currentSlot;
			// Middle works as the "not given" value, so it cannot be requested as a real starting
			// direction.
			if (startDirection == EDirection.Middle)
				startDirection = calPlayer.currentDirection;
			Dictionary<int, List<List<MapGridSlot>>> routeDictionary = new Dictionary<int, List<List<MapGridSlot>>>();
			List<int> diceValues = new List<int>();
			if (calPlayer.diceBuffQueue.Count > 0)
			{
				diceValues.Add(calPlayer.diceBuffQueue.Peek().diceValue);
			}
			else
			{
				for (int value = 1; value <= 6; value++)
					diceValues.Add(value);
			}
			for (int i = 0; i < diceValues.Count; i++)
			{
				// Each face's routes come from the real map only; the hypothetical objects are
				// used only by the ImaginaryObject variant.
				List<List<MapGridSlot>> routes = GetAllRoutesFromPointGivenDistanceAndStartDirection(startSlot, startDirection, diceValues[i]);
				routeDictionary.Add(diceValues[i], routes);
			}
			return routeDictionary;
		}

		/// <summary>
		/// End slots per dice value for the current player's possible moves.
		/// </summary>
		public static Dictionary<int, List<MapGridSlot>> PossibleStaySlotDictionarySelf(BattleController controller)
		{
			PlayerBase player = controller.dataModel.getCurrentPlayer();
			Dictionary<int, List<List<MapGridSlot>>> routes = PossibleRouteDictionary(player, null, EDirection.Middle);
			return PossibleStaySlotDictionary(routes);
		}

		/// <summary>
		/// End slots per dice value for the opponent's possible moves.
		/// </summary>
		public static Dictionary<int, List<MapGridSlot>> PossibleStaySlotDictionaryEnemy(BattleController controller)
		{
			PlayerBase player = controller.dataModel.GetOpponentPlayer(controller.dataModel.currentPlayerIndex);
			Dictionary<int, List<List<MapGridSlot>>> routes = PossibleRouteDictionary(player, null, EDirection.Middle);
			return PossibleStaySlotDictionary(routes);
		}

		/// <summary>
		/// 取得每條路線的終點
		/// </summary>
		/// <param name="routes"></param>
		/// <returns></returns>
		public static Dictionary<int, List<MapGridSlot>> PossibleStaySlotDictionary(Dictionary<int, List<List<MapGridSlot>>> routes)
		{
			Dictionary<int, List<MapGridSlot>> staySlotDictionary = new Dictionary<int, List<MapGridSlot>>();
			foreach (KeyValuePair<int, List<List<MapGridSlot>>> pair in routes)
			{
				List<MapGridSlot> staySlots = new List<MapGridSlot>();
				for (int i = 0; i < pair.Value.Count; i++)
				{
					// Routes from the generators above always hold at least one slot, so Last has
					// an element; duplicate end slots are kept so their count acts as their
					// weight.
					MapGridSlot endSlot = pair.Value[i].Last();
					staySlots.Add(endSlot);
				}
				staySlotDictionary.Add(pair.Key, staySlots);
			}
			return staySlotDictionary;
		}

		/// <summary>
		/// End slot of each route for a single roll, without the dice-value keys.
		/// </summary>
		public static List<MapGridSlot> PossibleStaySlotList(List<List<MapGridSlot>> routes)
		{
			List<MapGridSlot> staySlots = new List<MapGridSlot>();
			for (int i = 0; i < routes.Count; i++)
			{
				MapGridSlot endSlot = routes[i].Last();
				staySlots.Add(endSlot);
			}
			return staySlots;
		}

		/// <summary>
		/// 經過目標格的機率
		/// </summary>
		/// <param name="possibleRoutes"></param>
		/// <param name="targetSlot"></param>
		/// <returns></returns>
		public static float GetProbabilityPassThrough(Dictionary<int, List<List<MapGridSlot>>> possibleRoutes, MapSlotCoordinate targetSlot)
		{
			float probability = 0f;
			foreach (KeyValuePair<int, List<List<MapGridSlot>>> pair in possibleRoutes)
			{
				// Each dice key gets equal weight, for example 1/6 with six faces or 1 with a
				// single buffed value.
				float diceProbability = 1f / possibleRoutes.Count;
				List<List<MapGridSlot>> routes = pair.Value;
				for (int i = 0; i < routes.Count; i++)
				{
					List<MapGridSlot> route = routes[i];
					bool isPassThrough = false;
					// Each route shares its face's weight equally: with six faces and 4 routes for
					// a 3, each route is worth 1/24, so 2 routes passing the target add 1/12.
					float routeProbability = diceProbability / routes.Count;
					for (int j = 0; j < route.Count; j++)
					{
						// The start slot is not in a route unless the roll was 0, so standing on
						// the target does not count as passing it.
						if (route[j].GetCoordinate == targetSlot)
							isPassThrough = true;
					}
					if (isPassThrough)
						probability += routeProbability;
				}
			}
			return probability;
		}

		/// <summary>
		/// 停在目標格的機率
		/// </summary>
		/// <param name="possibleStays"></param>
		/// <param name="targetSlot"></param>
		/// <returns></returns>
		public static float GetProbabilityStayAt(Dictionary<int, List<MapGridSlot>> possibleStays, MapSlotCoordinate targetSlot)
		{
			float probability = 0f;
			foreach (KeyValuePair<int, List<MapGridSlot>> pair in possibleStays)
			{
				float diceProbability = 1f / possibleStays.Count;
				for (int i = 0; i < pair.Value.Count; i++)
				{
					// Each end slot shares its face's weight equally; a face with no end slots
					// adds nothing, so the total can be below 1.
					float slotProbability = diceProbability / pair.Value.Count;
					MapGridSlot staySlot = pair.Value[i];
					if (staySlot.GetCoordinate == targetSlot)
						probability += slotProbability;
				}
			}
			return probability;
		}

		/// <summary>
		/// Probability of ending on any of several target coordinates, using the same weights as
		/// the single-target version.
		/// </summary>
		public static float GetProbabilityStayAt(Dictionary<int, List<MapGridSlot>> possibleStays, List<MapSlotCoordinate> targetSlots)
		{
			float probability = 0f;
			foreach (KeyValuePair<int, List<MapGridSlot>> pair in possibleStays)
			{
				float diceProbability = 1f / possibleStays.Count;
				for (int i = 0; i < pair.Value.Count; i++)
				{
					float slotProbability = diceProbability / pair.Value.Count;
					MapGridSlot staySlot = pair.Value[i];
					for (int j = 0; j < targetSlots.Count; j++)
					{
						if (staySlot.GetCoordinate == targetSlots[j])
						{
							probability += slotProbability;
							// The break counts each end slot once even if targetSlots lists its
							// coordinates more than once.
							break;
						}
					}
				}
			}
			return probability;
		}

		/// <summary>
		/// 停在目標格或其相鄰格的機率
		/// </summary>
		/// <param name="possibleStays"></param>
		/// <param name="targetSlot"></param>
		/// <returns></returns>
		public static float GetProbabilityStayAtAndNeighbor(Dictionary<int, List<MapGridSlot>> possibleStays, MapSlotCoordinate targetSlot)
		{
			float probability = 0f;
			foreach (KeyValuePair<int, List<MapGridSlot>> pair in possibleStays)
			{
				float diceProbability = 1f / possibleStays.Count;
				for (int i = 0; i < pair.Value.Count; i++)
				{
					float slotProbability = diceProbability / pair.Value.Count;
					// The end slot counts once whether it is the target, a linked neighbor of it,
					// or both.
					bool isHit = false;
					MapGridSlot staySlot = pair.Value[i];
					if (staySlot.GetCoordinate == targetSlot)
						isHit = true;
					foreach (MapGridSlot neighbor in staySlot.neighborSlot.Values)
					{
						if (neighbor.GetCoordinate == targetSlot)
							isHit = true;
					}
					if (isHit)
						probability += slotProbability;
				}
			}
			return probability;
		}

		/// <summary>
		/// 取得終點中尚未建造的奇觀編號
		/// </summary>
		/// <param name="controller"></param>
		/// <param name="endPoints"></param>
		/// <returns></returns>
		public static HashSet<int> CheckEndPointHasEmptyWonder(BattleController controller, Dictionary<int, List<MapGridSlot>> endPoints)
		{
			// Collects, over every dice value, the ids of wonders whose tile is a possible end
			// slot and whose wonder type is still Empty; the HashSet keeps each id once.
			HashSet<int> emptyWonderIds = new HashSet<int>();
			foreach (KeyValuePair<int, List<MapGridSlot>> pair in endPoints)
			{
				for (int i = 0; i < pair.Value.Count; i++)
				{
					MapGridSlot endSlot = pair.Value[i];
					// Exact type match, so effects derived from MapSlotEffect_Wonder are skipped.
					if (endSlot.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
					{
						MapSlotEffect_Wonder wonderEffect = (MapSlotEffect_Wonder)endSlot.slotEffect;
						// The tile only carries the link id; the wonder's state lives on the
						// sundry object held by the map data.
						SundryObjectBase sundry = controller.dataModel.mapData.GetSundryObject(wonderEffect.linkWonderId);
						if (sundry != null && sundry.GetType().IsAssignableFrom(typeof(WonderSundry)))
						{
							WonderSundry wonder = (WonderSundry)sundry;
							if (wonder.wonderType == EWonderType.Empty)
								emptyWonderIds.Add(wonderEffect.linkWonderId);
						}
					}
				}
			}
			return emptyWonderIds;
		}

		/// <summary>
		/// 計算陷阱範圍覆蓋的奇觀格數量
		/// </summary>
		/// <param name="controller"></param>
		/// <param name="possibleWonderID"></param>
		/// <param name="affectPlaces"></param>
		/// <returns></returns>
		public static int GetTrapCoverWonderTileNumber(BattleController controller, HashSet<int> possibleWonderID, List<MapSlotCoordinate> affectPlaces)
		{
			int coverCount = 0;
			for (int i = 0; i < affectPlaces.Count; i++)
			{
				// Indexes the map dictionaries directly, so every coordinate in affectPlaces must
				// exist in mapIndexData or the dictionary indexer throws.
				MapGridSlot slot = controller.dataModel.mapData.mapIndexData[affectPlaces[i].x][affectPlaces[i].y];
				if (slot.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
				{
					MapSlotEffect_Wonder wonderEffect = (MapSlotEffect_Wonder)slot.slotEffect;
					// Counts tiles, not wonders: three covered tiles of one listed wonder give 3,
					// and a coordinate listed twice is counted twice.
					if (possibleWonderID.Contains(wonderEffect.linkWonderId))
						coverCount++;
				}
			}
			return coverCount;
		}
	}

	/// <summary>
	/// 計算選擇卡牌加成後which target will be affected
	/// </summary>
	public static class MapTargetCompter
	{
		/// <summary>
		/// 判斷在使用卡牌時有沒有對該對象使用
		/// </summary>
		/// <param name="model"></param>
		/// <param name="cardInput"></param>
		/// <param name="targetType"></param>
		/// <returns></returns>
		public static bool isViableTarget(BattleModel model, UsingCardInput cardInput, EBattleTargetType targetType)
		{
			// Any space is accepted without looking at the card input.
			if(targetType == EBattleTargetType.AnySpace)
            {
				return true;
            }
			else if (targetType == EBattleTargetType.AllyPlayer || targetType == EBattleTargetType.Any || targetType == EBattleTargetType.EnemyPlayer || targetType == EBattleTargetType.Self)
			{
				// Player-target kinds compare the caster with the chosen player by index; a
				// missing player on either side fails the check.
				PlayerBase caster = model.getPlayer(cardInput.casterIndex);
				PlayerBase receiver = model.getPlayer(cardInput.targetPlayerIndex);
				// The log lines run only for calls outside AI use.
				if (!model.ISAIUSE)
				{
					DorvimexLogger.Log($"CasterIdx: {cardInput.casterIndex}, ReceiverIdx: {cardInput.targetPlayerIndex}");
					DorvimexLogger.Log($"TargetType: {targetType}");
				}
				if (caster == null || receiver == null)
					return false;
				else
				{
					if (targetType == EBattleTargetType.AllyPlayer)
						return (caster.info.belongRace == receiver.info.belongRace);
					else if (targetType == EBattleTargetType.Any)
						return true;
					else if (targetType == EBattleTargetType.EnemyPlayer)
						return (caster.info.belongRace != receiver.info.belongRace);
					else if (targetType == EBattleTargetType.Self)
						return (caster == receiver);
				}
			}
			else if (targetType == EBattleTargetType.NPCSpace || targetType == EBattleTargetType.EmptyOrPlayerSpace || targetType == EBattleTargetType.EmptySpace || targetType == EBattleTargetType.NoPlayer)
			{
				// Slot-target kinds read the target coordinates; a slot that getSlot does not
				// return fails.
				MapGridSlot slot = model.mapData.getSlot(cardInput.targetSlot.x, cardInput.targetSlot.y);
				if (slot == null)
					return false;
				else
				{
					// A slot whose effect forbids card use fails every slot-target kind before
					// occupancy is checked.
					if (slot.slotEffect != null && !slot.slotEffect.IsCardUsableOnSlot)
						return false;
					bool isNpcFull = slot.slotNPC != null;
					bool isPlayerExist = false;
					foreach (PlayerBase player in model.players)
					{
						// Players are matched by coordinates, and the flag stays set once any
						// player stands on the slot.
						if (player.currentSlot.GetCoordinate == slot.GetCoordinate)
							isPlayerExist = true;
					}
					if (targetType == EBattleTargetType.EmptySpace)
						return !isNpcFull && !isPlayerExist;
					else if (targetType == EBattleTargetType.NPCSpace)
						return isNpcFull;
					else if (targetType == EBattleTargetType.EmptyOrPlayerSpace)
						return (!isNpcFull);
					else if (targetType == EBattleTargetType.NoPlayer)
						return !isPlayerExist;
				}
			}
			else if ((int)targetType >= 20 && (int)targetType <= 25)
			{
				// For target types in this numeric range the wonder is chosen by id through
				// otherParam1, not through targetSlot.
				int wonderId = cardInput.otherParam1;
				SundryObjectBase sundry = model.mapData.GetSundryObject(wonderId);
				if (sundry == null)
					return false;
				// Exact type check, so only a WonderSundry itself passes before the cast below.
				if (sundry.GetType() != typeof(WonderSundry))
					return false;

				PlayerBase caster = model.getPlayer(cardInput.casterIndex);
				if (caster == null)
					return false;
				MapSlotEffectBase casterEffect = caster.currentSlot.slotEffect;
				// The caster is local to the wonder only when standing on a tile whose wonder
				// effect links to this same id.
				bool isInWonderTile = casterEffect.GetType() == typeof(MapSlotEffect_Wonder) && ((MapSlotEffect_Wonder)casterEffect).linkWonderId == wonderId;
				WonderSundry wonder_o = (WonderSundry)sundry;
				var wonderOwner = model.getPlayer(wonder_o.ownerPlayer);
				var player = model.getPlayer(cardInput.casterIndex);
				// When the wonder has no owner the null-conditional gives no race, but every
				// branch that reads isAlly first requires wonderOwner != null.
				bool isAlly = wonderOwner?.info.belongRace == player.info.belongRace;

				if (targetType == EBattleTargetType.Wonders)
                {
					// Wonders accepts any existing wonder once the caster exists, owned or not.
					return true;
				}
				else if (targetType == EBattleTargetType.AllyWonders)
                {
					return (wonderOwner != null && isAlly);
				}
				else if (targetType == EBattleTargetType.EnemyWonders)
                {
					return (wonderOwner != null && !isAlly);
				}
				else if (targetType == EBattleTargetType.LocalWonder)
                {
					// The Local kinds also require the caster to stand on one of this wonder's
					// tiles and the wonder to have an owner.
					return isInWonderTile && wonderOwner != null;
				}
				else if (targetType == EBattleTargetType.LocalAllyWonder)
                {
					return isInWonderTile && wonderOwner != null && isAlly;
				}
				else if (targetType == EBattleTargetType.LocalEnemyWonder)
                {
					return isInWonderTile && wonderOwner != null && !isAlly;
				}
			}
			// Reached by target types that match no branch above, and by branches whose inner
			// checks name no type.
			return false;
		}
	}
}
