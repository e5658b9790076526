/*
 * Holds the state of one battle: map, players, whose turn it is, turn count, pre-drawn random
 * values and a logger. It also creates NPCs and buildings with increasing ids. The copy
 * constructor makes a model of another type from an existing one, with a deep-copied map and
 * copied players. CopyForAI builds a lighter copy for simulation: it points each copied player at
 * the copied map and opponent lookup, and it sets ISAIUSE, which mutes mission progress and
 * logging. OnTurnStart runs every slot's turn-start logic and uses stored random values for
 * random-god slots.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

using UnityEngine;

namespace FenleLin
{
    public class BattleModel
    {
        /// <summary>
        /// Stamped onto every NPC and building added through this model.
        /// </summary>
        public EBattleModelType modelType;
        private EBattleModelState mModelState;
        public FullMapData mapData;
        public List<PlayerBase> players;
        public ArenaExcelEntity arenaData;
        /// <summary>
        /// Each counter gives out its current value and then increments it.
        /// </summary>
        public int nextNPCID;
        public int nextBuildingID;

        /// <summary>
        /// A value of -1 means no turn has started yet. getCurrentPlayer falls back to player 0 in
        /// that case.
        /// </summary>
        public int currentPlayerIndex = -1;
        public int turnCount = 0;

        public double storeRandomValue;
        /// <summary>
        /// OnTurnStart reads these values by position, one for each random-god slot it visits.
        /// </summary>
        public List<double> storedRandomValues = new List<double>();
        public Queue<DisplayActionBase> pastDAQueue = new Queue<DisplayActionBase>();

        public IngameLogger logger = new IngameLogger();

        public delegate void FloatReturnVoid(float v);

        /// <summary>
        /// This class only stores these timer callbacks and does not call them.
        /// </summary>
        public FloatReturnVoid SetRemainTime;

        public delegate float VoidGetFloat();

        public VoidGetFloat GetRemainTime;

        public DisplayActionBase LastDA = null;

        /// <summary>
        /// When true, AddMissionProgress and Log return at once, so simulated moves do not affect
        /// real progress or logs.
        /// </summary>
        public bool ISAIUSE = false;
        public Action<string, EMissionRuleType, int, string> OnAddMissionProgress;

        public BattleModel()
        {
            players = new List<PlayerBase>();
        }

        /// <summary>
        /// The map must be deep copied because the copy changes its modelType. Players are copied
        /// through PlayerBase.Copy.
        /// </summary>
        public BattleModel(BattleModel copyModel, EBattleModelType modelType)
        {
            currentPlayerIndex = copyModel.currentPlayerIndex;
            mapData = copyModel.mapData.Copy();    //mapData must be deep copied
            mapData.modelType = modelType;

            mModelState = copyModel.mModelState;
            nextNPCID = copyModel.nextNPCID;

            this.modelType = modelType;
            players = new List<PlayerBase>();

            foreach (PlayerBase player in copyModel.players)
            {
                PlayerBase copyPlayer = player.Copy();
                players.Add(copyPlayer);
            }

            storeRandomValue = copyModel.storeRandomValue;
            // The list is shared by reference, so both models read the same pre-drawn random
            // values.
            storedRandomValues = copyModel.storedRandomValues;
            turnCount = copyModel.turnCount;
            // LastDA is copied only when the source has one; otherwise it stays null.
            LastDA = copyModel.LastDA?.Copy();

        }

        public EBattleModelState modelState
        {
            get
            {
                return mModelState;
            }

            set
            {
                mModelState = value;
            }
        }

        /// <summary>
        /// The copy starts from the default constructor, so storedRandomValues is a new empty list
        /// here.
        /// </summary>
        public BattleModel CopyForAI()
        {
            BattleModel copiedModel = new BattleModel();
            copiedModel.currentPlayerIndex = currentPlayerIndex;
            copiedModel.mapData = mapData.CopyForAI();
            copiedModel.arenaData = arenaData;
            copiedModel.mModelState = mModelState;
            copiedModel.nextNPCID = nextNPCID;
            copiedModel.modelType = modelType;
            copiedModel.turnCount = turnCount;
            copiedModel.players = new List<PlayerBase>();
            for (int i = 0; i < players.Count; i++)
            {
                PlayerBase player = players[i];
                // Each copied player resolves its opponent through the copied model, not the
                // original one.
                PlayerBase copiedPlayer = player.CopyForAI(copiedModel.GetOpponentPlayer);
                copiedPlayer.buffCarrier.GetOpponentPlayerBase = copiedPlayer.GetOpponentPlayerBase;
                var coordinate = player.currentSlot.GetCoordinate;
                // The copied player's slot is looked up by coordinate in the copied map, so the
                // simulation never touches the original slots.
                copiedPlayer.currentSlot = copiedModel.mapData.getSlot(coordinate.x, coordinate.y);
                copiedModel.players.Add(copiedPlayer);
            }
            // The logger is set up after the player list is filled, because Init receives that
            // list.
            copiedModel.InitLogger();
            copiedModel.ISAIUSE = true;
            return copiedModel;
        }

        public void initModel()
        {
            mapData = null;
            players.Clear();
            turnCount = 0;
            currentPlayerIndex = -1;
        }

        /// <summary>
        /// Works out the next index without changing currentPlayerIndex. It returns true when play
        /// starts or wraps back to player 0. With 2 players: -1 gives 0 and true, 0 gives 1 and
        /// false, 1 gives 0 and true.
        /// </summary>
        public bool nextPlayer(out int NextPlayerIndex)
        {
            bool result = false;

            NextPlayerIndex = currentPlayerIndex + 1;

            if (currentPlayerIndex < 0)
            {
                NextPlayerIndex = 0;
                result = true;
            }
            else if (NextPlayerIndex >= players.Count)
            {
                NextPlayerIndex = 0;
                result = true;
            }

            return result;
        }

        public PlayerBase getCurrentPlayer()
        {
            if (currentPlayerIndex < 0)
            {
                return getPlayer(0);
            }

            return getPlayer(currentPlayerIndex);
        }

        /// <summary>
        /// An out-of-range index is caught by the exception handler, so the method returns null
        /// instead of throwing.
        /// </summary>
        public PlayerBase getPlayer(int index)
        {
            try
            {
                return players[index];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Post-increment: if nextNPCID is 3, this NPC gets id 3 and the counter becomes 4.
        /// </summary>
        private int getNextNPCID()
        {
            return this.nextNPCID++;
        }

        private int getNextBuildingID()
        {
            return this.nextBuildingID++;
        }

        /// <summary>
        /// Fails without using an id if the slot is missing or already holds an NPC. An id is taken
        /// only on success.
        /// </summary>
        public GameOPResultCode AddNewNPC(int x, int y, NPCBase npc)
        {
            MapGridSlot slot = mapData.getSlot(x, y);
            if (slot == null)
            {
                return GameOPResultCode.Battle_NoSlot;
            }

            if (slot.slotNPC != null)
            {
                return GameOPResultCode.Battle_SlotHasNPC;
            }

            npc.npcID = getNextNPCID();
            npc.modelType = this.modelType;

            slot.slotNPC = npc;
            return GameOPResultCode.Success;
        }

        /// <summary>
        /// Same flow as AddNewNPC, but it checks slot.building and uses the building counter.
        /// </summary>
        public GameOPResultCode AddNewBuilding(int x, int y, BuildingBase building)
        {
            MapGridSlot slot = mapData.getSlot(x, y);
            if (slot == null)
            {
                return GameOPResultCode.Battle_NoSlot;
            }

            if (slot.building != null)
            {
                return GameOPResultCode.Battle_SlotHasBuilding;
            }

            building.npcID = getNextBuildingID();
            building.modelType = this.modelType;

            slot.building = building;
            return GameOPResultCode.Success;
        }

        /// <summary>
        /// Collects display actions from every slot in map order.
        /// </summary>
        public List<DisplayActionBase> OnTurnStart(int ownerPlayerId)
        {
            List<DisplayActionBase> newDAList = new List<DisplayActionBase>();

            int storedRandomsIndex = 0;

            foreach (MapGridSlot slot in mapData)
            {
                List<DisplayActionBase> slotDAList = slot.OnTurnStart(slot, this, ownerPlayerId);
                if (slotDAList != null)
                {
                    newDAList.AddRange(slotDAList);
                }

                // Random-god spawning is skipped for occupied slots and runs only when
                // ownerPlayerId is 0 or below.
                if (slot.slotNPC != null)
                    continue;
                if (ownerPlayerId > 0)
                    continue;
                // This is an exact type match, so subclasses of MapSlotEffect_RandomGods are not
                // handled here.
                if (slot.slotEffect.GetType() == typeof(MapSlotEffect_RandomGods))
                {
                    MapSlotEffect_RandomGods effect = (MapSlotEffect_RandomGods) slot.slotEffect;
                    CreateNPCAtPosDA GodDA =
                        effect.GetRandomNPCDA(this, slot.GetCoordinate, turnCount, (float) storedRandomValues[storedRandomsIndex]);
                    // The index moves forward for every random-god slot visited, even when GodDA
                    // is null. The first such slot uses value [0] and the second uses [1], so the
                    // list needs one entry per eligible slot.
                    storedRandomsIndex++;
                    if (GodDA != null)
                    {
                        newDAList.Add(GodDA);
                    }
                }
            }

            return newDAList;
        }

        public void RecordLastDA(DisplayActionBase lastDA)
        {
            LastDA = lastDA;
        }

        /// <summary>
        /// Wraps around the player list: with 2 players, 0 maps to 1 and 1 maps to 0.
        /// </summary>
        public PlayerBase GetOpponentPlayer(int myIndex)
        {
            return players[(myIndex + 1) % players.Count];
        }

        /// <summary>
        /// Looks up the player's account id from the index and forwards it to the string overload.
        /// It does nothing in AI copies or for an unknown index.
        /// </summary>
        public void AddMissionProgress(int playerIndex, EMissionRuleType ruleType, int progress, string secondParam = "None")
        {
            if (ISAIUSE)
            {
                return;
            }

            DorvimexLogger.Log($"ADD progress {playerIndex}/{ruleType}/{progress}/{secondParam}");
            var playerResult = this.getPlayer(playerIndex);
            if (playerResult != null)
            {
                AddMissionProgress(players[playerIndex].info.playerAccountId, ruleType, progress, secondParam);
            }
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void AddMissionProgress(string playerKey, EMissionRuleType ruleType, int progress, string secondParam = "None")
        {
            if (OnAddMissionProgress is null)
            {
                return;
            }

            OnAddMissionProgress?.Invoke(playerKey, ruleType, progress, secondParam);
        }

        public void InitLogger()
        {
            logger.Init(players);
        }

        public void Log(ELogType type, int playerIdx, int value)
        {
            if (ISAIUSE)
            {
                return;
            }

            logger.Log(type, playerIdx, value);
        }

        public void Log_IngameTime(float time)
        {
        }



        /// <summary>
        /// Needs arenaData to be set. The copy constructor does not set it.
        /// </summary>
        private int GetArenaSlotCardLv(CardRarityType rarity)
        {
            return arenaData.GetSlotCardLevelByRarity(rarity);
        }

        private AbstractRichCardBase GetCardDataByID(int id, int lv)
        {
            BaseCardExcelEntity baseCardExcel = BaseCardExcelManager.Instance.GetDataByID(id);
            AbstractRichCardBase card = CardDataParser.Instance.GetCardClassByName(baseCardExcel.cardFunctionID);
            card.cardBaseExcel = baseCardExcel;
            card.initWithLevel(lv);
            return card;
        }

        /// <summary>
        /// The card's rarity picks its level from the arena data. The card class is then built from
        /// the base card row's cardFunctionID and initialised at that level.
        /// </summary>
        public AbstractRichCardBase GetArenaSlotCard(int id)
        {
            CardRarityType rarity = BaseCardExcelManager.Instance.GetRarityById(id);
            int arenaCardLv = GetArenaSlotCardLv(rarity);
            return GetCardDataByID(id, arenaCardLv);
        }
    }
}
