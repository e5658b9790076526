using Dorvimex.Game.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ProtoBuf;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;
using Random = UnityEngine.Random;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace FenleLin
{
    [ProtoContract]
    public class AIPlayerData
    {
        [ProtoMember(10)]
        public Dictionary<int, float> newThreshHoldForCard;

        [ProtoMember(20)]
        public int AggresiveRatio = 1;
        [ProtoMember(30)]
        public int DefensiveRatio = 1;
        [ProtoMember(40)]
        public List<List<int>> AllCombinations;

        [ProtoMember(50)]
        public Dictionary<int, float> slotWeightForCardFromSlot;

        [ProtoMember(60)]
        public float LevelOneWonderPoint;

        [ProtoMember(70)]
        public EWonderType preferWonder;

        [ProtoMember(80)]
        public EAIUsingCardType aiUsingCardType;

        [ProtoMember(90)]
        public int manaPreservedPerTurn;//控制均有多少

        public AIPlayerData()
        {
            newThreshHoldForCard = new Dictionary<int, float>();
            AllCombinations = new List<List<int>>();
            slotWeightForCardFromSlot = new Dictionary<int, float>();
            LevelOneWonderPoint = 200;
        }


        public void GenerateSlotWeightData(Dictionary<string, AI_SlotWeightExcelEntity> slotWeightData)
        {
            if (slotWeightData == null)
                return;

            Assembly assembly = Assembly.GetAssembly(typeof(MapSlotEffectBase));

            Type[] AllTypes = assembly.GetTypes();

            foreach (var item in slotWeightData)
            {
                var itemType = AllTypes.Where(t => t.Name == item.Key).FirstOrDefault();

                // Continue to next item if unknown name
                if (itemType == default(Type))
                    continue;

                if (typeof(MapSlotEffect_GainCardBase).IsAssignableFrom(itemType))
                {
                    var temp = (MapSlotEffect_GainCardBase)Activator.CreateInstance(itemType);
                    slotWeightForCardFromSlot.Add(temp.gainCardId, item.Value.slotWeight);
                }
                else if (typeof(MapSlotEffect_Wonder).IsAssignableFrom(itemType))
                {
                    LevelOneWonderPoint *= item.Value.slotWeight;
                }
            }
        }

        public void GenerateThesholdData(AI_PersonalityExcelEntity person, List<AI_UsingDeckExcelEntity> aiDeck)
        {
            preferWonder = person.PreferWonderType;

            if (aiDeck == null)
            {
                return;
            }

            for (int i = 0; i < aiDeck.Count; i++)
            {
                AI_UsingDeckExcelEntity deckInfo = aiDeck[i];

                //过滤掉主角的卡片数据，活得没法活了。。。。
                if (deckInfo.CardOrder < 0)
                {
                    int ExelLv = CardLevelExcelManager.Instance.GetDataBy_CardID_WithLeastLevel(deckInfo.CardID).cardLevel;
                    int playerLv = person.CharCardLv - 1+ExelLv;

                    CharCardLevelExcelEntity charExcel = CharCardLevelExcelManager.Instance.GetDataByIdLevel(deckInfo.CardID, playerLv);

                    int activeSkillId = charExcel.ActiveSkillID;
                    //注意这个ID是技能ID;
                    newThreshHoldForCard.Add(activeSkillId, deckInfo.Threshold);
                }
                else
                {

                    newThreshHoldForCard[deckInfo.CardID] = deckInfo.Threshold;
                }
            }
        }

        public void GenerateCombo(List<AI_ComboListExcelEntity> comboList)
        {
            if (comboList == null)
            {
                return;
            }

            for (int i = 0; i < comboList.Count; i++)
            {
                List<int> cardIDList = new List<int>();

                AI_ComboListExcelEntity comboEntity = comboList[i];

                var splitIds = comboEntity.Combo.Split('-');

                for (int j = 0; j < splitIds.Length; j++)
                {
                    int id = int.Parse(splitIds[j]);
                    cardIDList.Add(id);
                }

                AllCombinations.Add(cardIDList);
            }
        }

    }

    [ProtoContract]
    public class AIPlayerDataPlusDeck
    {
        [ProtoMember(10)]
        public AIPlayerData aiData;
        [ProtoMember(20)]
        public DeckDBEntity deck;
        [ProtoMember(30)]
        public Dictionary<int, CardDBEntity> playerOwnCard;

        public AIPlayerDataPlusDeck(string personalityKey, bool ignoreExcelLv, bool shouldShuffle)
        {
            AI_PersonalityExcelEntity aIData = AI_PersonalityExcelManager.Instance.GetDataByID(personalityKey);
            List<AI_UsingDeckExcelEntity> aiDeck = AI_UsingDeckExcelManager.Instance.GetDeckData(aIData.usingDeckID);
            List<AI_ComboListExcelEntity> comboList = AI_ComboListExcelManager.Instance.GetCombokData(aIData.usingDeckID);
            Dictionary<string, AI_SlotWeightExcelEntity> slotWeightData = AI_SlotWeightExcelManager.Instance.GetDataBy_WeightID(aIData.slotWeightID);

            Dictionary<int, DeckCardDBEntity> deckDatas = new Dictionary<int, DeckCardDBEntity>();
            playerOwnCard = new Dictionary<int, CardDBEntity>();
            int characterCardID = 1011;
            for (int i = 0; i < aiDeck.Count; i++)
            {
                AI_UsingDeckExcelEntity deckInfo = aiDeck[i];

                //第一步： 封装deck 数据

                DeckCardDBEntity deckCard = new DeckCardDBEntity() { index = deckInfo.CardOrder, CardId = deckInfo.CardID};

                //过滤掉主角的卡片数据，活得没法活了。。。。
                if (deckInfo.CardOrder < 0)
                {
                    characterCardID = deckInfo.CardID;
                }
                else 
                {
                    deckDatas.Add(deckInfo.CardOrder, deckCard);
                }

                //第二步 构建 ownedCard的等级， ownedcard需要出现 deck类上 所以需求排除放入（如果他天生无法排除的话
                //找到这张卡在当时设定的稀有度
                CardRarityType cardRare = BaseCardExcelManager.Instance.GetDataByID(deckInfo.CardID).rarityType;
                //根据布局定的稀有度读取数值
                int defaultLv = 0;
                switch (cardRare)
                {
                    case CardRarityType.normal:
                        defaultLv = aIData.NormalCardLv;
                        break;
                    case CardRarityType.rare:
                        defaultLv = aIData.RareCardLv;
                        break;
                    case CardRarityType.epic:
                        defaultLv = aIData.EpicCardLv;
                        break;
                    case CardRarityType.legendary:
                        defaultLv = aIData.LegendCardLv;
                        break;
                    case CardRarityType.character:
                        defaultLv = aIData.CharCardLv;
                        break;
                    default:
                        break;
                }


                //获取表格数值
                int ExelLv = CardLevelExcelManager.Instance.GetDataBy_CardID_WithLeastLevel(deckInfo.CardID).cardLevel;
                int targetLv = defaultLv - 1+ExelLv;

                //如果忽略表格等级 那么就是对应稀有度的标准等级
                if (ignoreExcelLv)
                {
                    targetLv = CardRarityExcelManager.Instance.GetDataByRarity(deckCard.excelData.rarityType).standardLevel;
                }

                //构建数据
                CardDBEntity card = new CardDBEntity() { CardID = deckInfo.CardID, CardLevel = targetLv };

                if (!playerOwnCard.ContainsKey(deckInfo.CardID))
                {
                    playerOwnCard.Add(deckInfo.CardID, card);
                }
                else
                {
                    playerOwnCard[deckInfo.CardID] = card;
                }


            }


            //if should shuffle
            if (shouldShuffle)
            {
                List<DeckCardDBEntity> linstForShuffle = deckDatas.Values.ToList();
                RandomGenerator.GetRandomSortList(linstForShuffle);
                deckDatas = new Dictionary<int, DeckCardDBEntity>();
                for (int i = 0; i < linstForShuffle.Count; i++)
                {
                    linstForShuffle[i].index = i;
                    deckDatas.Add(i, linstForShuffle[i]);
                }
            }

            deck = new DeckDBEntity() { Key = -100, CharacterCardId = characterCardID, CardsInDeck = deckDatas };

            aiData = new AIPlayerData();


            //总和是一百
            aiData.AggresiveRatio = aIData.AggresiveRatio;
            aiData.DefensiveRatio = aIData.DefensiveRatio;
            aiData.aiUsingCardType = aIData.AIUsingCardType;
            aiData.manaPreservedPerTurn = aIData.manaPreservedPerTurn;

            aiData.GenerateSlotWeightData(slotWeightData);
            aiData.GenerateThesholdData(aIData, aiDeck);
            aiData.GenerateCombo(comboList);
        }
    }


}
