/*
 * Holds one player's buffs, keyed by integer id, and forwards each game event (turn start and end,
 * movement, damage, card use, mana, healing, slot stops) to every buff, joining what they return
 * into one DisplayActionBase list. Most changes to the buff set are only returned as AddBuffDA or
 * RemoveBuffDA for later processing. AddPlayerPassiveBuff, RemoveBuff and AI_RemoveCertainTypeBuff
 * are the exceptions and edit buffDictionary directly. Init has to run before any method that
 * reads ownerPlayer or the opponent delegate, because both are null until then.
 */
using Dorvimex.Game.Utilities;

using System;
using System.Collections.Generic;
using System.Linq;

namespace FenleLin
{
    public class BuffCarrier
    {
        /// <summary>
        /// Takes the owner's index and returns a PlayerBase. AddBuff uses it to reach the other
        /// player's carrier when checking for AllayGod.
        /// </summary>
        public PlayerBase.ReturnPlayerBase GetOpponentPlayerBase;
        /// <summary>
        /// For these types, adding a new buff first removes existing buffs of the same type. For
        /// SpiritCard, only buffs with the same godKey are removed.
        /// </summary>
        private List<EBuffType> exclusiveBuffTypes;
        public PlayerBase ownerPlayer;
        /// <summary>
        /// The key is the buff id that is also passed to the buff's Init and carried by AddBuffDA,
        /// RemoveBuffDA and the countdown actions.
        /// </summary>
        public Dictionary<int, AbilityBuffBase> buffDictionary;

        private BuffCounter counter;

        public BuffCarrier()
        {
            exclusiveBuffTypes = new List<EBuffType>() { EBuffType.SpiritCard, EBuffType.TimeBomb, EBuffType.Helmet, EBuffType.Revenge, 
                EBuffType.Awake, EBuffType.AntiRobbery, EBuffType.AllayGod, EBuffType.JohnJoe, EBuffType.Candy
               , EBuffType.CharacterPassiveSkillDerived, EBuffType.BlockFunds, EBuffType.FatigueBomb
               ,EBuffType.TacticCenter,
            };
            buffDictionary = new Dictionary<int, AbilityBuffBase>();
            counter = new BuffCounter();
        }

        /// <summary>
        /// Builds an independent carrier for AI simulation. Each buff is cloned and re-initialised
        /// against the new carrier under its old id, so the keys still match. The counter is
        /// copied, and the opponent lookup is taken from the argument. ownerPlayer is not assigned
        /// here.
        /// </summary>
        public BuffCarrier CopyForAI(PlayerBase.ReturnPlayerBase delegateMethod)
        {
            BuffCarrier newCarrier = new BuffCarrier();
            newCarrier.buffDictionary = new Dictionary<int, AbilityBuffBase>();
            foreach (var item in buffDictionary)
            {
                AbilityBuffBase buffCopy = item.Value.Clone();
                buffCopy.Init(newCarrier, buffCopy.BuffId);
                newCarrier.buffDictionary.Add(item.Key, buffCopy);
            }
            newCarrier.GetOpponentPlayerBase = new PlayerBase.ReturnPlayerBase(delegateMethod.Invoke);
            newCarrier.counter = counter.Copy();
            return newCarrier;
        }

        /// <summary>
        /// Binds the owner and wraps the given opponent lookup in a new delegate instance.
        /// </summary>
        public void Init(PlayerBase player, PlayerBase.ReturnPlayerBase delegateMethod)
        {
            this.ownerPlayer = player;
            GetOpponentPlayerBase = new PlayerBase.ReturnPlayerBase(delegateMethod.Invoke);
        }

        /// <summary>
        /// Inserts the buff directly, with no exclusivity check and no display action.
        /// Dictionary.Add throws if counter.Count returns a key that is already in use.
        /// </summary>
        public void AddPlayerPassiveBuff(AbilityBuffBase buff)
        {
            int idCounter = counter.Count;
            this.buffDictionary.Add(idCounter, buff);
            buff.Init(this, idCounter);
        }

