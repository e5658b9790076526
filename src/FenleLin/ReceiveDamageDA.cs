/*
 * Applies one damage or heal to a player. Preparation clones damage into finalDamage, lets the
 * receiver resist it, fills attack and defence percentages from the caster and receiver, and
 * collects buff and reflection reactions as sub actions. Execute applies finalDamage, stores
 * whether the receiver died, adds mission progress for the caster and logs dealt and taken damage.
 * Because shouldRecordDA is true, on a server model the base execution path enqueues it in
 * pastDAQueue with the turn number. Its history covers itself and every sub action.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.EntityData;

namespace FenleLin
{
    public class ReceiveDamageDA : DisplayActionBase
    {
        public int playerIndex;
        public DamageData damage;
        public DamageData finalDamage;
        public bool isDeath;

        public string special_case = string.Empty;

        public ReceiveDamageDA(int playerIndex, DamageData damage, string special_case = "")
        {
            this.playerIndex = playerIndex;
            this.damage = damage;
            this.special_case = special_case;
        }
        
        ///用來紀錄是幾回合的傷害
        public override bool shouldRecordDA
        {
            get
            {
                return true;
            }
        }

        public override bool ShouldCheckDeath
        {
            get
            {
                return true;
            }
        }

        protected override void PrepareSubActions(BattleModel dataModel)
        {
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            // need to be done before clone
            damage.receiverIndex = playerIndex;
            // All later steps, including Execute and the history and DB exports, work on
            // finalDamage rather than on damage.
            finalDamage = damage.Clone();

            // The caster index is not bounds-checked; a null result is handled below, where the
            // attack ratio is chosen.
            PlayerBase casterPlayer = dataModel.getPlayer(damage.casterIndex);
            PlayerBase receiverPlayer = dataModel.players[playerIndex];

            // get the percentage modified by the wonder
            float modifyAttackRatio = 0.0f;
            float modifyDefenceRatio = 0.0f;

            foreach (var v in dataModel.mapData.runtimeWonderObjects.Values)
            {
                modifyAttackRatio += v.GetAttackRatio(damage.casterIndex);
                modifyDefenceRatio += v.GetDefenceRatio(receiverPlayer.playerIndex);
            }


            mShouldShowAnimation = true;  //損傷是否超過上限


            List<DisplayActionBase> buffDaList = null;

            // Resistance is checked against dataModel.currentPlayerIndex, not damage.casterIndex.
            // When it succeeds with reactions, the sub actions are added in this order: the resist
            // reactions, a helmet cut-in from the receiver toward the caster, and a
            // ReflectDamageDA naming the caster as reflect target. All of them run after this
            // action's Execute.
            if (receiverPlayer.CheckAbleToResistDamage(dataModel.currentPlayerIndex, finalDamage, out buffDaList))
            {
                mShouldShowAnimation = true;

                if (buffDaList != null)
                {
                    subActions.AddRange(buffDaList);

                    CutInDA reflectCutInDA = new CutInDA(ECutInType.Reaction, GameDefinitions.Instance.CARD_ID_Helmet.ToString(), playerIndex, finalDamage.casterIndex, 1);  //反彈CutIN
                    subActions.Add(reflectCutInDA);

                    ReflectDamageDA pReflectDamageDA = new ReflectDamageDA(playerIndex, damage.casterIndex, GameDefinitions.Instance.CARD_ID_Helmet);
                    subActions.Add(pReflectDamageDA);

                }


            }

            // These defaults hold when the caster is null: tmpRatio is then finalDamage itself, so
            // attack and base attack stay 100 while defence still comes from the receiver.
            finalDamage.attackPercentage = 100;
            finalDamage.baseAttackPercentage = 100;

            finalDamage.healPercentage = 100;
            finalDamage.defencePercentage = 0;

            var tmpRatio = casterPlayer == null ? finalDamage : dataModel.getPlayer(casterPlayer.playerIndex).GetAllRatio();

            finalDamage.attackPercentage = tmpRatio.attackPercentage;
            finalDamage.baseAttackPercentage = tmpRatio.baseAttackPercentage;

             
            var tmpRatio2 = dataModel.getPlayer(receiverPlayer.playerIndex).GetAllRatio();
            finalDamage.defencePercentage = tmpRatio2.defencePercentage;

            // The buff hooks are called now, during preparation, with finalDamage before Execute
            // applies it; the actions they return are appended after any resist group.
            if (finalDamage.damageType != EDamageType.Heal)
            {
                // apply the damage before people take the real damage
                subActions.AddRange(receiverPlayer.buffCarrier.OnTakeDamage(finalDamage, dataModel));
            }
            else
            {
                subActions.AddRange(receiverPlayer.buffCarrier.OnReceiveHeal(finalDamage, dataModel));
            }

            List<DisplayActionBase> tmpReflectBuffDaList = null;

            
            // Reflection reactions go last, after the take-damage or heal reactions.
            if (receiverPlayer.CheckAbleToReflectDamage(finalDamage, out tmpReflectBuffDaList))
            {
                if (tmpReflectBuffDaList != null)
                {
                    subActions.AddRange(tmpReflectBuffDaList);
                }
            }
        }

        protected override void Execute(BattleModel dataModel)
        {
            base.Execute(dataModel);
            if (playerIndex < 0 || playerIndex >= dataModel.players.Count)
            {
                throw new DAExecuteExcetion(this, "PlayerIndex Not exist");
            }

            List<DisplayActionBase> removeResistBuff = new List<DisplayActionBase>();

            // Falls back to a clone of damage when preparation did not run, which skips the ratio
            // and buff steps.
            if (finalDamage == null)
            {
                finalDamage = damage.Clone();
            }

            PlayerBase current = dataModel.getCurrentPlayer();
            PlayerBase tgtPlayer = dataModel.players[playerIndex];

            // Damage is applied only while mShouldShowAnimation is true; preparation sets it true
            // on both resist paths.
            if(mShouldShowAnimation)
            {
               


                // isDeath keeps ApplyFinalDamage's result on this action.
                isDeath = tgtPlayer.ApplyFinalDamage(finalDamage);

                // Progress is credited to the caster for every damage type, heals included, using
                // the final value.
                dataModel.AddMissionProgress(finalDamage.casterIndex, EMissionRuleType.CauseDamage, finalDamage.getFinalValue());  //對敵攻擊任務進度

                // Only normal and reflected damage are logged, once as dealt by the caster and
                // once as taken by the receiver; heals, wonder costs and any unlisted type log
                // nothing.
                switch (finalDamage.damageType)
                {
                    case EDamageType.NormalDamage:
                    case EDamageType.ReflectDamage:
                        dataModel.Log(ELogType.DamageDealt, finalDamage.casterIndex, finalDamage.getFinalValue());
                        dataModel.Log(ELogType.DamageTaken, tgtPlayer.playerIndex, finalDamage.getFinalValue());
                        break;
                    case EDamageType.Heal:
                    case EDamageType.CostOfWonder:
                        break;
                }
            }
        }

        public override string GetDALog()
        {
            string subActionStr = string.Empty;
            if (subActions != null)
            {
                foreach (var d in subActions)
                {
                    subActionStr += string.Format("[{0}]", d.GetDALog());
                }
            }
            // Needs finalDamage, so calling this before preparation or Execute throws.
            return base.GetDALog() + string.Format("[caster player = {0}, target player Index = {1}, final damage = {2}]; SubDA [{3}]", damage.casterIndex, playerIndex, finalDamage.getFinalValue(), subActionStr);
        }


        //有傷害的看都要記錄hmaHistory
        public override List<BattleHistory> GetDAHistorys()
        {
            // This action's own entry comes first and carries finalDamage and special_case. Each
            // non-null sub action's entries follow in subActions order, so a resisted hit also
            // yields the ReflectDamageDA's isSub entry after this one.
            List<BattleHistory> newHistorys = new List<BattleHistory>();
            BattleHistory tmpBattleHistory = new BattleHistory();
            tmpBattleHistory.receiverIndex = playerIndex;
            tmpBattleHistory.showReceiver = true;
            tmpBattleHistory.damage = finalDamage;
            tmpBattleHistory.specialCase = special_case;
            tmpBattleHistory.DAname = GetType().Name;
            newHistorys.Add(tmpBattleHistory);


            if (subActions != null)
            {
                foreach (DisplayActionBase DA in subActions)
                {
                    if (DA != null && DA.GetDAHistorys() != null)
                    {
                        newHistorys.AddRange(DA.GetDAHistorys());
                    }

                }
            }
            return (newHistorys);
        }
         


        /// <summary>
        /// DB紀錄用的接口
        /// </summary>
        public override BattleRecordDaDBEntity GetRecordForDB()
        {
            // turn comes from the base export and is set when the action is queued. The int params
            // hold receiver, final value and caster, and the text params hold damage type and
            // source.
            BattleRecordDaDBEntity tmpDB = base.GetRecordForDB();
            tmpDB.intParam1 = playerIndex;
            tmpDB.intParam2 = finalDamage.getFinalValue();
            tmpDB.intParam3 = finalDamage.casterIndex;

            tmpDB.otherParam1 = finalDamage.damageType.ToString();
            tmpDB.otherParam2 = finalDamage.damageSource.ToString();

            return (tmpDB);
        }

        #region Overrides
        #endregion
    }
}
