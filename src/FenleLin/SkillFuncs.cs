/*
 * Builds lists of battle display actions for explosions and for a player stopping on a wonder,
 * tracks per-player match statistics, creates input actions from a type name, and holds a card-id
 * replacement table. WonderActionGetter looks up a handler by wonder type in a delegate table, and
 * the missile handler passes its target slot to ExplosionComputer and wraps the smoke and damage
 * actions it gets back in one missile group action. The missile, tactic and financial handlers
 * derive effect values from level and power table rows. IngameLogger must be initialised with the
 * players before anything is logged for them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Libraries;

namespace FenleLin
{
    public static class ExplosionComputer
    {
        /// <summary>
        /// Returns smoke actions for the area followed by one damage action per player inside the
        /// area. MapDistanceComputer resolves the area from inputSlot and areaDistanceStruct. With
        /// onlyCreateMiddle set, only the centre gets smoke, but damage still covers the whole
        /// area.
        /// </summary>
        public static List<DisplayActionBase> getExplosionDAList(BattleModel dataModel, MapGridSlot inputSlot,
           EDirection direction, DistanceStruct areaDistanceStruct, DamageData dmg, Dorvimex.Game.Utilities.TriggerEvent triggerEvent,
           int casterIndex, bool isDirectDamage = true,bool onlyCreateMiddle = false)
        {
            var returnDAList = new List<DisplayActionBase>();

            // This slot list is used only to place smoke; the damage test below checks each
            // player's position separately.
            var allSlot = MapDistanceComputer.GetAllowPosition(dataModel.mapData, inputSlot.GetCoordinate, direction, areaDistanceStruct);

            if (onlyCreateMiddle)
            {
                returnDAList.Add(new CreateSmokeDA(inputSlot.x, inputSlot.y, triggerEvent));
            }
            else
            {
                foreach (var slot in allSlot)
                {
                    returnDAList.Add(new CreateSmokeDA(slot.x, slot.y, triggerEvent));
                }
            }

            foreach (var player in dataModel.players)
            {
                //敵対陣営じゃなかったら跳過
                if (!Dorvimex.Game.Utilities.GameDefinitions.Instance.IS_TEAMKILL &&
                    isDirectDamage &&
                    player.info.belongRace == dataModel.getPlayer(casterIndex).info.belongRace)
                {
                    // The caster's allies are skipped only when team kill is off and the damage is
                    // direct. With isDirectDamage false, every player in the area takes damage,
                    // including players of the caster's own race.
                    continue;
                }
                // A player with no current slot is not on the map and cannot be hit.
                if (player.currentSlot != null)
                {
                    // The hit test always uses EDirection.Middle, so the direction argument
                    // affects only where smoke goes, not who takes damage.
                    bool isViablePosition = MapDistanceComputer.isViablePosition(dataModel.mapData, inputSlot.GetCoordinate, 
                                                            EDirection.Middle, areaDistanceStruct, player.currentSlot.GetCoordinate);

                    if (isViablePosition)
                    {
                        // Each hit player gets its own ReceiveDamageDA built from the same dmg
                        // argument, and all damage actions come after all smoke actions in the
                        // list.
                        ReceiveDamageDA tDamageDA = new ReceiveDamageDA(player.playerIndex, dmg);
                        returnDAList.Add(tDamageDA);
                    }
                }
            }

            return returnDAList;
        }
    }

    /// <summary>
    /// Starting statistics for one player, keyed by index. The counters are also copied into logDic
    /// as boxed values, and that dictionary is what IngameLogger reads and writes.
    /// </summary>
    public struct PlayerLog
    {
        public int index;

        public int damageTaken;
        public int damageDealt;
        public int cardsUsed;
        public int pointsSpent;
        public bool isWin;

        /// <summary>
        /// Holds one entry per ELogType: four ints starting at 0, plus a bool for GameResult
        /// starting at true. IngameLogger changes only these entries, so the separate fields keep
        /// their starting values.
        /// </summary>
        public Dictionary<ELogType,object> logDic;
        public PlayerLog(int index)
        { 
            this.index = index;
            damageTaken = 0;
            damageDealt = 0;
            cardsUsed = 0;
            pointsSpent = 0;
            isWin = true;

            logDic = new Dictionary<ELogType,object>();
            logDic.Add(ELogType.CardsUsed, cardsUsed);
            logDic.Add(ELogType.DamageTaken, damageTaken);
            logDic.Add(ELogType.DamageDealt, damageDealt);
            logDic.Add(ELogType.GameResult, isWin);
            logDic.Add(ELogType.PointsSpent, pointsSpent);
        }
    }

    /// <summary>
    /// Keeps a PlayerLog per player index and offers typed reads, additive int updates and a bool
    /// game-result update.
    /// </summary>
    public class IngameLogger
    {
        Dictionary<int, PlayerLog> playerLogDic = new Dictionary<int, PlayerLog>();
        public IngameLogger()
        {
        }

        /// <summary>
        /// Clears earlier data before adding, so calling it again starts a fresh match. Two players
        /// with the same playerIndex make Dictionary.Add throw ArgumentException.
        /// </summary>
        public void Init(List<PlayerBase> players)
        {
            playerLogDic.Clear();
            foreach (var p in players)
            {
                playerLogDic.Add(p.playerIndex,new PlayerLog(p.playerIndex));
            }
        }

        /// <summary>
        /// Logs an error and returns default(T), meaning 0 or false, when the player or log type is
        /// absent or the stored value is not exactly of type T.
        /// </summary>
        private T GetLog<T>(ELogType type,int playerId)
        {
            if (playerLogDic.ContainsKey(playerId))
            {
                if (playerLogDic[playerId].logDic.ContainsKey(type))
                {
                    var value = playerLogDic[playerId].logDic[type];
                    // This is an exact runtime type comparison, so asking for int where a bool is
                    // stored, as for GameResult, fails instead of converting.
                    if (value.GetType() == typeof(T))
                    {
                        return (T)playerLogDic[playerId].logDic[type];
                    }
                }
            }
            DorvimexLogger.LogError("Can not get log: log type = " + type + " ;player ID = " + playerId);
            return default(T);
        }

        public int GetIntLog(ELogType type, int playerId)
        {
            return GetLog<int>(type,playerId);
        }

        public bool GetBoolLog(ELogType type, int playerId)
        {
            return GetLog<bool>(type, playerId);
        }

        /// <summary>
        /// No checks are made here, so an unknown playerId makes the dictionary indexer throw
        /// KeyNotFoundException. PlayerLog is a struct and the indexer returns a copy, but the copy
        /// shares the same logDic reference, so the write reaches the stored log.
        /// </summary>
        private void SetLog<T>(ELogType type,int playerId,T value)
        {
            playerLogDic[playerId].logDic[type] = value;
        }

        /// <summary>
        /// Adds value to the current total: DamageDealt at 30 with a value of 12 becomes 42, and
        /// negative values subtract. GameResult and any other type are rejected with an error log
        /// and nothing changes.
        /// </summary>
        public void Log(ELogType type, int playerIdx,int value)
        {
            //requires +=value option
            if (type == ELogType.CardsUsed ||
                type == ELogType.DamageDealt ||
                type == ELogType.DamageTaken ||
                type == ELogType.PointsSpent)
            {
                // For an unknown player this reads 0 and logs an error, and the SetLog call below
                // then throws.
                var tValue = GetLog<int>(type, playerIdx);
                tValue += value;
                SetLog(type, playerIdx, tValue);
            }
            else
            {
                DorvimexLogger.LogError("IngameLogger: Wrong log type=>" + type);
            }
        }

        /// <summary>
        /// Uses the type only as a check: anything other than GameResult is logged as an error and
        /// ignored, otherwise the bool replaces the stored result.
        /// </summary>
        public void LogGameResult(ELogType type, int playerIdx, bool isWin)
        {
            if (type == ELogType.GameResult)
            {
                SetLog(type, playerIdx, isWin);
            }
            else
            {
                DorvimexLogger.LogError("IngameLogger: Wrong log type=>" + type);
            }
        }
    }

    public static class PIAObjectCreator
    {
        /// <summary>
        /// Returns a new instance of the named class, or null when the name does not resolve or the
        /// type does not derive from PlayerInputActionBase. IsSubclassOf is false for
        /// PlayerInputActionBase itself, so the base type is never created.
        /// </summary>
        public static PlayerInputActionBase getObjectInstance(string className)
        {
			// Type.GetType resolves an unqualified name only in the calling assembly and mscorlib;
			// a type in any other assembly needs an assembly-qualified name.
			Type newClass = Type.GetType(className);
			if (newClass != null && newClass.IsSubclassOf(typeof(PlayerInputActionBase)))
			{
                // Passing true lets Activator use a non-public parameterless constructor. A type
                // with no parameterless constructor makes this call throw MissingMethodException.
                PlayerInputActionBase instance = (PlayerInputActionBase)System.Activator.CreateInstance(newClass, true);
				return instance;
			}
			else
			{
				return null;
			}
        }
    }

    /// <summary>
    /// Carries the failing command's type name and a reason. The base Exception constructor gets no
    /// message, so Message is overridden to build one from these fields.
    /// </summary>
    public class PIAExecuteException : Exception
    {
        public string cmdType = String.Empty;
        public string reason = String.Empty;

        public PIAExecuteException(PlayerInputActionBase cmd, string reason)
        { 
            // "NULL" marks a missing command; otherwise the full name of the command's runtime
            // type is stored.
            cmdType = "NULL";
            if (cmd != null)
            {
                cmdType = cmd.GetType().ToString();
            }
            this.reason = reason;
        }

        public override string Message
        {
            get
            {
                return string.Format("PIAExecuteException at cmd={0},reason={1}", cmdType, reason);
            }
        }


        /// <summary>
        /// Returns only Message, so the exception type name and stack trace that Exception.ToString
        /// would add are left out.
        /// </summary>
        public override string ToString()
        {
            return Message;
        }
    }

    /// <summary>
    /// replaceIdDic maps each card id from 2001 to 2005 to the id of its revert card. Looking up
    /// any other id fails with TryGetValue and throws with the indexer. The field is readonly, but
    /// the dictionary's contents can still be changed.
    /// </summary>
    public static class RobberyRevertCardTable
    {
        //搶奪還原卡做法： 原始卡，原始卡還原卡
        //近戰 24
        //远程 2
        //召喚材料   21
        //移動  2
        //特派员 21
        public static readonly Dictionary<int, int> replaceIdDic = new Dictionary<int, int>() { { 2001, 24 }, {2002,2},{2003,21},{2004,2},{2005,21}};
    }

    /// <summary>
    /// Holds the reactions, per wonder type, to a player stopping on a wonder slot, along with
    /// cost, upgrade and stat-ratio helpers. It is used through the lazily created Instance.
    /// </summary>
    public class WonderActionGetter
    {

        private static WonderActionGetter mIntance = null;

        /// <summary>
        /// Creates the single instance on first access.
        /// </summary>
        public static WonderActionGetter Instance
        {
            get
            {
                if (mIntance == null)
                {
                    mIntance = new WonderActionGetter();
                }
                return mIntance;
            }
        }

        /// <summary>
        /// The field initializer has already created the table, so Clear runs on an empty
        /// dictionary. Each type registered here gets its handler; a wonder type with no entry
        /// makes OnStay return null.
        /// </summary>
        private WonderActionGetter()
        {
            wonderActionTable.Clear();
            wonderActionTable.Add(EWonderType.Empty, this.OnStay_Empty);
            wonderActionTable.Add(EWonderType.ResearchCenter, this.OnStay_ResearchCenter);
            wonderActionTable.Add(EWonderType.MissileBase, this.OnStay_MissileBase);
            wonderActionTable.Add(EWonderType.TacticCenter, this.OnStay_TacticCenter);
            wonderActionTable.Add(EWonderType.FinancialCenter, this.OnStay_FinancialCenter);
        }

        private System.Collections.Generic.Dictionary<EWonderType, OnStayDelegate> wonderActionTable = new System.Collections.Generic.Dictionary<EWonderType, OnStayDelegate>();

        /// <summary>
        /// Validates the arguments, then runs the handler for the wonder's type. It returns null,
        /// not an empty list, when the type has no handler, so callers must check for null.
        /// </summary>
        public List<DisplayActionBase> OnStay(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            if ((player == null) || (model == null) || (wonder == null))
            {
                throw new DAExecuteExcetion(null, "Wonder onStay Data Error!!");
            }

            if (wonderActionTable.ContainsKey(wonder.wonderType))
            {
                return wonderActionTable[wonder.wonderType](player, model, wonder);
            }
            return null;
        }

        //private
        private delegate List<DisplayActionBase> OnStayDelegate(PlayerBase player, BattleModel model, WonderSundry wonder);

        public List<EWonderType> getAllowWonderType(Dorvimex.Game.Entity.ArenaExcelEntity arenaData)
        {
            return arenaData.GetAllowWonderType();
        }

        /// <summary>
        /// Offers to build on an empty slot. The build choice is always sent: with mana below the
        /// level-1 cost its allowed list is empty, otherwise it holds the arena's allowed wonder
        /// types.
        /// </summary>
        private List<DisplayActionBase> OnStay_Empty(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            var returnDAList = new List<DisplayActionBase>();
            var tDA = new SelectBuildWonderDA(player.playerIndex, wonder.index, null);

            if (player.currentMana < GetCostOfLevelUpWonder(1))
            {
                tDA.allowWonderType = new List<EWonderType>();
            }
            else
            {
                tDA.allowWonderType = getAllowWonderType(model.arenaData);
            }

            returnDAList.Add(tDA);

            return returnDAList;
        }

        /// <summary>
        /// Reveals the wonder to the stepping player, and only the owner also gets an upgrade
        /// offer. An owner index that resolves to no player yields an empty list.
        /// </summary>
        private List<DisplayActionBase> OnStay_ResearchCenter(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            var multiplier = model.storeRandomValue;
            var returnDAList = new List<DisplayActionBase>();
            var wonderOwner = model.getPlayer(wonder.ownerPlayer);

            if (wonderOwner == null) return returnDAList;

            // display : revealed wonder type
            TriggerWonderDA revealDA = new TriggerWonderDA(player.playerIndex, wonder);
            returnDAList.Add(revealDA);

            if (player.playerIndex == wonder.ownerPlayer)
            {
                returnDAList.AddRange(OnStay_GetUpgradeList(player, model, wonder));
            }
            return returnDAList;
        }

        private List<DisplayActionBase> OnStay_MissileBase(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            var multiplier = model.storeRandomValue;
            var returnDAList = new List<DisplayActionBase>();
            var wonderOwner = model.getPlayer(wonder.ownerPlayer);

            if (wonderOwner == null) return returnDAList;

            // display : revealed wonder type
            TriggerWonderDA revealDA = new TriggerWonderDA(player.playerIndex, wonder);
            returnDAList.Add(revealDA);

            // damage the player(not owner player) steping on it.
            PlayerBase target = model.getPlayer(wonder.ownerPlayer);
            // When the owner steps on their own missile base, it picks a random enemy. Enemies are
            // every other player, or only players of other races when team kill is off, and the
            // pick is index (int)(count * storeRandomValue). For 3 enemies and a value of 0.7 that
            // is index 2. The index stays in range only while the value is below 1 and at least
            // one enemy exists.
            if (player.playerIndex == wonder.ownerPlayer)
            {
                List<PlayerBase> enemyList = new List<PlayerBase>();
                foreach (var p in model.players)
                {
                    if (p.playerIndex != player.playerIndex &&
                        (Dorvimex.Game.Utilities.GameDefinitions.Instance.IS_TEAMKILL || p.info.belongRace != player.info.belongRace)) enemyList.Add(p);
                }
                target = enemyList[(int)(enemyList.Count * multiplier)];
            }
            else if (player.info.belongRace == wonderOwner.info.belongRace)
            {
                // A non-owner of the owner's race gets only the reveal and no missile.
                return returnDAList;
            }
            else
            {
                // A player of another race who steps on it becomes the target.
                target = player;
            }

            var myPos = target.currentSlot;
            DistanceStruct areaDistanceStruct = new DistanceStruct() { rule = EDistanceRule.RectangleDistance, range = 0 }; //single grid
            var dmg = new DamageData { damageType = EDamageType.NormalDamage, damageSource = EDamageSourceType.Wonder, casterIndex = wonderOwner.playerIndex };
            // The level row is keyed by wonder type name and wonder level. The power row is keyed
            // by wonder type name and the WonderPowerLevel of the owner's character card at its
            // current level.
            Dorvimex.Game.Entity.CharCardLevelExcelEntity level_data = Dorvimex.Game.Entity.CharCardLevelExcelManager.Instance.GetDataByIdLevel(wonderOwner.characterCard.cardId, wonderOwner.characterCard.cardLevel);
            Dorvimex.Game.Entity.WonderLevelExcelEntity wonder_level_data = Dorvimex.Game.Entity.WonderLevelExcelManager.Instance.GetDataBy_WonderID_Level(wonder.wonderType.ToString(), wonder.level);
            Dorvimex.Game.Entity.WonderPowerExcelEntity wonder_power_data = Dorvimex.Game.Entity.WonderPowerExcelManager.Instance.GetDataBy_WonderID_Power(wonder.wonderType.ToString(), level_data.WonderPowerLevel);
            // Base damage is the level row's param1 times the power row's param1, truncated. The
            // linkage factor is then applied and the result truncated again: for 10 × 2.5 = 25 and
            // a factor of 1.2, the damage is 30.
            dmg.originValue = (int)(wonder_level_data.param1 * wonder_power_data.param1);
            dmg.originValue = (int)(dmg.originValue * GetMissileDamageAdjustmentFactor(model.mapData, wonder.ownerPlayer));

            // CutIn Event
            var cutInDA = new CutInDA(ECutInType.Wonder, (EWonderType.MissileBase).ToString(), player.playerIndex, wonder.ownerPlayer, wonder.level);
            returnDAList.Add(cutInDA);

            // Trigger wonder owner's performance set
            var eventType = player.playerIndex == wonder.ownerPlayer ? CharacterEvent.OnSelfTeamWonder : CharacterEvent.OnEnemyTeamWonder;
            var performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, eventType);
            returnDAList.Add(performanceDA);

            // Explodes at the target's slot as direct damage, so the owner's race is spared unless
            // team kill is on. Smoke covers the full area.
            var damageBoomDAList = ExplosionComputer.getExplosionDAList(model, myPos, EDirection.Middle, areaDistanceStruct,
                                                                        dmg, Dorvimex.Game.Utilities.TriggerEvent.SmallBoom, wonderOwner.playerIndex);

            // The smoke and damage actions are nested inside the missile group instead of being
            // added to the returned list directly.
            var missileDA = new Missile_GroupDA(myPos.x, myPos.y, "BasicMissile", damageBoomDAList);

            returnDAList.Add(missileDA);

            return returnDAList;
        }

        /// <summary>
        /// The factor is 1 when linkage is off. When it is on, each non-empty wonder the player
        /// owns beyond the first adds the configured factor once: with a factor of 0.1 and 3
        /// wonders the result is 1 + 0.1 × 2 = 1.2. With no owned wonders the result falls below 1.
        /// </summary>
        private float GetMissileDamageAdjustmentFactor(FullMapData mapData, int ownPlayerIndex)
        {
            if (Dorvimex.Game.Utilities.GameDefinitions.Instance.DOES_WONDER_EXIST_LINKAGE)
            {
                int wonderCount = 0;
                foreach (var wonder in mapData.runtimeWonderObjects.Values)
                {
                    if (wonder.ownerPlayer == ownPlayerIndex && wonder.wonderType != EWonderType.Empty)
                    {
                        ++wonderCount;
                    }
                }
                return 1f + Dorvimex.Game.Utilities.GameDefinitions.Instance.Wonder_MissileBase_AdjustmentFactor * (wonderCount - 1);
            }
            return 1f;
        }

        /// <summary>
        /// The owner receives the buff whoever stepped on the wonder, and both cut-in player
        /// indices name the owner. The stepping player's card drives the performance action.
        /// </summary>
        private List<DisplayActionBase> OnStay_TacticCenter(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            var returnDAList = new List<DisplayActionBase>();
            var wonderOwner = model.getPlayer(wonder.ownerPlayer);

            if (wonderOwner == null) return returnDAList;

            // display : revealed wonder type
            TriggerWonderDA revealDA = new TriggerWonderDA(player.playerIndex, wonder);
            returnDAList.Add(revealDA);

            Dorvimex.Game.Entity.CharCardLevelExcelEntity level_data = Dorvimex.Game.Entity.CharCardLevelExcelManager.Instance.GetDataByIdLevel(wonderOwner.characterCard.cardId, wonderOwner.characterCard.cardLevel);
            Dorvimex.Game.Entity.WonderLevelExcelEntity wonder_level_data = Dorvimex.Game.Entity.WonderLevelExcelManager.Instance.GetDataBy_WonderID_Level(wonder.wonderType.ToString(), wonder.level);
            Dorvimex.Game.Entity.WonderPowerExcelEntity wonder_power_data = Dorvimex.Game.Entity.WonderPowerExcelManager.Instance.GetDataBy_WonderID_Power(wonder.wonderType.ToString(), level_data.WonderPowerLevel);

            // CutIn Event
            var cutInDA = new CutInDA(ECutInType.Wonder, (EWonderType.TacticCenter).ToString(), wonderOwner.playerIndex, wonderOwner.playerIndex, wonder.level);
            returnDAList.Add(cutInDA);

            // Trigger wonder owner's performance set
            var eventType = player.playerIndex == wonder.ownerPlayer ? CharacterEvent.OnSelfTeamWonder : CharacterEvent.OnEnemyTeamWonder;
            var performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, eventType);
            returnDAList.Add(performanceDA);

            List<AbilityBuffBase> buffList = new List<AbilityBuffBase>();
            // The first argument is the level row's param2 cast to int. The second is the
            // untruncated product of the two param1 values, with no linkage factor applied here.
            buffList.Add(new TacticCenterBuff((int)wonder_level_data.param2, wonder_level_data.param1 * wonder_power_data.param1, 0, EBuffType.TacticCenter, wonder.ownerPlayer, EBuffUtilityType.Positive, wonder.level));
            foreach (var buff in buffList)
            {
                // AddBuff returns its own display actions, which are added after the reveal,
                // cut-in and performance actions.
                var da = wonderOwner.buffCarrier.AddBuff(buff, model);
                returnDAList.AddRange(da);
            }

            return returnDAList;
        }

        /// <summary>
        /// In this variant, the owner gets an upgrade offer, a player of another race gets a
        /// TacticCenterBuff on themselves, and a non-owner of the owner's race gets only the
        /// reveal.
        /// </summary>
        private List<DisplayActionBase> OnStay_TacticCenter_V2(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            var returnDAList = new List<DisplayActionBase>();
            var wonderOwner = model.getPlayer(wonder.ownerPlayer);

            // display : revealed wonder type
            TriggerWonderDA revealDA = new TriggerWonderDA(player.playerIndex, wonder);
            returnDAList.Add(revealDA);

            if (player.playerIndex == wonder.ownerPlayer)
            {
                returnDAList.AddRange(OnStay_GetUpgradeList(player, model, wonder));
            }
            else if (player.info.belongRace != wonderOwner.info.belongRace)
            {
                int buffValue = 0;
                int DebuffValue = 0;
                Dorvimex.Game.Entity.CharCardLevelExcelEntity level_data = Dorvimex.Game.Entity.CharCardLevelExcelManager.Instance.GetDataByIdLevel(wonderOwner.characterCard.cardId, wonderOwner.characterCard.cardLevel);
                Dorvimex.Game.Entity.WonderLevelExcelEntity wonder_level_data = Dorvimex.Game.Entity.WonderLevelExcelManager.Instance.GetDataBy_WonderID_Level(wonder.wonderType.ToString(), wonder.level);
                Dorvimex.Game.Entity.WonderPowerExcelEntity wonder_power_data = Dorvimex.Game.Entity.WonderPowerExcelManager.Instance.GetDataBy_WonderID_Power(wonder.wonderType.ToString(), level_data.WonderPowerLevel);
                // Both values are table products truncated to int, then scaled by the same linkage
                // factor and truncated again. For param1 values of 4 and 1.5 with a factor of 1.2,
                // buffValue goes from 6 to 7.
                buffValue = (int)(wonder_level_data.param1 * wonder_power_data.param1);
                DebuffValue = (int)(wonder_level_data.param3 * wonder_power_data.param3);

                buffValue = (int)(buffValue * GetTacticCenterAdjustmentFactor(model.mapData, wonder.ownerPlayer));
                DebuffValue = (int)(DebuffValue * GetTacticCenterAdjustmentFactor(model.mapData, wonder.ownerPlayer));

                // CutIn Event
                var cutInDA = new CutInDA(ECutInType.Wonder, (EWonderType.TacticCenter).ToString(), player.playerIndex, wonder.ownerPlayer, wonder.level);
                returnDAList.Add(cutInDA);

                var performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, CharacterEvent.OnEnemyTeamWonder);
                returnDAList.Add(performanceDA);

                // The round count comes from the game definitions rather than the level row. The
                // buff goes on the stepping player, whose index is also passed in the slot where
                // the other handler passes the owner's index.
                var tacticCenterBuff = new TacticCenterBuff(Dorvimex.Game.Utilities.GameDefinitions.Instance.Wonder_TacticCenter_Debuff_RoundCount,
                                                            buffValue, DebuffValue, EBuffType.TacticCenter, player.playerIndex, EBuffUtilityType.Positive, wonder.level);
                returnDAList.AddRange(player.buffCarrier.AddBuff(tacticCenterBuff, model));
            }

            return returnDAList;
        }

        /// <summary>
        /// Uses the same formula as the missile factor, but with the tactic center setting.
        /// </summary>
        private float GetTacticCenterAdjustmentFactor(FullMapData mapData, int ownPlayerIndex)
        {
            if (Dorvimex.Game.Utilities.GameDefinitions.Instance.DOES_WONDER_EXIST_LINKAGE)
            {
                int wonderCount = 0;
                foreach (var wonder in mapData.runtimeWonderObjects.Values)
                {
                    if (wonder.ownerPlayer == ownPlayerIndex && wonder.wonderType != EWonderType.Empty)
                    {
                        ++wonderCount;
                    }
                }
                return 1f + Dorvimex.Game.Utilities.GameDefinitions.Instance.Wonder_TacticCenter_AdjustmentFactor * (wonderCount - 1);
            }
            return 1f;
        }

        /// <summary>
        /// Sums each wonder's attack ratio for the player, then applies the tactic center factor
        /// when linkage is on.
        /// </summary>
        public float GetWonderAttackRatio(FullMapData mapData, int ownPlayerIndex)
        {
            var ratio = 0.0f;
            foreach (var wonder in mapData.runtimeWonderObjects.Values)
            {
                ratio += wonder.GetAttackRatio(ownPlayerIndex);
            }

            if (Dorvimex.Game.Utilities.GameDefinitions.Instance.DOES_WONDER_EXIST_LINKAGE)
            {
                return ratio * GetTacticCenterAdjustmentFactor(mapData, ownPlayerIndex);
            }
            else
            {
                return ratio;
            }
        }

        /// <summary>
        /// Works the same as the attack ratio, but uses each wonder's defence ratio.
        /// </summary>
        public float GetWonderDefenceRatio(FullMapData mapData, int ownPlayerIndex)
        {
            var ratio = 0.0f;
            foreach (var wonder in mapData.runtimeWonderObjects.Values)
            {
                ratio += wonder.GetDefenceRatio(ownPlayerIndex);
            }

            if (Dorvimex.Game.Utilities.GameDefinitions.Instance.DOES_WONDER_EXIST_LINKAGE)
            {
                return ratio * GetTacticCenterAdjustmentFactor(mapData, ownPlayerIndex); 
            }
            else
            {
                return ratio;
            }
        }

        /// <summary>
        /// The owner gains mana whoever stepped on the wonder, and Math.Abs keeps the amount
        /// positive even if the product comes out negative. For 8 × 2 = 16 and a factor of 1.5, the
        /// owner gains 24 mana.
        /// </summary>
        private List<DisplayActionBase> OnStay_FinancialCenter(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            var returnDAList = new List<DisplayActionBase>();
            var wonderOwner = model.getPlayer(wonder.ownerPlayer);

            if (wonderOwner == null) return returnDAList;

            // display : revealed wonder type
            TriggerWonderDA revealDA = new TriggerWonderDA(player.playerIndex, wonder);
            returnDAList.Add(revealDA);

            Dorvimex.Game.Entity.CharCardLevelExcelEntity level_data = Dorvimex.Game.Entity.CharCardLevelExcelManager.Instance.GetDataByIdLevel(wonderOwner.characterCard.cardId, wonderOwner.characterCard.cardLevel);
            Dorvimex.Game.Entity.WonderLevelExcelEntity wonder_level_data = Dorvimex.Game.Entity.WonderLevelExcelManager.Instance.GetDataBy_WonderID_Level(wonder.wonderType.ToString(), wonder.level);
            Dorvimex.Game.Entity.WonderPowerExcelEntity wonder_power_data = Dorvimex.Game.Entity.WonderPowerExcelManager.Instance.GetDataBy_WonderID_Power(wonder.wonderType.ToString(), level_data.WonderPowerLevel);

            var effectValue = (int)(wonder_level_data.param1 * wonder_power_data.param1);
            effectValue = (int)(effectValue * GetFinancialCenterAdjustmentFactor(model.mapData, wonder.ownerPlayer));

            // CutIn Event
            var cutInDA = new CutInDA(ECutInType.Wonder, (EWonderType.FinancialCenter).ToString(), wonderOwner.playerIndex, wonderOwner.playerIndex, wonder.level);
            returnDAList.Add(cutInDA);

            // Trigger wonder owner's performance set
            var eventType = player.playerIndex == wonder.ownerPlayer ? CharacterEvent.OnSelfTeamWonder : CharacterEvent.OnEnemyTeamWonder;
            var performanceDA = new PerformanceDA(player.characterCard.cardBaseExcel.ID, player.playerIndex, eventType);
            returnDAList.Add(performanceDA);

            var da = new ModifyManaDA(wonderOwner.playerIndex, Math.Abs(effectValue), EModifyManaSourceType.StepOnWonder);
            returnDAList.Add(da);

            return returnDAList;
        }

        /// <summary>
        /// Uses the same formula as the missile factor, but with the financial center setting.
        /// </summary>
        private float GetFinancialCenterAdjustmentFactor(FullMapData mapData, int ownPlayerIndex)
        {
            if (Dorvimex.Game.Utilities.GameDefinitions.Instance.DOES_WONDER_EXIST_LINKAGE)
            {
                int wonderCount = 0;
                foreach (var wonder in mapData.runtimeWonderObjects.Values)
                {
                    if (wonder.ownerPlayer == ownPlayerIndex && wonder.wonderType != EWonderType.Empty)
                    {
                        ++wonderCount;
                    }
                }
                return 1f + Dorvimex.Game.Utilities.GameDefinitions.Instance.Wonder_FinancialCenter_AdjustmentFactor * (wonderCount - 1);
            }
            return 1f;
        }

        /// <summary>
        /// Returns one upgrade choice, limited to the wonder's current type, only for the owner of
        /// a built wonder below BATTLE_MAX_WONDER_LEVEL; otherwise it returns an empty list.
        /// </summary>
        public List<DisplayActionBase> OnStay_GetUpgradeList(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            var returnDAList = new List<DisplayActionBase>();

            if (wonder.wonderType != EWonderType.Empty &&
                player.playerIndex == wonder.ownerPlayer &&
                wonder.level < Dorvimex.Game.Utilities.GameDefinitions.Instance.BATTLE_MAX_WONDER_LEVEL)
            {
                var tDA = new SelectBuildWonderDA(player.playerIndex, wonder.index, new List<EWonderType>(), wonder.level);
                // Replaces the empty list passed to the constructor.
                tDA.allowWonderType = new List<EWonderType> { wonder.wonderType };

                returnDAList.Add(tDA);
            }

            return returnDAList;
        }

        /// <summary>
        /// targetLevel is not used, so building and every upgrade cost the same
        /// BATTLE_WONDER_NEW_COST.
        /// </summary>
        public int GetCostOfLevelUpWonder(int targetLevel)
        {
            return Dorvimex.Game.Utilities.GameDefinitions.Instance.BATTLE_WONDER_NEW_COST;
        }

        /// <summary>
        /// AI 召喚塔時用的
        /// </summary>
        /// <param name="player"></param>
        /// <param name="model"></param>
        /// <param name="wonder"></param>
        /// <returns></returns>
        public List<DisplayActionBase> OnStay_AI_AutoLevelUp(PlayerBase player, BattleModel model, WonderSundry wonder)
        {
            // Builds a level-1 MissileBase on an empty slot, or raises an owned wonder below level
            // 3 by one level; level 3 here is a fixed limit, separate from
            // BATTLE_MAX_WONDER_LEVEL. Each case needs mana of at least the cost, and the mana
            // deduction comes before the build action. If neither case applies, the list is empty.
            var returnDAList = new List<DisplayActionBase>();

            if (wonder.wonderType == EWonderType.Empty &&
                player.currentMana >= GetCostOfLevelUpWonder(1))
            {
                var maDA = new ModifyManaDA(player.playerIndex, -GetCostOfLevelUpWonder(1), EModifyManaSourceType.ConstructWonder, false, true);
                returnDAList.Add(maDA);
                var bwDA = new BuildWonderDA(player.playerIndex, wonder.index, EWonderType.MissileBase, 1);
                returnDAList.Add(bwDA);
            }
            else if (wonder.wonderType != EWonderType.Empty &&
                    player.playerIndex == wonder.ownerPlayer &&
                    wonder.level < 3 &&
                    player.currentMana >= GetCostOfLevelUpWonder(wonder.level))
            {
                var maDA = new ModifyManaDA(player.playerIndex, -GetCostOfLevelUpWonder(wonder.level), EModifyManaSourceType.ConstructWonder, false, true);
                returnDAList.Add(maDA);
                var bwDA = new BuildWonderDA(player.playerIndex, wonder.index, wonder.wonderType, wonder.level + 1);
                returnDAList.Add(bwDA);
            }

            return returnDAList;
        }
    }
}
