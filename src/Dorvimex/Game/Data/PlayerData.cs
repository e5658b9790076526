/*
 * Gathers one player's login, profile, cards, chests, decks, friends, mail, union, flags, missions
 * and emoji into a single protobuf message, and the constructor creates every collection empty.
 * The two SoftClear methods null out parts of it. After that, the methods and property here that
 * read those fields throw NullReferenceException until the fields are set again. Deck checks, card
 * piece totals and the tutorial-mode flag are computed from the stored collections and the card
 * level-up tables.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Utilities;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.GameOP;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.EntityData;

namespace Dorvimex.Game.Data
{
    /// <summary>
    /// Online state for one friend id, used as the value type of PlayerData.friendStatus.
    /// </summary>
    [ProtoContract]
    public class FriendStatus
    {
        [ProtoMember(10)]
        public string friendID;
        [ProtoMember(20)]
        public bool isOnline;

        private FriendStatus()
        {

        }

        public FriendStatus(string friendID, bool isOnline)
        {
            this.friendID = friendID;
            this.isOnline = isOnline;
        }
    }


    [ProtoContract]
    public class PlayerData
    {
        // Note: Property id 1~9 and 50~69 is reserve for serializer usage

        [ProtoMember(10)]
        public LoginData loginData;
        [ProtoMember(20)]
        public PlayerDBEntity playerDBEntity;
        [ProtoMember(70)]
        public Dictionary<int, CardDBEntity> playerCard;
        [ProtoMember(80)]
        public SortedDictionary<int, ChestDBEntity> playerChest;
        [ProtoMember(90)]
        public SortedDictionary<int, DeckDBEntity> playerDeck;
        [ProtoMember(95)]
        public LastBattleDeckDBEntity playerLastBattleDeck;
        [ProtoMember(100)]
        public Dictionary<string, FriendStatus> friendStatus;
        [ProtoMember(110)]
        public Dictionary<string, PendingFriendDBEntity> pendingFriend;
        [ProtoMember(120)]
        public SortedDictionary<int, MailDBEntity> playerMail;
        [ProtoMember(150)]
        public UnionData playerUnion;
        [ProtoMember(130)]
        public Dictionary<string, PlayerFlagDBEntity> playerFlag;
        [ProtoMember(140)]
        public PlayerMissionController missionController = new PlayerMissionController();
        [ProtoMember(160)]
        public Dictionary<string,EmojiDBEntity> playerEmoji = new Dictionary<string,EmojiDBEntity>();

        public PlayerData()
        {
            loginData = new LoginData();
            playerDBEntity = new PlayerDBEntity();
            playerCard = new Dictionary<int, CardDBEntity>();
            playerChest = new SortedDictionary<int, ChestDBEntity>();
            playerDeck = new SortedDictionary<int, DeckDBEntity>();
            playerLastBattleDeck = new LastBattleDeckDBEntity();
            friendStatus = new Dictionary<string, FriendStatus>();
            pendingFriend = new Dictionary<string, PendingFriendDBEntity>();
            playerMail = new SortedDictionary<int, MailDBEntity>();
            playerFlag = new Dictionary<string, PlayerFlagDBEntity>();
            playerEmoji = new Dictionary<string, EmojiDBEntity>();
            missionController = new PlayerMissionController();
            playerUnion = new UnionData();
        }

        /// <summary>
        /// Nulls the card, chest, deck, last-battle deck, pending friend, mail, union, emoji, flag
        /// and mission fields, but keeps loginData, playerDBEntity and friendStatus.
        /// </summary>
        public void SoftClearServer()
        {
            playerCard = null;
            playerChest = null;
            playerDeck = null;
            playerLastBattleDeck = null;
            pendingFriend = null;
            playerMail = null;
            playerUnion = null;
            playerEmoji = null;
            playerFlag = null;
            missionController = null;
        }
        /// <summary>
        /// Nulls the three fields SoftClearServer keeps and then calls it, so every field ends up
        /// null.
        /// </summary>
        public void SoftClearData()
        {
            playerDBEntity = null;
            friendStatus = null;
            loginData = null;
            SoftClearServer();
        }

        /// <summary>
        /// A missing deck index returns EmptyDeckError without building a check. Otherwise
        /// ModifyDeckGOP validates that deck against this whole player data.
        /// </summary>
        public GameOPResultCode CheckDeckIsViable(int deckIndex)
        {
            if (!playerDeck.ContainsKey(deckIndex))
                return GameOPResultCode.EmptyDeckError;

            ModifyDeckGOP checkDeckProcess = new ModifyDeckGOP(playerDeck[deckIndex]);
            return checkDeckProcess.check(this);
        }

        public int GetCurrentCardPiece(int cardId)
        {
            if (playerCard.ContainsKey(cardId))
            {
                return playerCard[cardId].CardPiece;
            }

            return 0;
        }

        /// <summary>
        /// Sums requireCardPiece for every level from the rarity's minimum level up to and
        /// including the card's current level, subtracts one, then adds the pieces held now.
        /// Example: minimum level 1, current level 3, requirements 1, 2 and 4, and 10 pieces held
        /// give 7 - 1 + 10 = 16. A card the player doesn't own gives 0.
        /// </summary>
        public int GetAccumulatedCardPiece(int cardId)
        {
            int result = 0;

            if (playerCard.ContainsKey(cardId))
            {
                CardLevelUpExcelEntity data =
                    CardLevelUpExcelManager.Instance.getMinLvDataByRarity(playerCard[cardId].cardExcel.rarityType);
                for (int lv = data.lv; lv <= playerCard[cardId].CardLevel; ++lv)
                {
                    CardLevelUpExcelEntity nextData =
                        CardLevelUpExcelManager.Instance.getDataByRarityLv(
                            playerCard[cardId].cardExcel.rarityType, lv);
                    result += nextData.requireCardPiece;
                }

                result--;
            }

            return result + GetCurrentCardPiece(cardId);
        }

        /// <summary>
        /// Tutorial type 2 stays in this mode until all three battle flags exist; any other type
        /// leaves it once FirstBattle is flagged. Example: type 2 with only FirstBattle and
        /// SecondBattle set still returns true.
        /// </summary>
        public bool IS_GUILD_MODE
        {
            get
            {
                if (playerDBEntity.tutorialType == 2)
                {
                    return !playerFlag.ContainsKey("FirstBattle") || !playerFlag.ContainsKey("SecondBattle") ||
                           !playerFlag.ContainsKey("ThirdBattle");
                }
                else
                {
                    return !playerFlag.ContainsKey("FirstBattle");
                }
            }
        }
    }
}
