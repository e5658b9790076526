/*
 * Carries one player's battle setup — account, mana, ELO, deck, card levels and AI flags —
 * serialized with protobuf-net tags. It turns that raw data into battle card objects lazily, on
 * the first read of each property. characterCard and activeSkillCardWithClass are built together
 * from the deck's character card id and the level table. deckWithCardClass is built from the
 * deck's card list, and playerCardsData from the level table. The static helpers build test, demo
 * and AI players by filling the deck and level table directly.
 */
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;
using Dorvimex.Game.Utilities;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Core.Libraries;

namespace FenleLin
{
    /// <summary>
    /// Pairs a player's battle info with its AI data; GetAIPlayerInfo returns this.
    /// </summary>
    public class BattlePlayerInfoAndAI
    {
        public BattlePlayerInfo battlePlayerInfo;
        public AIPlayerData aIPlayerData;
    }

    [ProtoContract()]
    // 包含玩家卡組
    public class BattlePlayerInfo
    {
        /// <summary>
        /// The ProtoMember numbers are wire tags; renumbering one stops previously serialized data
        /// from mapping onto the field.
        /// </summary>
        [ProtoMember(10)]
        public string playerAccountId = "defaultAccount";
        [ProtoMember(20)]
        public string playerAccountName = "defaultAccount";
        [ProtoMember(40)]
        public int startingMana = 0;
        [ProtoMember(45)]
        public int gainingManaPerTurn = 0;
        /// <summary>
        /// Backing field for playerDeck; ParseCharacterCard_FromDataToBattle reads it directly.
        /// </summary>
        private Dorvimex.Game.EntityData.DeckDBEntity mPlayerDeck;
        [ProtoMember(50)]
        public Dorvimex.Game.EntityData.DeckDBEntity playerDeck
        {
            get
            {
                return mPlayerDeck;
            }
            set
            {
                // Only the deck-list cache is reset here; a character card, active skill or
                // card-data dictionary already built stays cached.
                mPlayerDeck = value;
                //需要更改log卡牌需要重新parse
                mDeckWithCardClass = null;
            }
        }
        [ProtoMember(60)]
        public int elo = 0;
        [ProtoMember(63)]
        public int afterELO = -1;
        [ProtoMember(66)]
        public int highestELO = 0;
        /// <summary>
        /// Maps card id to card level. A character card missing from it is parsed at level 1.
        /// </summary>
        [ProtoMember(70)]
        public Dictionary<int, int> playerCardsLevelTable = new Dictionary<int, int>();//card id,card level
        [ProtoMember(80)]
        public int belongRace;

        [ProtoMember(90)]
        public int playerAccountLevel = 1;

        [ProtoMember(100)]
        private int m_maxLife;

        [ProtoMember(110)]
        public bool isAI = false;

        [ProtoMember(130)]
        public ConnectAIType connectAIType;

        /// <summary>
        /// 對特定AI要加在這裏，例如王子說話。
        /// </summary>
        [ProtoMember(120)]
        public string AIBehaviorID = string.Empty;

        private CharacterCard mCharacterCard;
        private CharacterActiveSkillCardBase mActiveSkillCardWithClass;
        private List<AbstractRichCardBase> mDeckWithCardClass;
        private Dictionary<int, CardDBEntity> mPlayerCardsData;

        /// <summary>
        /// Any positive value overrides the life taken from the character card.
        /// </summary>
        public int forceMaxLife = -1;
        public int maxLife
        {
            get
            {
                // With forceMaxLife at 0 or -1, the value comes from the character card's level
                // life, truncated to int; this read triggers character parsing if it has not run
                // yet.
                if (forceMaxLife > 0) return forceMaxLife;
                return (int)characterCard.charCardLevel.Life;
            }
            private set
            {
                m_maxLife = value;
            }
        }

        public float getAttackRatio
        {
            get
            {
                // Adds the character level bonus to the account level bonus; both are looked up
                // again on every read.
                return characterCard.charCardLevel.AttackIncRatio + playerLevelExcel.AttackIncRatio;
            }
        }

        public PlayerLevelUpExcelEntity playerLevelExcel
        {
            get
            {
                // Not cached: each read queries the level table for the current
                // playerAccountLevel.
                return PlayerLevelUpExcelManager.Instance.GetDataByID(playerAccountLevel);
            }
        }