        /// <summary>
        /// Returns the display actions for adding a buff without inserting it. The steps run in
        /// order: god-buff blocking, letting existing buffs adjust the incoming one, TimeBomb
        /// replacement, exclusive removal, then AddBuffDA followed by the buff's own OnAddThis
        /// actions. shouldExclusive false skips the removal, so same-type buffs can coexist.
        /// </summary>
        public List<DisplayActionBase> AddBuff(AbilityBuffBase buff, BattleModel model, int casterIndex = int.MinValue, bool shouldExclusive = true)
        {
            List<DisplayActionBase> returnList = new List<DisplayActionBase>();
            if (buff.GetType().IsSubclassOf(typeof(GodBuffBase)))
            {
                bool hasBuff = false;
                List<DisplayActionBase> buffTakePlaceList;
                GodBuffBase godBuff = (GodBuffBase)buff;
                // A negative godKey means the owner's own carrier is checked for AllayGod. Any
                // other key means the opponent's carrier is checked. In both cases the AllayGod's
                // removal and reaction actions are returned.
                if (godBuff.godKey < 0)
                {
                    hasBuff = CheckAllayBuffTakePlace(casterIndex, out buffTakePlaceList);
                }
                else
                {
                    PlayerBase targetPlayer = GetOpponentPlayerBase(this.ownerPlayer.playerIndex);
                    hasBuff = targetPlayer.buffCarrier.CheckAllayBuffTakePlace(casterIndex, out buffTakePlaceList);
                }
                returnList.AddRange(buffTakePlaceList);
                // When AllayGod fires, the incoming god buff is dropped and only the block actions
                // are returned.
                if (hasBuff) { return returnList; }
            }

            // Each held buff may change the incoming buff through AdvanceBuff before it is stored.
            CheckAdvanceBuff(buff);

            AbilityBuffBase replaceBuff;
            // A held buff may swap an incoming TimeBomb for a different buff. The swapped-in buff
            // is the one checked for exclusivity and then added.
            if (buff.BuffType == EBuffType.TimeBomb && CheckToReplaceBuff(buff, out replaceBuff))
            {
                buff = replaceBuff;
            }
            if (shouldExclusive && exclusiveBuffTypes.Contains(buff.BuffType))
            {
                // RemoveSameBuff only emits RemoveBuffDA entries and leaves the dictionary
                // untouched, so GetSameBuff on the next line can still find the old buff.
                var removeList = RemoveSameBuff(buff);
                AbilityBuffBase sameBuff = GetSameBuff(buff);
                // A new TacticCenter takes on the old one's ATK_Value before the old one is
                // removed.
                if(buff.BuffType == EBuffType.TacticCenter && sameBuff != null) {
                    ((TacticCenterBuff)buff).StackBuffValue(((TacticCenterBuff)sameBuff).ATK_Value);
                }
                
                if (removeList.Count > 0) { returnList.AddRange(removeList); }
            }

            // The new id is read from counter.Count, the same value GetNextCounter reports.
            int buffId = counter.Count;
            AddBuffDA addAct = new AddBuffDA(ownerPlayer.playerIndex, buffId, buff);
            returnList.Add(addAct);
            var buffDAList = buff.OnAddThis(model, ownerPlayer.playerIndex);
            if (buffDAList != null) { returnList.AddRange(buffDAList); }

            return returnList;
        }

