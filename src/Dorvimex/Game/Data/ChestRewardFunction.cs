/*
 * Builds a player's chest and its rewards by passing one IntermediateChestDBGroup by ref through a
 * fixed series of stages. First a base chest record is made, either from the player's chest cycle
 * or from a given chest id. Then the chest info row gives the required card counts per rarity, and
 * those cards are spread over weighted slots. Slot rarities that the arena level cannot yet offer
 * are lowered, and card ids are drawn with weights that favour cards the player holds few pieces
 * of. Last, everything is turned into reward rows plus selectable and changeable rows. Each stage
 * reads fields the previous stage filled, so the order is fixed, and the cycle path also advances
 * the player's chest cycle index.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using FenleLin;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Data
{
    public static class ChestRewardFunction
    {
        /// <summary>
        /// The five real rarities, without None, that MakeDowngradeRarityTable walks when it builds
        /// its downgrade map.
        /// </summary>
        private static HashSet<CardRarityType> CARD_RARITY_TYPES = new HashSet<CardRarityType>()
        {
            CardRarityType.character,CardRarityType.legendary,CardRarityType.epic,CardRarityType.rare,CardRarityType.normal,
        };

        /// <summary>
        /// Maps each rarity one step down, with character going to legendary. Normal has no entry,
        /// so it is the bottom of every chain.
        /// </summary>
        private static Dictionary<CardRarityType, CardRarityType> downgradeRule = new Dictionary<CardRarityType, CardRarityType>()
        {
            {CardRarityType.legendary,CardRarityType.epic},{CardRarityType.epic,CardRarityType.rare},{CardRarityType.rare,CardRarityType.normal},
            { CardRarityType.character,CardRarityType.legendary}
        };
        /// <summary>
        /// These two bounds clamp a card's accumulated piece count before it is inverted into a
        /// draw weight, so the weight stays between 1/200 and 1/10.
        /// </summary>
        private const int MIN_CARD_PIECE_AVOID_ZERO_DEVIDE = 10;
        private const int MAX_CARD_PIECE_AVOID_ZERO_DEVIDE = 200;

        /// <summary>
        /// A null playerChest counts as zero chests. With a MAX_CHEST of 4, a player holding three
        /// chests may get one more, but a player holding four may not.
        /// </summary>
        public static bool CanGetNewChest_FromCycle(PlayerData playerData)
        {
            int currentChestTypeCount = (playerData.playerChest == null) ? 0 : playerData.playerChest.Count;

            bool canObtainNewChestAnyway = currentChestTypeCount < GameDefinitions.Instance.MAX_CHEST;

            return canObtainNewChestAnyway;
        }

        /// <summary>
        /// Logic mới theo API tạo rương, khi đạt đến chest cycle mới dùng hàm này
        /// </summary>
        public static IntermediateChestDBGroup CreateNewChest_FromCycle(PlayerData playerData, bool sendToClient)
        {
            // Both public entry points run the same six stages and differ only in how the base
            // chest is made. Each stage stores into the group what the next one reads:
            // chestBaseData and chestInfo, then cardCountOfRarity, cardCountOfSlots,
            // finalCountOfSlots, intermediateRewardTable and the DB tables. Reordering the stages
            // would leave a later stage reading unset fields.
            var intermediate = new IntermediateChestDBGroup() { playerData = playerData };
            GetChestBase_FromCycle(ref intermediate);
            FillCardRarity(ref intermediate);
            FillCardSlots(ref intermediate);
            DowngradeRarity(ref intermediate);
            DetermineCardId(ref intermediate);
            GenerateDBData(ref intermediate);

            return intermediate;
        }

        /// <summary>
        /// Logic mới theo API tạo rương, dùng cho tất cả các trường hợp khác
        /// </summary>
        public static IntermediateChestDBGroup CreateNewChest_FromPreset(string chestId, int arenaLv, PlayerData playerData, bool sendToClient)
        {
            // Same stages as the cycle path, but the chest type and arena level come from the
            // caller. The chest is marked IsOpening and FreeChest, and the player's cycle index is
            // left unchanged.
            var intermediate = new IntermediateChestDBGroup() { playerData = playerData };
            GetChestBase_FromPreset(ref intermediate, arenaLv, chestId);
            FillCardRarity(ref intermediate);
            FillCardSlots(ref intermediate);
            DowngradeRarity(ref intermediate);
            DetermineCardId(ref intermediate);
            GenerateDBData(ref intermediate);

            return intermediate;
        }

        private static void GetChestBase_FromCycle(ref IntermediateChestDBGroup group)
        {
            group.chestBaseData = GetChestBase_FromCycle(group.playerData, true);
            // The chest info row found by the base chest's type and arena level supplies the card
            // counts, gold and diamond ranges, and card-choice settings that every later stage
            // uses.
            group.chestInfo = ChestInfoExcelManager.Instance.getDataByTypeTier(group.chestBaseData.ChestTypeID, group.chestBaseData.ArenaLv);
        }

        private static void GetChestBase_FromPreset(ref IntermediateChestDBGroup group, int arenaLv, string chestId)
        {
            group.chestBaseData = GetChestBase_FromPreset(group.playerData.playerDBEntity.PlayerKey, arenaLv, chestId, true, EChestActiveStatus.IsOpening, EChestObtainFromType.FreeChest);
            group.chestInfo = ChestInfoExcelManager.Instance.getDataByTypeTier(group.chestBaseData.ChestTypeID, group.chestBaseData.ArenaLv);
        }

        public static ChestDBEntity GetChestBase_FromCycle(PlayerData playerData, bool sendToClient)
        {
            // Reads the cycle entry at the player's current ChestCycleIndex. If that entry is
            // missing, the error is logged and null is returned without changing the index.
            ChestCycleExcelEntity currentChestCycleExcel = ChestCycleExcelManager.Instance.getDataByID(playerData.playerDBEntity.ChestCycleIndex);
            if (currentChestCycleExcel == null)
            {
                DorvimexLogger.LogError("GetChestBaseWithCycle with index = " + playerData.playerDBEntity.ChestCycleIndex);
                return null;
            }

            ChestDBEntity chestBase = GetChestBase_FromPreset(playerData.playerDBEntity.PlayerKey, playerData.playerDBEntity.ArenaLV, currentChestCycleExcel.chestTypeName, sendToClient, EChestActiveStatus.Cycle_Idle, EChestObtainFromType.FromCycle);

            // The base chest is built even when the player has no room. Only the index advance
            // depends on free room, so a full player gets the same chest type from the cycle the
            // next time.
            if (CanGetNewChest_FromCycle(playerData))
            {
                int nextCycleIndex = ChestCycleExcelManager.Instance.GetNextChestID(playerData.playerDBEntity.ChestCycleIndex);
                playerData.playerDBEntity.ChestCycleIndex = nextCycleIndex;
            }

            return chestBase;
        }

        private static ChestDBEntity GetChestBase_FromPreset(string playerKey, int arenaLv, string ChestTypeID, bool sendToClient, EChestActiveStatus activeStatus, EChestObtainFromType obtainFromType)
        {
            // Only fills the record header. The rewards generated later are stored in the group's
            // tables, not on this object.
            ChestDBEntity chestBase = new ChestDBEntity()
            {
                PlayerKey = playerKey,
                ArenaLv = arenaLv,
                ChestTypeID = ChestTypeID,
                ActiveStatus = activeStatus,
                SendToClient = sendToClient,
                obtainFromType = obtainFromType
            };

            return chestBase;
        }

        private static void FillCardRarity(ref IntermediateChestDBGroup group)
        {
            group.cardCountOfRarity = GetCardsRarityTable(group.chestInfo);
        }

        /// <summary>
        /// Returns the required count for each of the five rarities, plus a None entry for the
        /// cards left to fill freely up to totalCard.
        /// </summary>
        public static Dictionary<CardRarityType, int> GetCardsRarityTable(ChestInfoExcelEntity chestInfo)
        {
            var cardCountTable = new Dictionary<CardRarityType, int>();
            cardCountTable.Add(CardRarityType.normal, chestInfo.normal_must);
            cardCountTable.Add(CardRarityType.rare, chestInfo.rare_must);
            cardCountTable.Add(CardRarityType.epic, chestInfo.epic_must);
            cardCountTable.Add(CardRarityType.legendary, chestInfo.legendary_must);
            cardCountTable.Add(CardRarityType.character, chestInfo.character_must);

            int mustCountSum = 0;
            foreach (var count in cardCountTable.Values)
            {
                mustCountSum += count;
            }

            // With totalCard 10 and required counts of 3 normal, 2 rare and 1 epic, the sum is 6
            // and None gets 4. If the required counts add up to more than totalCard, None gets 0
            // rather than a negative count.
            int fillCount = Math.Max(0, chestInfo.totalCard - mustCountSum);
            cardCountTable.Add(CardRarityType.None, fillCount);

            return cardCountTable;
        }

        private static void FillCardSlots(ref IntermediateChestDBGroup group)
        {
            group.chestSlotTable = ChestSlotExcelManager.Instance.getChestSlotChance(group.chestBaseData.ChestTypeID);
            group.cardCountOfSlots = PutCardIntoSlot(group.cardCountOfRarity, group.chestSlotTable);
        }

        /// <summary>
        /// Places every counted card into a slot index by weighted draw and returns a map from slot
        /// index to the number of cards in it. Rarity entries with a count of zero or less add
        /// nothing.
        /// </summary>
        public static Dictionary<int, int> PutCardIntoSlot(Dictionary<CardRarityType, int> cardCountWithRarity, SortedDictionary<int, ChestSlotExcelEntity> slotExcelTable)
        {
            var cardCountInSlot = new Dictionary<int, int>();

            foreach (var cardCount in cardCountWithRarity)
            {
                int uncheckedCount = cardCount.Value;
                if (uncheckedCount <= 0)
                {
                    continue;
                }

                SortedDictionary<int, int> chanceOfSlot = new SortedDictionary<int, int>();
                int chanceSum = 0;
                foreach (var singleSlotExcel in slotExcelTable)
                {
                    //! If CardRarityType.None that means no rarity => slot still priority fist
                    if (cardCount.Key == CardRarityType.None || singleSlotExcel.Value.cardRarityType == cardCount.Key)
                    {
                        // Builds a running total of chances over the matching slots, in ascending
                        // slot order. Slots 1 (rare, 30) and 3 (rare, 20) give {1:30, 3:50} for
                        // rare cards. None cards match every slot.
                        chanceSum += singleSlotExcel.Value.chance;
                        chanceOfSlot.Add(singleSlotExcel.Key, chanceSum);
                    }
                }

                for (int i = 0; i < uncheckedCount; i++)
                {
                    // The first slot whose running total is greater than the draw wins. With
                    // {1:30, 3:50}, a draw of 35 is not below 30 but is below 50, so the card
                    // lands in slot 3.
                    int chanceNumber = RandomGenerator.nextInt(0, chanceSum);

                    int slotIndex = -1;
                    foreach (var singleChance in chanceOfSlot)
                    {
                        if (chanceNumber < singleChance.Value)
                        {
                            slotIndex = singleChance.Key;
                            break;
                        }
                    }

                    // Counts from different rarity entries add together: a slot picked twice by
                    // rare cards and once by None cards ends with 3.
                    if (!cardCountInSlot.ContainsKey(slotIndex))
                    {
                        cardCountInSlot.Add(slotIndex, 1);
                    }
                    else
                    {
                        cardCountInSlot[slotIndex]++;
                    }
                }
            }


            return cardCountInSlot;
        }

        private static void DowngradeRarity(ref IntermediateChestDBGroup group)
        {
            group.finalCountOfSlots = MakeDowngradeRarityTable(group.cardCountOfSlots, group.chestSlotTable, group.chestBaseData.ArenaLv);
        }

        /// <summary>
        /// Turns slot counts into a map from final rarity to a map of slot index to count. The
        /// final rarity is the slot's own rarity, moved down to the nearest rarity that has at
        /// least one card unlocked at arenaLv.
        /// </summary>
        public static Dictionary<CardRarityType, Dictionary<int, int>> MakeDowngradeRarityTable(Dictionary<int, int> cardCountOfSlots, SortedDictionary<int, ChestSlotExcelEntity> slotExcelTable, int arenaLv)
        {
            HashSet<CardRarityType> existedCardRarityType = new HashSet<CardRarityType>();
            // A rarity counts as present if any card of that rarity, of any functional type, has a
            // required arena level at or below arenaLv.
            foreach (var singleBaseCardExcel in BaseCardExcelManager.Instance.GetList)
            {
                if (singleBaseCardExcel.requiredArenaLevel <= arenaLv && !existedCardRarityType.Contains(singleBaseCardExcel.rarityType))
                {
                    existedCardRarityType.Add(singleBaseCardExcel.rarityType);
                }
            }

            Dictionary<CardRarityType, CardRarityType> downgradeTable = new Dictionary<CardRarityType, CardRarityType>();
            foreach (var singleRarityType in CARD_RARITY_TYPES)
            {
                CardRarityType from = singleRarityType;
                CardRarityType to = singleRarityType;
                // Follows downgradeRule until it reaches a present rarity. If only normal and rare
                // are unlocked, character goes to legendary, then epic, then rare. Rarities that
                // are already present get no entry.
                while (!existedCardRarityType.Contains(to))
                {
                    to = downgradeRule[to];
                }
                if (from != to)
                {
                    downgradeTable.Add(from, to);
                }
            }

            var downgradeCardInSlotTable = new Dictionary<CardRarityType, Dictionary<int, int>>();
            foreach (var singleCardInSlot in cardCountOfSlots)
            {
                int slotIndex = singleCardInSlot.Key;
                int quantity = singleCardInSlot.Value;

                // The downgrade uses the slot's configured rarity, not the rarity entry that
                // placed the cards. So None fill cards take the rarity of whatever slot they
                // landed in.
                CardRarityType rarityType = slotExcelTable[slotIndex].cardRarityType;
                CardRarityType finalRarityType = rarityType;
                if (downgradeTable.ContainsKey(rarityType))
                {
                    finalRarityType = downgradeTable[rarityType];
                }

                if (!downgradeCardInSlotTable.ContainsKey(finalRarityType))
                {
                    downgradeCardInSlotTable.Add(finalRarityType, new Dictionary<int, int>());
                }
                // Each slot index occurs once in cardCountOfSlots, so it ends up under exactly one
                // final rarity. This lets GenerateIntermediateRewards add slot keys without them
                // clashing.
                downgradeCardInSlotTable[finalRarityType][slotIndex] = quantity;
            }

            return downgradeCardInSlotTable;
        }

        private static void DetermineCardId(ref IntermediateChestDBGroup group)
        {
            var cardPieceChanceComputeObject = ComputeCardChanceTable(group.playerData, group.chestBaseData.ArenaLv);
            group.intermediateRewardTable = GenerateIntermediateRewards(group, cardPieceChanceComputeObject);
        }

        /// <summary>
        /// Holds, for each rarity, a list of (weight, card) pairs. Cards are drawn from the list by
        /// weight and removed once drawn.
        /// </summary>
        public class CardPieceChanceCompute
        {
            public Dictionary<CardRarityType, List<DorvimexTuple<double, BaseCardExcelEntity>>> chanceTable;
            /// <summary>
            /// The values here are only ever set to 0 in this code. GetNextCard uses the table only
            /// to check whether the rarity is present.
            /// </summary>
            public Dictionary<CardRarityType, int> indexTable;

            public CardPieceChanceCompute()
            {
                chanceTable = new Dictionary<CardRarityType, List<DorvimexTuple<double, BaseCardExcelEntity>>>();
                indexTable = new Dictionary<CardRarityType, int>();
            }

            public void AddData(double chance, BaseCardExcelEntity excel)
            {
                if (!chanceTable.ContainsKey(excel.rarityType))
                {
                    chanceTable.Add(excel.rarityType, new List<DorvimexTuple<double, BaseCardExcelEntity>>());
                }
                if (!indexTable.ContainsKey(excel.rarityType))
                {
                    indexTable.Add(excel.rarityType, 0);
                }
                chanceTable[excel.rarityType].Add(new DorvimexTuple<double, BaseCardExcelEntity>(chance, excel));
            }

            public void sortAllChanceTable()
            {
                foreach (var singleTable in chanceTable)
                {
                    // Sorts each rarity's list by descending weight.
                    singleTable.Value.Sort((a, b) => { return -a.item1.CompareTo(b.item1); });
                }
            }

            /// <summary>
            /// Draws one card of the given rarity with probability proportional to its weight and
            /// removes it from the pool. It returns null when no card of that rarity was ever
            /// added.
            /// </summary>
            public BaseCardExcelEntity GetNextCard(CardRarityType rarityType)
            {

                BaseCardExcelEntity card = null;
                if (!indexTable.ContainsKey(rarityType) || !chanceTable.ContainsKey(rarityType))
                {
                    return null;
                }

                double sum = 0;
                double cut = 0;

                for (int i = 0; i < chanceTable[rarityType].Count; i++)
                {
                    sum += chanceTable[rarityType][i].item1;
                }

                // With weights 0.1, 0.02 and 0.08, the sum is 0.2. A cutOff of 0.11 passes the
                // first entry (running total 0.1) and stops at the second (running total 0.12), so
                // the second card is chosen.
                double cutOff = RandomGenerator.nextDouble(0, sum);

                for (int i = 0; i < chanceTable[rarityType].Count; i++)
                {
                    cut += chanceTable[rarityType][i].item1;
                    if (cut >= cutOff)
                    {
                        card = chanceTable[rarityType][i].item2;
                        // Removing the drawn card means later draws of the same rarity for this
                        // chest return other cards, until the list runs out.
                        chanceTable[rarityType].RemoveAt(i);
                        break;
                    }
                }


                // Covers the case where no running total reached cutOff. The last entry is taken
                // and removed instead.
                if (card == null)
                {
                    card = chanceTable[rarityType].Last().item2;
                    chanceTable[rarityType].Remove(chanceTable[rarityType].Last());
                }

                return card;
            }
        }
        /// <summary>
        /// Builds the draw pool from every card of the Normal functional type that is unlocked at
        /// arenaLv. Each card's weight is the inverse of the player's clamped accumulated piece
        /// count for it.
        /// </summary>
        public static CardPieceChanceCompute ComputeCardChanceTable(PlayerData playerData, int arenaLv)
        {
            CardPieceChanceCompute cardPieceChanceComute = new CardPieceChanceCompute();
            foreach (var singleBaseCardExcel in BaseCardExcelManager.Instance.GetList)
            {
                if (singleBaseCardExcel.functionalType != ECardFunctionalType.Normal || singleBaseCardExcel.requiredArenaLevel > arenaLv)
                {
                    continue;
                }
                int cardPieceAccumulated = playerData.GetAccumulatedCardPiece(singleBaseCardExcel.id);

                cardPieceAccumulated = MathExtension.MiddleOfThree(cardPieceAccumulated, MIN_CARD_PIECE_AVOID_ZERO_DEVIDE, MAX_CARD_PIECE_AVOID_ZERO_DEVIDE);

                // The weight falls as the number of pieces grows. For example, 5 pieces are raised
                // to 10 and give 0.1, 50 pieces give 0.02, and 1000 pieces are cut to 200 and give
                // 0.005.
                double cardChance = 1.0 / cardPieceAccumulated;

                cardPieceChanceComute.AddData(cardChance, singleBaseCardExcel);
            }

            return cardPieceChanceComute;
        }

        private static Dictionary<int, SingleIntermediateReward> GenerateIntermediateRewards(IntermediateChestDBGroup group, CardPieceChanceCompute compute)
        {
            Dictionary<int, SingleIntermediateReward> intermediateRewardTable = new Dictionary<int, SingleIntermediateReward>();
            //step 1: generate money
            int luckyMoneyAdd = RandomGenerator.nextInt(group.chestInfo.minGold, group.chestInfo.maxGold + 1);
            SingleIntermediateReward singleReward = new SingleIntermediateReward()
            {
                rewardType = IntermediateRewardType.money,
                quantity = luckyMoneyAdd
            };

            intermediateRewardTable.Add(-1, singleReward);

            //step 2: generate diamond 
            int luckyDiamond = RandomGenerator.nextInt(0, 100);
            if (group.chestInfo.diamondChance > luckyDiamond)
            {
                int diamondAdd = RandomGenerator.nextInt(group.chestInfo.minDiamond, group.chestInfo.maxDiamond + 1);
                if (diamondAdd > 0)
                {
                    singleReward = new SingleIntermediateReward()
                    {
                        rewardType = IntermediateRewardType.diamond,
                        quantity = diamondAdd
                    };

                    // Diamonds use key -2.
                    intermediateRewardTable.Add(-2, singleReward);
                }
            }

            //Step 3: generate card into table, right now, key is just slotIndex as number : 1,2,3,4 
            foreach (var singleCardRarityType in group.finalCountOfSlots.Keys)
            {
                foreach (var singleSlotCount in group.finalCountOfSlots[singleCardRarityType])
                {
                    int slotIndex = singleSlotCount.Key;
                    int quantity = singleSlotCount.Value;

                    // More than one selectable card makes the slot selectable. Otherwise a
                    // totalChangeTime above 1 makes it changeable, and anything else makes it a
                    // specific card.
                    IntermediateRewardType rewardType = IntermediateRewardType.specificCard;
                    if (group.chestInfo.numberOfSelectableCard > 1)
                    {
                        rewardType = IntermediateRewardType.selectableCard;
                    }
                    else if (group.chestInfo.totalChangeTime > 1)
                    {
                        rewardType = IntermediateRewardType.changeableCard;
                    }

                    // A null result means the pool has no cards of this rarity, and the slot is
                    // then left out of the rewards.
                    BaseCardExcelEntity cardExcel = compute.GetNextCard(singleCardRarityType);
                    if (cardExcel == null)
                    {
                        continue;
                    }

                    singleReward = new SingleIntermediateReward()
                    {
                        rewardType = rewardType,
                        param1 = cardExcel.id,
                        quantity = quantity,
                        additionalCardId = new List<int>()
                    };

                    // Draws numberOfSelectableCard - 1 extra cards of the same rarity; a value of
                    // 3 gives two extras. Fewer are added if the pool returns null, and none are
                    // drawn when numberOfSelectableCard is 1 or less.
                    for (int i = 1; i < group.chestInfo.numberOfSelectableCard; i++)
                    {
                        BaseCardExcelEntity additionalCardExcel = compute.GetNextCard(singleCardRarityType);
                        if (additionalCardExcel != null)
                        {
                            singleReward.additionalCardId.Add(additionalCardExcel.id);
                        }
                    }

                    intermediateRewardTable.Add(slotIndex, singleReward);
                }
            }

            foreach (var pair in intermediateRewardTable)
            {
                if (pair.Value.rewardType == IntermediateRewardType.changeableCard)
                {
                    pair.Value.rewardType = IntermediateRewardType.specificCard;
                }
                else if (pair.Value.rewardType == IntermediateRewardType.specificCard)
                {
                    pair.Value.rewardType = IntermediateRewardType.specificCard;
                }
            }

            return intermediateRewardTable;
        }

        /// <summary>
        /// Converts each intermediate reward into a ChestRewardDBEntity stored under the same key
        /// (-1 for gold, -2 for diamonds, or the slot index). Card rewards also get a list of
        /// candidate card rows under that key.
        /// </summary>
        private static void GenerateDBData(ref IntermediateChestDBGroup group)
        {
            group.chestRewardDBTable = new Dictionary<int, ChestRewardDBEntity>();
            group.selectableCardTable = new Dictionary<int, List<ChestSelectableRewardDBEntity>>();
            group.changeableCardTable = new Dictionary<int, List<ChestChangableRewardDBEntity>>();
            int indexInChest = 0;

            foreach (var singleResult in group.intermediateRewardTable)
            {
                // IndexInChest counts up from 0 in the order this loop visits the intermediate
                // table. Gold and diamond rows keep only their type and quantity, without param1.
                ChestRewardDBEntity rewardDBEntity = new ChestRewardDBEntity()
                {
                    IndexInChest = indexInChest++,
                    TypeOfReward = singleResult.Value.rewardType,
                    NumberOfData = singleResult.Value.quantity
                };

                group.chestRewardDBTable.Add(singleResult.Key, rewardDBEntity);

                // Specific and selectable cards both get a list that starts with the drawn card in
                // param1. A specific card's list holds only that one card.
                if (rewardDBEntity.TypeOfReward == IntermediateRewardType.specificCard || rewardDBEntity.TypeOfReward == IntermediateRewardType.selectableCard)
                {
                    group.selectableCardTable.Add(singleResult.Key, new List<ChestSelectableRewardDBEntity>());
                    group.selectableCardTable[singleResult.Key].Add(new ChestSelectableRewardDBEntity()
                    {
                        CardID = singleResult.Value.param1
                    });

                    DorvimexLogger.Log(singleResult.Key + "//" + singleResult.Value.param1 + " => " + group.selectableCardTable.Count);
                }
                // Selectable rewards append their extra drawn ids after param1 in the same list.
                if (rewardDBEntity.TypeOfReward == IntermediateRewardType.selectableCard)
                {
                    foreach (var singleSelectableCard in singleResult.Value.additionalCardId)
                    {
                        group.selectableCardTable[singleResult.Key].Add(new ChestSelectableRewardDBEntity()
                        {
                            CardID = singleSelectableCard
                        });
                    }
                }
                else if (rewardDBEntity.TypeOfReward == IntermediateRewardType.changeableCard)
                {
                    // A changeable reward gets its own list, with param1 first and then any
                    // additional ids.
                    group.changeableCardTable.Add(singleResult.Key, new List<ChestChangableRewardDBEntity>());
                    group.changeableCardTable[singleResult.Key].Add(new ChestChangableRewardDBEntity()
                    {
                        CardID = singleResult.Value.param1
                    });

                    foreach (var singleChangeableCard in singleResult.Value.additionalCardId)
                    {
                        group.changeableCardTable[singleResult.Key].Add(new ChestChangableRewardDBEntity()
                        {
                            CardID = singleChangeableCard
                        });
                    }
                }
            }
        }
    }
}