        /// <summary>
        /// 角色卡
        /// </summary>
        public CharacterCard characterCard
        {
            get
            {
                // If parsing fails because the excel row is missing, mCharacterCard stays null, so
                // every later read retries the parse and returns null again.
                if (mCharacterCard == null)
                {
                    ParseCharacterCard_FromDataToBattle();
                }
                return mCharacterCard;
            }
        }

        /// <summary>
        /// 角色技能
        /// </summary>
        public CharacterActiveSkillCardBase activeSkillCardWithClass
        {
            get
            {
                // If the character parsed but its skill did not, each read reparses the character
                // card as well, which also clears the deck cache.
                if (mActiveSkillCardWithClass == null)
                {
                    ParseCharacterCard_FromDataToBattle();
                }
                return mActiveSkillCardWithClass;
            }
        }

        /// <summary>
        /// 角色卡組具體類別
        /// </summary>
        public List<AbstractRichCardBase> deckWithCardClass
        {
            get
            {
                // Rebuilt after playerDeck is assigned or after a character parse clears the
                // cache.
                if (mDeckWithCardClass == null)
                {
                    ParseCards_FromDataToBattle();
                }
                return mDeckWithCardClass;
            }
        }
        /// <summary>
        /// 角色卡組資料
        /// </summary>
        public Dictionary<int, CardDBEntity> playerCardsData
        {
            get
            {
                // GetAIPlayerInfo assigns the backing field directly, so AI players skip this
                // parse.
                if (mPlayerCardsData == null)
                {
                    ParseCardLevels_FromDataToBattle();
                }
                return mPlayerCardsData;
            }
        }

        /// <summary>
        /// 初始化(不包括PlayerState)
        /// </summary>
        public void init() { }

        /// <summary>
        /// 把data轉換為可用的，data是由proto file生成
        /// </summary>
        private void ParseCards_FromDataToBattle()
        {
            // Cards lacking excel data or a known class are logged and skipped, so this list can
            // be shorter than the deck.
            mDeckWithCardClass = new List<AbstractRichCardBase>();
            List<DeckCardDBEntity> ttDeckData = playerDeck.GetCardsList();
            foreach (DeckCardDBEntity cd in ttDeckData)
            {
                if (cd.excelData != null)
                {
                    AbstractRichCardBase ttCard = CardDataParser.Instance.GetCardClassByName(cd.excelData.cardFunctionID);
                    if (ttCard != null)
                    {
                        ttCard.cardBaseExcel = cd.excelData;
                        mDeckWithCardClass.Add(ttCard);
                    }
                    else
                    {
                        DorvimexLogger.LogError("Cannot find Card ID " + cd.CardId + "/" + cd.excelData.cardFunctionID);
                    }
                }
                else
                {
                    DorvimexLogger.LogError("Cannot find Card Excel " + cd.CardId);
                }
            }
        }

        private void ParseCharacterCard_FromDataToBattle()
        {
            // Clearing the deck cache here makes deckWithCardClass rebuild on its next read. A
            // null playerDeck throws on the following line.
            mDeckWithCardClass = null;

            int charCardID = mPlayerDeck.CharacterCardId;
            var charCardEntity = BaseCardExcelManager.Instance.GetDataByID(charCardID);
            if (charCardEntity == null)
            {
                DorvimexLogger.LogError("ERROR: cannot find excel id=" + charCardID);
                return;
            }
            // Falls back to level 1 when the level table has no entry for the character card.
            int cardLevel = 1;
            if (playerCardsLevelTable.ContainsKey(charCardID))
            {
                cardLevel = playerCardsLevelTable[charCardID];
            }
            mCharacterCard = new CharacterCard(charCardID, cardLevel);
            mCharacterCard.cardBaseExcel = charCardEntity;
            if (mCharacterCard != null)
            {
                // Any exception during the skill lookup — a null skill row, or a class that is not
                // an active skill card — is logged here, and the skill field is left as it was
                // while the character card stays set.
                try
                {
                    int activeSkillId = mCharacterCard.charCardLevel.ActiveSkillID;
                    var skillCardEntity = BaseCardExcelManager.Instance.GetDataByID(activeSkillId);
                    var skillLevelEntity = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(activeSkillId, mCharacterCard.charCardLevel.cardLevel);
                    // An explicit cast, so a class of the wrong type throws InvalidCastException,
                    // which the catch below handles.
                    mActiveSkillCardWithClass = (CharacterActiveSkillCardBase)CardDataParser.Instance.GetCardClassByName(skillCardEntity.cardFunctionID);
                    if (mActiveSkillCardWithClass != null)
                    {
                        mActiveSkillCardWithClass.cardBaseExcel = skillCardEntity;
                        mActiveSkillCardWithClass.cardLevelExcel = skillLevelEntity;
                    }
                    else
                    {
                        DorvimexLogger.LogError("ERROR: cannot parse ActiveSkillCard " + mCharacterCard.charCardLevel.ActiveSkillID);
                    }
                }
                catch (Exception)
                {
                    DorvimexLogger.LogError("ERROR: cannot parse charCard " + charCardID);
                }
            }
        }