        /// <summary>
        /// 回傳移除的buff同種類DA
        /// </summary>
        /// <param name="inputBuff">將要添加的buff</param>
        /// <returns>移除其他buffDisplayAction</returns>
        private List<DisplayActionBase> RemoveSameBuff(AbilityBuffBase inputBuff)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            // SpiritCard buffs are cast to GodBuffBase, so a SpiritCard buff not derived from it
            // would throw InvalidCastException.
            if (inputBuff.BuffType == EBuffType.SpiritCard)
            {
                var godBuff = (GodBuffBase)inputBuff;
                foreach (var item in buffDictionary)
                {
                    if (item.Value.BuffType == EBuffType.SpiritCard)
                    {
                        var currentBuff = (GodBuffBase)item.Value;
                        if (currentBuff.godKey == godBuff.godKey)
                        {
                            RemoveBuffDA removeDA = new RemoveBuffDA(ownerPlayer.playerIndex, item.Key);
                            daList.Add(removeDA);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in buffDictionary)
                {
                    if (item.Value.BuffType == inputBuff.BuffType)
                    {
                        RemoveBuffDA removeDA = new RemoveBuffDA(ownerPlayer.playerIndex, item.Key);
                        daList.Add(removeDA);
                    }
                }
            }
            return daList;
        }

        /// <summary>
        /// Returns the first buff of the same type in dictionary enumeration order, ignoring
        /// godKey, or null if none exists.
        /// </summary>
        public AbilityBuffBase GetSameBuff(AbilityBuffBase inputBuff)
        {
            foreach (var item in buffDictionary)
            {
                if (item.Value.BuffType == inputBuff.BuffType)
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Emits a removal for every buff that matches the type and has a utility type in the list.
        /// An empty list removes nothing.
        /// </summary>
        public List<DisplayActionBase> RemoveCertainTypeBuff(EBuffType type, List<EBuffUtilityType> utilityTypeList)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary)
            {
                if (item.Value.BuffType == type && utilityTypeList.Contains(item.Value.utilityType))
                {
                    RemoveBuffDA removeDA = new RemoveBuffDA(ownerPlayer.playerIndex, item.Key);
                    daList.Add(removeDA);
                }
            }
            return daList;
        }

        /// <summary>
        /// Each buff's own hook runs before its countdown. SpiritCard buffs are left out of the
        /// countdown here because GodBuffTurnCountDown ticks them per caster.
        /// </summary>
        public List<DisplayActionBase> OnTurnStart(BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary)
            {
                var turnStartActions = item.Value.OnTurnStart(model);
                if (turnStartActions != null) { daList.AddRange(turnStartActions); }
                if (item.Value.buffSustainRule == EBuffSustainRule.TurnStart && item.Value.BuffType != EBuffType.SpiritCard)
                {
                    daList.AddRange(GetTurnCountdownDA(model, item.Key, item.Value));
                }
            }
            return daList;
        }

        /// <summary>
        /// Mirrors OnTurnStart for buffs whose sustain rule is TurnEnd.
        /// </summary>
        public List<DisplayActionBase> OnTurnEnd(BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary)
            {
                var turnEndActions = item.Value.OnTurnEnd(model);
                if (turnEndActions != null) { daList.AddRange(turnEndActions); }
                //Double check buff is do turn countdown
                if (item.Value.buffSustainRule == EBuffSustainRule.TurnEnd && item.Value.BuffType != EBuffType.SpiritCard)
                {
                    daList.AddRange(GetTurnCountdownDA(model, item.Key, item.Value));
                }
            }
            return daList;
        }
        
        /// <summary>
        /// A buff on its last round (RoundCount 1) is removed. Otherwise a countdown action is
        /// emitted, e.g. RoundCount 3 yields a BuffTurnCountDownDA.
        /// </summary>
        private List<DisplayActionBase> GetTurnCountdownDA(BattleModel model, int key, AbilityBuffBase buff)
        {
            var daList = new List<DisplayActionBase>();
            if (buff.RoundCount == 1)
            {
                var removeDA = new RemoveBuffDA(ownerPlayer.playerIndex, key);
                daList.Add(removeDA);
            }
            else
            {
                BuffTurnCountDownDA countDownDA = new BuffTurnCountDownDA(ownerPlayer.playerIndex, key, buff);
                daList.Add(countDownDA);
            }
            return daList;
        }

        /// <summary>
        /// Only TimeBomb is counted down by steps, using stepCount. Other Step-rule buffs produce
        /// nothing here. The step countdown reuses BuffTurnCountDownDA.
        /// </summary>
        private List<DisplayActionBase> GetStepCountdownDA(BattleModel model, int key, AbilityBuffBase buff)
        {
            var daList = new List<DisplayActionBase>();
            if (buff.BuffType == EBuffType.TimeBomb)
            {
                var timebomb = (TimeBombBuff)buff;
                if (timebomb.stepCount == 1)
                {
                    var removeDA = new RemoveBuffDA(ownerPlayer.playerIndex, key);
                    daList.Add(removeDA);
                }
                else
                {
                    BuffTurnCountDownDA countDownDA = new BuffTurnCountDownDA(ownerPlayer.playerIndex, key, buff);
                    daList.Add(countDownDA);
                }
            }
            return daList;
        }

