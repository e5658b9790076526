/*
 * Places one randomly chosen god NPC on a randomly chosen free map slot. All randomness comes from
 * caller-supplied values, so the same model and list give the same result. CreateNPC first picks a
 * slot and, only if one exists, builds the NPC; it reads indexes 0 to 2 of the list, so the list
 * needs at least three entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Utilities;

using Dorvimex.Game.Utilities;
using System.Linq;
using System;
using Dorvimex.Core.Libraries;

namespace FenleLin
{
    public class NpcCreator
    {
        /// <summary>
        /// 找個空格子，找個隨機生物，放在這個空格子。
        /// </summary>
        public CreateNPCAtPosDA CreateNPC(BattleModel model, List<double> randomValues)
        {
            // A null slot means nothing is free, and then no NPC is created at all.
            MapGridSlot tSlot = GetRandomSlot(model, randomValues[0]);
            if (tSlot != null)
            {
                return new CreateNPCAtPosDA(tSlot.GetCoordinate, GetRandomNPC(model, randomValues[1],randomValues[2]), -1, 1);
            }
            return null;
        }

        private MapGridSlot GetRandomSlot(BattleModel model, double randomValue)
        {
            List<MapGridSlot> tSlots = new List<MapGridSlot>();
            List<MapGridSlot> playerSlots = new List<MapGridSlot>();
            foreach (PlayerBase tPlayer in model.players)
            {
                playerSlots.Add(tPlayer.currentSlot);
            }
            foreach (MapGridSlot tSlot in model.mapData)
            {
                // A slot qualifies only if it has no NPC, no player is standing on it, and its
                // effect is not exactly a portal (subclasses of the portal type still qualify).
                if (tSlot.slotNPC == null && !playerSlots.Contains(tSlot) && !(tSlot.slotEffect.GetType() == typeof(MapSlotEffect_Portal)))
                {
                    tSlots.Add(tSlot);
                }
            }

            if (tSlots.Count > 0)
            {
                // randomValue must be in [0,1); a value of 1 would index past the end. Example: 7
                // free slots and 0.5 gives floor(3.5) = 3.
                int i = (int)System.Math.Floor(tSlots.Count * randomValue);
                // Sorting before indexing makes the chosen slot depend only on the random value,
                // not on the enumeration order of mapData.
                tSlots.Sort(MapGridSlot.CompareSlot);
                var tSlot = tSlots[i];
                return tSlot;
            }
            return null;
        }

        private NPCBase GetRandomNPC(BattleModel model, double randomValue1, double randomValue2)
        {

            // Example: with a god count of 5, the value 0.8 gives floor(3.2) = 3, which selects
            // Fortune. Any index outside 0 to 3 falls to the default and makes an Angel.
            switch ((int)Math.Floor(randomValue1 * (GameDefinitions.Instance.GOD_NPC_COUNT - 1)))
            {
                case 0:
                    return CreateGodAngel(model);
                case 1:
                    return CreateGodDemon(model);
                case 2:
                    return CreateGodWealth(model);
                case 3:
                    return CreateGodFortune(model);
                default:
                    return CreateGodAngel(model);
            }

        }

        private NPCBase CreateGodAngel(BattleModel model)
        {
            // Each god is built from the arena card with that god's id and the shared existence
            // count; the final constructor argument differs per god.
            AbstractRichCardBase tCard = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodAngel);
            return new GodAngelNPC(tCard, GameDefinitions.Instance.GOD_EXIST_COUNT, 0);
        }

        private NPCBase CreateGodDemon(BattleModel model)
        {
            AbstractRichCardBase tCard = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodDemon);
            return new GodDemonNPC(tCard, GameDefinitions.Instance.GOD_EXIST_COUNT, 3);
        }

        private NPCBase CreateGodWealth(BattleModel model)
        {
            AbstractRichCardBase tCard = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodWealth);
            return new GodWealthNPC(tCard, GameDefinitions.Instance.GOD_EXIST_COUNT, 2);
        }

        private NPCBase CreateGodFortune(BattleModel model)
        {
            AbstractRichCardBase tCard = model.GetArenaSlotCard(GameDefinitions.Instance.CARD_ID_GodFortune);
            return new GodFortuneNPC(tCard, GameDefinitions.Instance.GOD_EXIST_COUNT, 1);
        }
    }
}