        private void ParseCardLevels_FromDataToBattle()
        {
            // Keys come from a dictionary, so the Add calls below cannot collide.
            mPlayerCardsData = new Dictionary<int, CardDBEntity>();
            foreach (KeyValuePair<int, int> kv in playerCardsLevelTable)
            {
                CardDBEntity cdb = new CardDBEntity()
                {
                    CardID = kv.Key,
                    CardLevel = kv.Value
                };
                mPlayerCardsData.Add(kv.Key, cdb);
            }
        }

        #region -------假數據---------
        public static BattlePlayerInfo GetFakeData(int characterCardId)
        {
            // The maxLife assigned here reaches only m_maxLife through the private setter; the
            // maxLife getter returns forceMaxLife or the character card's life instead.
            BattlePlayerInfo playerdata = new BattlePlayerInfo()
            {
                playerAccountId = "defaultAccount",
                startingMana = GameDefinitions.Instance.BATTLE_STARTING_MANA,
                gainingManaPerTurn = GameDefinitions.Instance.BATTLE_GAIN_MANA_AT_TURN_START,
                //假數據
                maxLife = GameDefinitions.Instance.BATTLE_STARTING_LIFE
            };
            playerdata.GenerateFakeCardsData(characterCardId);
            return playerdata;
        }

        /// <summary>
        /// Fills a deck from a fixed id list, keyed by position, then gives every base card its
        /// rarity's standard level. The level table is not cleared first, so a second call on the
        /// same instance throws ArgumentException on duplicate ids.
        /// </summary>
        public void GenerateFakeCardsData(int characterCardId)
        {
            // Going through the setter clears the cached deck list.
            playerDeck = (new DeckDBEntity()
            {
                CharacterCardId = characterCardId,
            });
            playerDeck.CardsInDeck = new Dictionary<int, DeckCardDBEntity>();
            int[] tDefaultCardsArray = {
               29,30,31,32,
               1,2,
                3,
               6, //6始終是測試卡
             };
            for (int i = 0; i < tDefaultCardsArray.Length; i++)
            {
                DeckCardDBEntity dd = new DeckCardDBEntity()
                {
                    index = i,
                    CardId = tDefaultCardsArray[i % tDefaultCardsArray.Length]
                };
                playerDeck.CardsInDeck.Add(i, dd);
            }
            foreach (var excel in BaseCardExcelManager.Instance.GetList)
            {
                var tRarity = CardRarityExcelManager.Instance.GetDataByRarity(excel.rarityType);
                // Cards whose rarity has no row get no entry, so they parse at level 1 if used as
                // a character.
                if (tRarity == null) continue;
                CardDBEntity dd = new CardDBEntity()
                {
                    CardID = excel.id,
                    CardLevel = tRarity.standardLevel
                };
                playerCardsLevelTable.Add(excel.id, dd.CardLevel);
            }
        }

        public static BattlePlayerInfo GetFakeData_Demo(int characterCardId)
        {
            BattlePlayerInfo playerdata = new BattlePlayerInfo()
            {
                playerAccountId = "defaultAccount",
                startingMana = GameDefinitions.Instance.BATTLE_STARTING_MANA,
                gainingManaPerTurn = GameDefinitions.Instance.BATTLE_GAIN_MANA_AT_TURN_START,
                //假數據
                maxLife = GameDefinitions.Instance.BATTLE_STARTING_LIFE
            };
            playerdata.GenerateFakeCardsData_Demo(characterCardId);
            return playerdata;
        }