        /// <summary>
        /// Ticks SpiritCard buffs with the TurnEnd rule whose casterIndex equals the given player.
        /// This lets a god buff count down on its caster's turn rather than its holder's.
        /// </summary>
        public List<DisplayActionBase> GodBuffTurnCountDown(BattleModel model, int playerIndex)
        {
            var daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary)
            {
                if (item.Value.buffSustainRule == EBuffSustainRule.TurnEnd && item.Value.BuffType == EBuffType.SpiritCard && item.Value.casterIndex == playerIndex)
                {
                    daList.AddRange(GetTurnCountdownDA(model, item.Key, item.Value));
                }
            }
            return daList;
        }

        /// <summary>
        /// Removes the buff directly. An unknown id is ignored.
        /// </summary>
        public void RemoveBuff(int buffId)
        {
            if (buffDictionary.ContainsKey(buffId))
            {
                buffDictionary.Remove(buffId);
            }
        }

        /// <summary>
        /// Each buff edits the same DamageData in place, in dictionary order, so later buffs see
        /// earlier changes.
        /// </summary>
        public void ApplyBuffAttackComputation(DamageData damage)
        {
            foreach (var item in buffDictionary.Values)
            {
                item.BuffAttack(damage, ownerPlayer);
            }
        }

        public void ApplyDefenseAttackComputation(DamageData damage)
        {
            foreach (var item in buffDictionary.Values)
            {
                item.BuffDefense(damage, ownerPlayer);
            }
        }

        /// <summary>
        /// A second defense pass over the same DamageData, run separately from
        /// ApplyDefenseAttackComputation.
        /// </summary>
        public void ApplySecondDefense(DamageData damage)
        {
            foreach (var item in buffDictionary.Values)
            {
                item.SecondBuffDefense(damage, ownerPlayer);
            }
        }

        public List<DisplayActionBase> OnPlayerMoveThrough(BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary)
            {
                // The step countdown is emitted before the buff's own move-through actions.
                if (item.Value.buffSustainRule == EBuffSustainRule.Step)
                {
                    daList.AddRange(GetStepCountdownDA(model, item.Key, item.Value));
                }
                var throughDAList = item.Value.OnPlayerMoveThrough(model);
                if (throughDAList != null) { daList.AddRange(throughDAList); }
            }
            return daList;
        }

        public List<DisplayActionBase> OnOtherPlayerPassBy(BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary.Values)
            {
                var actions = item.OnOtherPlayerPassBy(model);
                if (actions != null) { daList.AddRange(actions); }
            }
            return daList;
        }

        /// <summary>
        /// ANDs every buff's answer, so any single false blocks control. With no buffs the result
        /// is true. `&amp;=` still queries every buff. The two methods below follow the same rule.
        /// </summary>
        public bool CheckAbleToControlChar()
        {
            bool resultAbleToControlChar = true;
            foreach (var item in buffDictionary.Values)
            {
                resultAbleToControlChar &= item.AbleToControlChar();
            }
            return resultAbleToControlChar;
        }
        public bool CheckAbleToTriggerGrid()
        {
            bool result = true;
            foreach (var item in buffDictionary.Values)
            {
                result &= item.AbleToTriggerGrid();
            }
            return result;
        }
        public bool CheckAbleToTriggerNPC()
        {
            bool result = true;
            foreach (var item in buffDictionary.Values)
            {
                result &= item.AbleToTriggerNPC();
            }
            return result;
        }

        /// <summary>
        /// The first buff that reports a change wins and supplies outputId. With no buffs, outputId
        /// stays cardId. Otherwise each call overwrites it, so on false it holds what the last buff
        /// wrote.
        /// </summary>
        public bool CheckToChangeCard(int cardId, out int outputId)
        {
            outputId = cardId;
            foreach (var item in buffDictionary.Values)
            {
                if (item.CheckToChangeCard(cardId, out outputId))
                {
                    return true;
                }
            }
            return false;
        }

        public void CheckAdvanceBuff(AbilityBuffBase addedBuff)
        {
            foreach (var item in buffDictionary.Values)
            {
                item.AdvanceBuff(addedBuff);
            }
        }

        /// <summary>
        /// Passes ownerPlayer as the damaged player. Aya_PassiveBuff and BabyKing_PassiveBuff react
        /// through this hook.
        /// </summary>
        public List<DisplayActionBase> OnTakeDamage(DamageData damage, BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary.Values)
            {
                var damageDAList = item.OnTakeDamage(ownerPlayer, damage, model);
                if (damageDAList != null) { daList.AddRange(damageDAList); }
            }

            return daList;
        }

        public List<DisplayActionBase> OnUseCard(int cardIndex, BattleModel model, bool isFromDeck)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary.Values)
            {
                var daFromBuff = item.OnUseCard(ownerPlayer, cardIndex, model, isFromDeck);
                if (daFromBuff != null) { daList.AddRange(daFromBuff); }
            }

            return daList;
        }

        public List<DisplayActionBase> OnGetMana(ModifyManaDA modifyManaData, BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary.Values)
            {
                var daFromBuff = item.OnGetMana(ownerPlayer, modifyManaData, model);
                if (daFromBuff != null) { daList.AddRange(daFromBuff); }
            }

            return daList;
        }

        public List<DisplayActionBase> OnReceiveHeal(DamageData damage, BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary.Values)
            {
                var daFromBuff = item.OnReceiveHeal(ownerPlayer, damage, model);
                if (daFromBuff != null) { daList.AddRange(daFromBuff); }
            }

            return daList;
        }

        /// <summary>
        /// Resisted if any buff resists. Each buff is still asked and contributes its sub-actions,
        /// because its check runs before the OR.
        /// </summary>
        public bool CheckAbleToResistDamage(int currentTurnIndex, DamageData damage, out List<DisplayActionBase> subActions)
        {
            bool resultResistDamage = false;
            subActions = new List<DisplayActionBase>();
            // Iterates over a copy, so a buff that changes buffDictionary during its check does
            // not break the enumeration.
            var currentBuffs = buffDictionary.Values.ToArray();
            foreach (var item in currentBuffs)
            {
                List<DisplayActionBase> daFromBuff = null;
                var tempResistDamage = item.CheckAbleToResistDamage(currentTurnIndex, ownerPlayer.playerIndex, damage, out daFromBuff);
                resultResistDamage = resultResistDamage || tempResistDamage;
                if (daFromBuff != null) { subActions.AddRange(daFromBuff); }
            }
            return resultResistDamage;
        }

        public bool CheckAbleToReflectDamage(DamageData damage, out List<DisplayActionBase> subActions)
        {
            bool resultReflectDamage = false;
            subActions = new List<DisplayActionBase>();
            var currentBuffs = buffDictionary.Values.ToArray();
            foreach (var item in currentBuffs)
            {
                List<DisplayActionBase> daFromBuff = null;
                var tempReflectDamage = item.CheckAbleToReflectDamage(ownerPlayer.playerIndex, damage, out daFromBuff);
                resultReflectDamage = resultReflectDamage || tempReflectDamage;
                if (daFromBuff != null) { subActions.AddRange(daFromBuff); }
            }
            return resultReflectDamage;
        }

        public List<DisplayActionBase> OnGetAdditionCard(AbstractCardBase card, BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary.Values)
            {
                var daFromBuff = item.OnGetAdditionCard(ownerPlayer, card, model);
                if (daFromBuff != null) { daList.AddRange(daFromBuff); }
            }

            return daList;
        }

        /// <summary>
        /// Only the first AntiRobbery buff found is used. It is consumed, and a performance, a
        /// cut-in and a ReflectDamageDA back to the caster follow, in that order.
        /// </summary>
        public bool CheckAntiRobbery(int casterIndex, out List<DisplayActionBase> checkAntiRobDA)
        {
            checkAntiRobDA = new List<DisplayActionBase>();
            foreach (var item in buffDictionary)
            {
                if (item.Value.BuffType == EBuffType.AntiRobbery)
                {
                    var removeBuffDA = new RemoveBuffDA(ownerPlayer.playerIndex, item.Key);
                    checkAntiRobDA.Add(removeBuffDA);
                    var performanceDA = new PerformanceDA("AntiRobbery", ownerPlayer.playerIndex);
                    checkAntiRobDA.Add(performanceDA);
                    var cutInDA = new CutInDA(ECutInType.Reaction, GameDefinitions.Instance.CARD_ID_AntiRobbery.ToString(), ownerPlayer.playerIndex, casterIndex);
                    checkAntiRobDA.Add(cutInDA);
                    var reflectDamageDA = new ReflectDamageDA(ownerPlayer.playerIndex, casterIndex, GameDefinitions.Instance.CARD_ID_AntiRobbery);
                    checkAntiRobDA.Add(reflectDamageDA);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same pattern as CheckAntiRobbery for Awake, with an AwakeBuffDA inserted before the
        /// reflection.
        /// </summary>
        public bool CheckAwakeTakePlace(int casterIndex, out List<DisplayActionBase> checkAwakeDA)
        {
            checkAwakeDA = new List<DisplayActionBase>();
            foreach (var item in buffDictionary)
            {
                if (item.Value.BuffType == EBuffType.Awake)
                {
                    var removeBuffDA = new RemoveBuffDA(ownerPlayer.playerIndex, item.Key);
                    checkAwakeDA.Add(removeBuffDA);
                    var performanceDA = new PerformanceDA("Awake", ownerPlayer.playerIndex);
                    checkAwakeDA.Add(performanceDA);
                    var cutInDA = new CutInDA(ECutInType.Reaction, GameDefinitions.Instance.CARD_ID_Awake.ToString(), ownerPlayer.playerIndex, casterIndex);
                    checkAwakeDA.Add(cutInDA);
                    var awakeBuffDA = new AwakeBuffDA(ownerPlayer.playerIndex);
                    checkAwakeDA.Add(awakeBuffDA);
                    var reflectDamageDA = new ReflectDamageDA(ownerPlayer.playerIndex, casterIndex, GameDefinitions.Instance.CARD_ID_Awake);
                    checkAwakeDA.Add(reflectDamageDA);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same consume-and-reflect pattern for AllayGod, with no performance action. AddBuff calls
        /// it on the owner's or the opponent's carrier to block god buffs.
        /// </summary>
        public bool CheckAllayBuffTakePlace(int casterIndex, out List<DisplayActionBase> checkAllayGodDA)
        {
            checkAllayGodDA = new List<DisplayActionBase>();
            foreach (var item in buffDictionary)
            {
                if (item.Value.BuffType == EBuffType.AllayGod)
                {
                    var removeBuffDA = new RemoveBuffDA(ownerPlayer.playerIndex, item.Key);
                    checkAllayGodDA.Add(removeBuffDA);
                    var cutInDA = new CutInDA(ECutInType.Reaction, GameDefinitions.Instance.CARD_ID_AllayGod.ToString(), ownerPlayer.playerIndex, casterIndex);
                    checkAllayGodDA.Add(cutInDA);
                    var reflectDamageDA = new ReflectDamageDA(ownerPlayer.playerIndex, casterIndex, GameDefinitions.Instance.CARD_ID_AllayGod);
                    checkAllayGodDA.Add(reflectDamageDA);
                    return true;
                }
            }
            return false;
        }

        public List<DisplayActionBase> OnDiscard(AbstractRichCardBase card)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            foreach (var item in buffDictionary.Values)
            {
                var daFromBuff = item.OnDiscard(ownerPlayer, card);
                if (daFromBuff != null) { daList.AddRange(daFromBuff); }
            }

            return daList;
        }

        /// <summary>
        /// No buff gets the slot hook while the owner cannot trigger grids.
        /// </summary>
        public List<DisplayActionBase> OnStaySlot(MapSlotCoordinate coordinate, BattleModel model)
        {
            List<DisplayActionBase> daList = new List<DisplayActionBase>();
            if (ownerPlayer.GetAbleToTriggerGrid())
            {
                foreach (var item in buffDictionary.Values)
                {
                    var daFromBuff = item.OnStaySlot(ownerPlayer, coordinate, model);
                    if (daFromBuff != null) { daList.AddRange(daFromBuff); }
                }
            }
            return daList;
        }

        /// <summary>
        /// The first buff offering a replacement wins. Otherwise outputBuff is the input unchanged.
        /// </summary>
        public bool CheckToReplaceBuff(AbilityBuffBase buff, out AbilityBuffBase outputBuff)
        {
            foreach (var item in buffDictionary.Values)
            {
                if (item.CheckToReplaceBuff(buff, out outputBuff))
                {
                    return true;
                }
            }
            outputBuff = buff;
            return false;
        }

        public bool CheckHasThisBuff(EBuffType buffType)
        {
            foreach (var item in buffDictionary.Values)
            {
                if (item.BuffType == buffType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// IsAssignableFrom also matches a buff whose type is exactly GodBuffBase, unlike the
        /// IsSubclassOf test in AddBuff.
        /// </summary>
        public bool CheckHasThisGodBuff(EGodType godType)
        {
            foreach (var item in buffDictionary.Values)
            {
                if (typeof(GodBuffBase).IsAssignableFrom(item.GetType()))
                {
                    GodBuffBase godBuff = (GodBuffBase)item;
                    if (godBuff.godKey == godType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the key of the first god buff with that godKey, or -1 when there is none.
        /// </summary>
        public int GetThisGodBuffIndex(EGodType godType)
        {
            foreach (var item in buffDictionary)
            {
                if (typeof(GodBuffBase).IsAssignableFrom(item.Value.GetType()))
                {
                    GodBuffBase godBuff = (GodBuffBase)item.Value;
                    if (godBuff.godKey == godType)
                    {
                        return item.Key;
                    }
                }
            }

            return -1;
        }

        public int GetNextCounter()
        {
            return counter.Count;
        }

        #region AI Use
        /// <summary>
        /// Removes matches directly from the dictionary, with no display actions. ToList takes a
        /// copy so entries can be removed while looping.
        /// </summary>
        public void AI_RemoveCertainTypeBuff(EBuffType type, EBuffUtilityType utilityType)
        {
            foreach (var item in buffDictionary.ToList())
            {
                if (item.Value.BuffType == type && item.Value.utilityType == utilityType)
                {
                    buffDictionary.Remove(item.Key);
                }
            }
        }
        /// <summary>
        /// Counts exact matches on a single utility type. The local counter hides the BuffCounter
        /// field.
        /// </summary>
        public int AI_CountCertainTypeBuff(EBuffType type, EBuffUtilityType utilityType)
        {
            int counter = 0;
            foreach (var item in buffDictionary)
            {
                if (item.Value.BuffType == type && item.Value.utilityType == utilityType)
                {
                    counter += 1;
                }
            }
            return counter;
        }

        /// <summary>
        /// Same flow as AddBuff, but without the AllayGod check for god buffs and without
        /// TacticCenter stacking.
        /// </summary>
        public List<DisplayActionBase> AddBuffAIUse(AbilityBuffBase buff, BattleModel model, bool shouldExclusive = true)
        {
            List<DisplayActionBase> returnList = new List<DisplayActionBase>();

            CheckAdvanceBuff(buff);

            AbilityBuffBase replaceBuff;
            if (buff.BuffType == EBuffType.TimeBomb && CheckToReplaceBuff(buff, out replaceBuff))
            {
                buff = replaceBuff;
            }
            if (shouldExclusive && exclusiveBuffTypes.Contains(buff.BuffType))
            {
                var removeList = RemoveSameBuff(buff);
                if (removeList.Count > 0) { returnList.AddRange(removeList); }
            }

            int buffId = counter.Count;
            AddBuffDA addAct = new AddBuffDA(ownerPlayer.playerIndex, buffId, buff);
            returnList.Add(addAct);
            var buffDAList = buff.OnAddThis(model, ownerPlayer.playerIndex);
            if (buffDAList != null) { returnList.AddRange(buffDAList); }

            return returnList;
        }
        #endregion
    }
}
