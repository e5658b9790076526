/*
 * NPC slot effect that chooses a god by turn and random value and produces the action that creates
 * it at a given slot. Turn 1 draws from roundOneGods, turns up to the late-game start turn draw
 * from earlyGameGods, and later turns draw from lateGameGods; turns 0 or below create nothing. The
 * god type is mapped to a creator that fetches the god's card from the model and builds the
 * matching NPC. Cards cannot be used on this slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_RandomGods : MapSlotEffect_RandomNPCBase
    {
        /// <summary>
        /// The three pools are serialized; the constructor replaces the field initializers with the
        /// default pools.
        /// </summary>
        [ProtoMember(10)]
        public List<EGodType> earlyGameGods = new List<EGodType>();

        [ProtoMember(20)]
        public List<EGodType> lateGameGods = new List<EGodType>();

        [ProtoMember(30)]
        public List<EGodType> roundOneGods = new List<EGodType>();

        /// <summary>
        /// Passed as the turn count to every god NPC this class creates.
        /// </summary>
        private readonly int godTurnCount = 1;

        public MapSlotEffect_RandomGods()
        {
            roundOneGods = new List<EGodType>()
            {
                EGodType.Angel,
            };
            earlyGameGods = new List<EGodType>()
            {
                EGodType.Angel,
                EGodType.Demon,
            };
            lateGameGods = new List<EGodType>()
            {
                EGodType.Fortune,
                EGodType.Poor,
            };
        }

        /// <summary>
        /// can you use card on this slot?
        /// </summary>
        public override bool IsCardUsableOnSlot
        {
            get
            {
                return false;
            }
        }

        #region NPC
        public CreateNPCAtPosDA GetRandomNPCDA(BattleModel model, MapSlotCoordinate slotCoord, int turnCount, float randomValue)
        {
            //can't create god at first turn
            if (turnCount <= 0)
            {
                return null;
            }
            EGodType creatGod;
            if (turnCount == 1)
            {
                // Each pool index is Math.Floor(randomValue * count), so on turn 1 the
                // single-entry pool yields Angel for any randomValue from 0 up to but not
                // including 1.
                creatGod = roundOneGods[(int)Math.Floor((double)(randomValue * roundOneGods.Count))];
            }
            else if (turnCount > (1) && turnCount <= GameDefinitions.Instance.BATTLE_LATE_GAME_START_TURN)
            {
                // Example: on turn 3, within the early range, a randomValue of 0.7 gives
                // Math.Floor(1.4) = 1, which is Demon.
                creatGod = earlyGameGods[(int)Math.Floor((double)(randomValue * earlyGameGods.Count))];
            }
            else
            {
                // Turns past BATTLE_LATE_GAME_START_TURN draw Fortune or Poor.
                creatGod = lateGameGods[(int)Math.Floor((double)(randomValue * lateGameGods.Count))];
            }

            var creatNPC = CreateGodByType(model, creatGod);
            // A god type with no creator yields null here, and then no action is returned.
            if (creatNPC != null)
            {
                return new CreateNPCAtPosDA(slotCoord, creatNPC, -1, 1);
            }
            return null;
        }
        #endregion

        #region GetSin
        private NPCBase CreateGodByType(BattleModel model, EGodType godType)
        {
            // Only Angel, Demon, Fortune and Poor have creators; any other type returns null.
            if (godType == EGodType.Angel)
            {
                return CreateGodAngel(model);
            }
            else if (godType == EGodType.Demon)
            {
                return CreateGodDemon(model);
            }
            else if (godType == EGodType.Fortune)
            {
                return CreateGodFortune(model);
            }
            else if (godType == EGodType.Poor)
            {
                return CreateGodPoor(model);
            }
            return null;
        }
        private NPCBase CreateGodAngel(BattleModel model)
        {
            // Each creator looks up the god's card by its GameDefinitions ID before building the
            // NPC with it.
            AbstractRichCardBase gameCard = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodAngel);
            return new GodAngelNPC(gameCard, godTurnCount, 2);
        }
        private NPCBase CreateGodDemon(BattleModel model)
        {
            AbstractRichCardBase gameCard = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodDemon);
            return new GodDemonNPC(gameCard, godTurnCount, 3);
        }
        private NPCBase CreateGodFortune(BattleModel model)
        {
            AbstractRichCardBase gameCard = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodFortune);
            return new GodFortuneNPC(gameCard, godTurnCount, 1);
        }
        private NPCBase CreateGodPoor(BattleModel model)
        {
            AbstractRichCardBase gameCard = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodPoor);
            return new GodPoorNPC(gameCard, godTurnCount, 4);
        }
        #endregion
    }
}
