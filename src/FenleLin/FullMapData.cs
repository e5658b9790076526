/*
 * Holds a board of grid slots. originListData is the serialized slot list, and init turns it into
 * runtime state: it clones sundry templates into runtimeSundryObjects and runtimeWonderObjects,
 * clones each slot into the column/row table mapIndexData, links every slot to its existing
 * neighbors, and chains a clockwise ring starting from the first corner slot found. Lookups,
 * enumeration and movement helpers all work on the mapIndexData slots, not on originListData.
 * CopyForAI and Copy build separate maps for simulation by re-running init on new slots and then
 * cloning NPCs, buildings and runtime sundries across. Copy also adds the start points and clones
 * the slot effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Dorvimex.Core.Libraries;
using ProtoBuf;

namespace FenleLin
{
    //----------------------------------------------
    // FullMapData - Info of whole map for game.
    //----------------------------------------------
    [ProtoContract]
    public class FullMapData
    {
        /// <summary>
        /// Only ProtoMember fields are serialized. mapIndexData, the runtime dictionaries and
        /// modelType are set or rebuilt at runtime, so a loaded map needs init before its slots can
        /// be looked up.
        /// </summary>
        [ProtoMember(10)]
        public List<MapGridSlot> originListData;
        [ProtoMember(20)]
        public List<StartPointData> startPoints;
        [ProtoMember(30)]
        public CameraData cameraData;
        /// <summary>
        /// Sundry templates keyed by index; initSundries puts clones of these into the runtime
        /// dictionaries.
        /// </summary>
        [ProtoMember(40)]
        public Dictionary<int, SundryObjectBase> originSundryData;
        /// <summary>
        /// Board extents. renewSize grows them to one past the largest slot coordinate.
        /// </summary>
        [ProtoMember(50)]
        public int xSize = 0;
        [ProtoMember(60)]
        public int ySize = 0;
        //column - row - value
        public Dictionary<int, Dictionary<int, MapGridSlot>> mapIndexData;
        public Dictionary<int, SundryObjectBase> runtimeSundryObjects;
        /// <summary>
        /// The WonderSundry entries of runtimeSundryObjects under the same keys: the same objects,
        /// not separate copies.
        /// </summary>
        public Dictionary<int, WonderSundry> runtimeWonderObjects;

        public EBattleModelType modelType;

       
        // Direction Part
        EDirection[] directions;
        /// <summary>
        /// Chooses the clockwise direction at a corner. The outer key is the lower-valued of the
        /// corner's two neighbor directions and the inner key is the higher. The value is the
        /// index, within that sorted pair, of the direction taken as clockwise. For the pair
        /// (Right, Up), the value 1 picks Up as clockwise and Right as counterclockwise. The
        /// straight pairs Left/Right and Down/Up have no entry, matching isCornerPoint.
        /// </summary>
        Dictionary<EDirection, Dictionary<EDirection, int>> lookUp = new Dictionary<EDirection, Dictionary<EDirection, int>>
        {
            { EDirection.Right , new Dictionary<EDirection, int>{ { EDirection.Up ,1} } },
            { EDirection.Left , new Dictionary<EDirection, int>{ { EDirection.Right ,1}, { EDirection.Up ,0} } },
            { EDirection.Down , new Dictionary<EDirection, int>{ { EDirection.Right ,1}, { EDirection.Up ,1}, { EDirection.Left ,0} } },
        };

        public FullMapData()
        {
            // Enum.GetValues returns the values in ascending order; GetSlotNeighbors walks them
            // and skips the three that are not grid steps.
            this.directions = (EDirection[])Enum.GetValues(typeof(EDirection));
            // Starts with empty collections; the caller fills originListData and calls init.
            this.originListData = new List<MapGridSlot>();
            this.startPoints = new List<StartPointData>();
            this.cameraData = new CameraData();
            this.originSundryData = new Dictionary<int, SundryObjectBase>();
            this.mapIndexData = new Dictionary<int, Dictionary<int, MapGridSlot>>();
            this.runtimeSundryObjects = new Dictionary<int, SundryObjectBase>();
            this.runtimeWonderObjects = new Dictionary<int, WonderSundry>();
        }

        public FullMapData(FullMapData copyMap, EBattleModelType modelType)
        {
            this.directions = (EDirection[])Enum.GetValues(typeof(EDirection));
            // Copies only the camera data (by reference), the sizes and the model type. Every
            // collection starts empty, sized to the source's counts, for CopyForAI to fill.
            this.cameraData = copyMap.cameraData;
            this.mapIndexData = new Dictionary<int, Dictionary<int, MapGridSlot>>(copyMap.mapIndexData.Count);
            this.modelType = modelType;
            this.originListData = new List<MapGridSlot>(copyMap.originListData.Count);
            this.originSundryData = new Dictionary<int, SundryObjectBase>(copyMap.originSundryData.Count);
            this.runtimeSundryObjects = new Dictionary<int, SundryObjectBase>(copyMap.runtimeSundryObjects.Count);
            this.runtimeWonderObjects = new Dictionary<int, WonderSundry>(copyMap.runtimeWonderObjects.Count);
            this.startPoints = new List<StartPointData>(copyMap.startPoints.Count);
            this.xSize = copyMap.xSize;
            this.ySize = copyMap.ySize;
        }

        public FullMapData CopyForAI()
        {
            // Order matters. The new map's origin sundries and slots are set up first so that init
            // can build its runtime tables. Only after that are NPCs, buildings and runtime
            // sundries cloned onto the indexed slots, replacing what init produced from the
            // templates. Slot effects and camera data stay shared with this map, and startPoints
            // stays empty.
            FullMapData map = new FullMapData(this, this.modelType);

            foreach(KeyValuePair<int, SundryObjectBase> oriP in this.originSundryData)
            {
                SundryObjectBase clone = oriP.Value.Clone();
                map.originSundryData.Add(oriP.Key, clone);
            }

            for (int i = 0; i < this.originListData.Count; i++)
            {
                // Built as a new slot rather than with Clone, so it carries no NPC, building or
                // links from this map; slotEffect is the same instance.
                MapGridSlot newSlot = new MapGridSlot(originListData[i].x, originListData[i].y, originListData[i].slotEffect);
                map.originListData.Add(newSlot);
            }

            map.xSize = this.xSize;
            map.ySize = this.ySize;
            // modelType was set by the copy constructor before this call, so the indexed slots
            // receive it.
            map.init();

            foreach (KeyValuePair<int, Dictionary<int, MapGridSlot>> mIDataXList in this.mapIndexData)
            {
                foreach (KeyValuePair<int, MapGridSlot> mIDataYList in mIDataXList.Value)
                {
                    if (mIDataYList.Value.slotNPC != null)
                    {
                        // Writes to the copy's slot at the same x and y, so the NPC and the
                        // building become separate clones for each map.
                        map.mapIndexData[mIDataXList.Key][mIDataYList.Key].slotNPC = mIDataYList.Value.slotNPC.Clone();
                    }
                    if (mIDataYList.Value.building != null)
                    {
                        map.mapIndexData[mIDataXList.Key][mIDataYList.Key].building = mIDataYList.Value.building.Clone();
                    }
                }
            }
            foreach (KeyValuePair<int, SundryObjectBase> kSo in this.runtimeSundryObjects)
            {
                map.runtimeSundryObjects[kSo.Key] = kSo.Value.Clone();
            }
            foreach (KeyValuePair<int, WonderSundry> kWo in this.runtimeWonderObjects)
            {
                // Points each wonder entry at the runtime sundry just cloned under the same key,
                // so a wonder and its sundry entry stay one object. The cast needs that entry to
                // be a WonderSundry.
                map.runtimeWonderObjects[kWo.Key] = (WonderSundry)map.runtimeSundryObjects[kWo.Key];
            }

            return map;
        }

        // full copy: like CopyForAI, and the slot effects (which keep state) are cloned too
        public FullMapData Copy()
        {
            // startPoints entries are added as the same objects this map holds. Only the indexed
            // slots get cloned effects; the copy's originListData slots still share effects with
            // this map.
            FullMapData map = CopyForAI();
            map.startPoints.AddRange(this.startPoints);
            foreach (MapGridSlot slot in map)
            {
                if (slot.slotEffect != null)
                {
                    slot.slotEffect = slot.slotEffect.Clone();
                }
            }
            return map;
        }

        public void init()
        {
            initSundries();
            initAllSlot();
        }

        public void initAllSlot()
        {
            // Three passes in this order. First every slot is indexed, then neighbors are
            // computed, which needs the whole index, then the ring is linked from the first corner
            // found. isCornerPoint reads two neighbor entries, so each slot examined before a
            // corner needs at least two neighbors. If no corner exists, cornerSlot stays null.
            foreach (MapGridSlot slot in this.originListData)
            {
                this.AddMapSlot_ToMapIndexData(slot);
            }

            foreach (MapGridSlot slot in this)
            {
                initNeighborForOneSlot(slot);
            }

            MapGridSlot cornerSlot = null;
            foreach (MapGridSlot slot in this)
            {
                if (isCornerPoint(slot))
                {
                    cornerSlot = slot;
                    break;
                }
            }
            initClockwiseAndCounterClockwiseLinkGivenStartSlot(cornerSlot);
        }
        public void AddMapSlot_ToMapIndexData(MapGridSlot slot)
        {
            // Stores a shallow clone, so the indexed slots are separate objects from
            // originListData. A second slot at an occupied coordinate is ignored and the first one
            // stays. The clone shares its source's neighborSlot dictionary until
            // initNeighborForOneSlot replaces it.
            if (!this.mapIndexData.ContainsKey(slot.x))
            {
                this.mapIndexData.Add(slot.x, new Dictionary<int, MapGridSlot>());
            }

            if (!this.mapIndexData[slot.x].ContainsKey(slot.y))
            {
                this.mapIndexData[slot.x][slot.y] = slot.Clone();
                this.mapIndexData[slot.x][slot.y].modelType = this.modelType;
            }
        }
        public void RemoveMapSlot_ToMapIndexData(int x, int y)
        {
            // Does nothing when the coordinate is absent. Neighbor and ring links that already
            // point at the removed slot are left as they are.
            if (this.mapIndexData.ContainsKey(x))
            {
                if (this.mapIndexData[x].ContainsKey(y))
                {
                    this.mapIndexData[x].Remove(y);
                }
            }
        }

        public void initSundries()
        {
            // Rebuilds runtimeSundryObjects from clones of the templates. A template whose exact
            // type is WonderSundry is also registered in runtimeWonderObjects with that same
            // clone; the GetType test excludes subclasses.
            this.runtimeSundryObjects = new Dictionary<int, SundryObjectBase>();

            foreach (KeyValuePair<int, SundryObjectBase> pair in this.originSundryData)
            {
                this.runtimeSundryObjects.Add(pair.Key, pair.Value.Clone());
                if (pair.Value.GetType() == typeof(WonderSundry))
                {
                    this.runtimeWonderObjects.Add(pair.Key, (WonderSundry)this.runtimeSundryObjects[pair.Key]);
                } 
            }
        }

        //----------------------------------------------
        // Nighbor Interface of slot
        //----------------------------------------------
        void initNeighborForOneSlot(MapGridSlot slot)
        {
            // Assigns a new dictionary, which also separates this slot from the one it shared with
            // its originListData source through Clone.
            slot.neighborSlot = this.GetSlotNeighbors(slot);
        }

        public Dictionary<EDirection, MapGridSlot> GetSlotNeighbors(MapGridSlot slot)
        {
            // Applies each grid direction's offset to the slot and keeps only coordinates present
            // in mapIndexData, so slots at edges and gaps get fewer entries. It is computed anew
            // on each call rather than read from slot.neighborSlot.
            Dictionary<EDirection, MapGridSlot> neighborSlot = new Dictionary<EDirection, MapGridSlot>();
            for (int i = 0; i < this.directions.Length; i++)
            {
                EDirection dir = this.directions[i];
                if (dir.Equals(EDirection.Middle) || dir.Equals(EDirection.Clockwise) || dir.Equals(EDirection.Counterclockwise))
                {
                    continue;
                }
                int xOffset = 0;
                int yOffset = 0;
                dir.GetOffset(out xOffset, out yOffset);
                int neighborX = slot.x + xOffset;
                int neighborY = slot.y + yOffset;
                if (this.mapIndexData.ContainsKey(neighborX) && this.mapIndexData[neighborX].ContainsKey(neighborY))
                {
                    neighborSlot.Add(dir, this.mapIndexData[neighborX][neighborY]);
                }
            }

            return neighborSlot;
        }

        public bool isCornerPoint(MapGridSlot slot)
        {
            // Uses only the first two neighbor entries, sorted by value. A Left/Right or Down/Up
            // pair marks a straight piece; any other pair counts as a corner. The slot needs at
            // least two neighbors.
            EDirection dir1 = slot.neighborSlot.Keys.ElementAt(0);
            EDirection dir2 = slot.neighborSlot.Keys.ElementAt(1);
            if (dir1 > dir2)
            {
                EDirection dirTemp = dir1;
                dir1 = dir2;
                dir2 = dirTemp;
            }
            if ((dir1.Equals(EDirection.Left) && dir2.Equals(EDirection.Right)) || (dir1.Equals(EDirection.Down) && dir2.Equals(EDirection.Up)))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        //----------------------------------------------
        // Slot interface
        //---------------------------------------------- 
        public void initClockwiseAndCounterClockwiseLinkGivenStartSlot(MapGridSlot startPoint)
        {
            // Sorts the start slot's first two neighbor directions into lookUp's key order.
            EDirection p = startPoint.neighborSlot.Keys.ElementAt(0);
            EDirection p2 = startPoint.neighborSlot.Keys.ElementAt(1);
            if (p > p2)
            {
                EDirection pTemp = p;
                p = p2;
                p2 = pTemp;
            }
            List<EDirection> pp = new List<EDirection>()
            {
                p,
                p2
            };

            // lookUp has no entry for straight pairs, so startPoint must be a corner as
            // isCornerPoint defines it.
            int clockwiseIndex = this.lookUp[pp[0]][pp[1]];
            int counterClockwiseIndex = 1 - clockwiseIndex;

            EDirection clockwiseDir = pp[clockwiseIndex];
            EDirection counterClockwiseDir = pp[counterClockwiseIndex];

            startPoint.clockwiseSlot = startPoint.neighborSlot[clockwiseDir];
            startPoint.counterClockwiseSlot = startPoint.neighborSlot[counterClockwiseDir];

            MapGridSlot now = startPoint.clockwiseSlot;
            MapGridSlot last = startPoint;

            // Walks clockwise around the ring. At each slot, the neighbor it was entered from
            // becomes counterclockwise and the other becomes clockwise, until the walk returns to
            // the start coordinate. Only the first two neighbors of each slot are considered.
            while (now.GetCoordinate != startPoint.GetCoordinate)
            {
                MapGridSlot en1 = now.neighborSlot.Values.ElementAt(0);
                MapGridSlot en2 = now.neighborSlot.Values.ElementAt(1);
                if (en1.GetCoordinate == last.GetCoordinate)
                {
                    now.clockwiseSlot = en2;
                    now.counterClockwiseSlot = en1;
                }
                else
                {
                    now.clockwiseSlot = en1;
                    now.counterClockwiseSlot = en2;
                }
                last = now;
                now = now.clockwiseSlot;
            }
        }

        public MapGridSlot GetClockwiseSlot(MapGridSlot nowSlot)
        {
            return nowSlot.clockwiseSlot;
        }

        public MapGridSlot GetCounterclockwiseSlot(MapGridSlot nowSlot)
        {
            return nowSlot.counterClockwiseSlot;
        }

        // by coord of slot
        public MapGridSlot getSlot(int x, int y)
        {
            // Returns null for coordinates not on the board, including negative ones; the overload
            // below does the same for a coordinate object.
            if (this.mapIndexData.ContainsKey(x) && this.mapIndexData[x].ContainsKey(y))
            {
                return this.mapIndexData[x][y];
            }
            return null;
        }
        // by coord of slot
        public MapGridSlot getSlot(MapSlotCoordinate coord)
        {
            if (this.mapIndexData.ContainsKey(coord.x) && this.mapIndexData[coord.x].ContainsKey(coord.y))
            {
                return this.mapIndexData[coord.x][coord.y];
            }
            return null;
        }

        public SundryObjectBase GetSundryObject(int index)
        {
            // Returns null for an unknown index rather than throwing, as GetWonderObject also
            // does.
            if(this.runtimeSundryObjects.ContainsKey(index))
            {
                return this.runtimeSundryObjects[index];
            }
            return null;
        }

        public WonderSundry GetWonderObject(int index)
        {
            if (this.runtimeWonderObjects.ContainsKey(index))
            {
                return this.runtimeWonderObjects[index];
            }
            return null;
        }

        public IEnumerator<MapGridSlot> GetEnumerator()
        {
            // Lets foreach run over a map directly, since C# foreach needs only a GetEnumerator
            // method. It yields the indexed slots column by column, and changing mapIndexData
            // during the walk throws.
            foreach (var rowTable in this.mapIndexData.Values)
            {
                foreach (var slot in rowTable.Values)
                {
                    yield return slot;
                }
            }
        }

        public List<MapGridSlot> GetAllSlots()
        {
            List<MapGridSlot> result = new List<MapGridSlot>();
            foreach (MapGridSlot slot in this)
            {
                result.Add(slot);
            }
            return result;
        }

        public MapGridSlot GetNextSlot(MapGridSlot nowSlot, EDirection direction)
        {
            MapGridSlot nextSlot = new MapGridSlot();
            // Clockwise and Counterclockwise follow the ring links, which are null for slots off
            // the ring. Other directions recompute the neighbors, and Middle or a missing neighbor
            // gives null.
            switch (direction)
            {
                case EDirection.Clockwise:
                    nextSlot = GetClockwiseSlot(nowSlot);
                    break;
                case EDirection.Counterclockwise:
                    nextSlot = GetCounterclockwiseSlot(nowSlot);
                    break;
                default:
                    Dictionary<EDirection, MapGridSlot> neighborSlot = GetSlotNeighbors(nowSlot);
                    if (!neighborSlot.ContainsKey(direction))
                    {
                        nextSlot = null;
                    }
                    else
                    {
                        return neighborSlot[direction];
                    }
                    break;
            }
            return nextSlot;
        }

        public EDirection GetNeighborDirection(MapGridSlot nowSlot, MapGridSlot nextSlot)
        {
            var neighbor = GetSlotNeighbors(nowSlot);
            // Matches nextSlot by reference, so it must be the instance held in mapIndexData. A
            // slot that is not adjacent, or a copy of one, yields Middle.
            if (neighbor.ContainsValue(nextSlot))
            {
                var keyPair = neighbor.FirstOrDefault(x => x.Value == nextSlot).Key;
                return keyPair;
            }
            else
            {
                return EDirection.Middle;
            }
        }

        // ---------------------------------------------
        public static FullMapData GetMapDataByName(string mapFileName)
        {
            // Returns the debug map from GetFakeData; mapFileName is not read.
            return FullMapData.GetFakeData();
        }

        public void renewSize()
        {
            // Only grows the sizes, to one past the largest coordinate. With xSize 10, a slot at x
            // = 10 makes it 11; a list of smaller slots never shrinks it.
            foreach (var slot in this.originListData)
            {
                if (slot.x >= xSize)
                {
                    this.xSize = slot.x + 1;
                }
                if (slot.y >= ySize)
                {
                    this.ySize = slot.y + 1;
                }
            }
        }
        
        public static FullMapData GetFakeData() // for debug
        {
            // Builds a debug board in originListData only; init is not called. It holds the border
            // of a square from 0 to 10 (plain slots on rows y = 0 and y = 10, mana slots on
            // columns x = 0 and x = 10) plus a mana row across y = 5 from x = 1 to 9. That is 22 +
            // 18 + 9 = 49 slots, with start points at two opposite corners.
            FullMapData fullMap = new FullMapData()
            {
                originListData = new List<MapGridSlot>(),
                xSize = 10,
                ySize = 10
            };

            for (int i = 0; i <= 10; i++)
            {
                fullMap.originListData.Add(new MapGridSlot(i, 0, new MapSlotEffect_None()));
                fullMap.originListData.Add(new MapGridSlot(i, 10, new MapSlotEffect_None()));
            }
            for (int j = 1; j <= 9; j++)
            {
                fullMap.originListData.Add(new MapGridSlot(0, j, new MapSlotEffect_Add30Mana()));
                fullMap.originListData.Add(new MapGridSlot(10, j, new MapSlotEffect_Add30Mana()));
                fullMap.originListData.Add(new MapGridSlot(j, 5, new MapSlotEffect_Add30Mana()));
            }
            fullMap.startPoints.Add(new StartPointData()
            {
                x = 0,
                y = 0,
                startDirection = EDirection.Up
            });

            fullMap.startPoints.Add(new StartPointData()
            {
                x = 10,
                y = 10,
                startDirection = EDirection.Down
            });

            return fullMap;
        }

        public override string ToString()
        {
            return string.Format("Map [xSize = {0}, ySize = {1}, slot count = {2}, sundry count = {3}]", 
                this.xSize, this.ySize, this.originListData.Count, this.originSundryData.Count);
        }

        public string GetNPCLog()
        {
            string log = string.Empty;
            // Reads NPCs from the originListData slots, not from the indexed clones in
            // mapIndexData.
            foreach (var slot in this.originListData)
            {
                if (slot.slotNPC != null)
                {
                    log += string.Format("[NPC = {0}, slot = {1}]", slot.slotNPC.ToString(), slot.ToString());
                }
            }
            return log;
        }
    }
}