        /// <summary>
        /// Demo variant: the deck holds a single card id 0, and every base card is level 1 with no
        /// rarity filter. Like the non-demo version, it fails on a second call because of duplicate
        /// keys.
        /// </summary>
        public void GenerateFakeCardsData_Demo(int characterCardId)
        {
            playerDeck = (new DeckDBEntity()
            {
                CharacterCardId = characterCardId,
            });
            playerDeck.CardsInDeck = new Dictionary<int, DeckCardDBEntity>();
            int[] tDefaultCardsArray = {
               0,
             };
            for (int i = 0; i < tDefaultCardsArray.Length; i++)
            {
                DeckCardDBEntity dd = new DeckCardDBEntity()
                {
                    index = i,
                    CardId = tDefaultCardsArray[i % tDefaultCardsArray.Length]
                };
                playerDeck.CardsInDeck.Add(i, dd);
            }
            foreach (var excel in BaseCardExcelManager.Instance.GetList)
            {
                CardDBEntity dd = new CardDBEntity()
                {
                    CardID = excel.id,
                    CardLevel = 1
                };
                playerCardsLevelTable.Add(excel.id, dd.CardLevel);
            }
        }

        /// <summary>
        /// Builds an AI player whose deck and owned cards come from AIPlayerDataPlusDeck. The level
        /// table is rebuilt from those owned cards so that both views agree.
        /// </summary>
        public static BattlePlayerInfoAndAI GetAIPlayerInfo(string personalityKey, bool ignoreExcelLv = false)
        {
            BattlePlayerInfoAndAI infoAI = new BattlePlayerInfoAndAI();
            BattlePlayerInfo player = new BattlePlayerInfo()
            {
                playerAccountId = "AI",
                startingMana = GameDefinitions.Instance.BATTLE_STARTING_MANA,
                gainingManaPerTurn = GameDefinitions.Instance.BATTLE_GAIN_MANA_AT_TURN_START,
            };
            AIPlayerDataPlusDeck aiPlayerDataPlusDeck = new AIPlayerDataPlusDeck(personalityKey, ignoreExcelLv, true);
            player.playerDeck = aiPlayerDataPlusDeck.deck;
            // Setting the backing field directly means playerCardsData returns this set rather
            // than parsing the level table.
            player.mPlayerCardsData = aiPlayerDataPlusDeck.playerOwnCard;
            player.playerCardsLevelTable = new Dictionary<int, int>();
            foreach (KeyValuePair<int, CardDBEntity> kv in player.mPlayerCardsData)
            {
                player.playerCardsLevelTable.Add(kv.Key, kv.Value.CardLevel);
            }
            infoAI.battlePlayerInfo = player;
            infoAI.aIPlayerData = aiPlayerDataPlusDeck.aiData;
            return infoAI;
        }

        /// <summary>
        /// Rewrites the existing deck in place and resets levels to each rarity's standard. Because
        /// the playerDeck setter is bypassed, a deckWithCardClass list that was already read is not
        /// rebuilt. It requires a deck whose CardsInDeck is non-null.
        /// </summary>
        public void SetFakeDeckData(List<int> cardsIndex)
        {
            playerDeck.CardsInDeck.Clear();
            for (int i = 0; i < cardsIndex.Count; i++)
            {
                DeckCardDBEntity dd = new DeckCardDBEntity()
                {
                    index = i,
                    CardId = cardsIndex[i % cardsIndex.Count]
                };
                playerDeck.CardsInDeck.Add(i, dd);
            }
            // Clearing first lets the Adds below succeed even after an earlier fill.
            playerCardsLevelTable.Clear();
            foreach (var excel in BaseCardExcelManager.Instance.GetList)
            {
                var tRarity = CardRarityExcelManager.Instance.GetDataByRarity(excel.rarityType);
                if (tRarity == null) continue;
                CardDBEntity dd = new CardDBEntity()
                {
                    CardID = excel.id,
                    CardLevel = tRarity.standardLevel
                };
                playerCardsLevelTable.Add(excel.id, dd.CardLevel);
            }
        }
        #endregion

    }
}
