// Stands in for the game's Photon server: chests, cards and decks. Each operation runs on the server's document the
// GOP its client handler runs on the client's copy; chests and their content come from ChestRewardFunction and
// FinalRewardFunction.
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.GameServer
{
    public partial class StandInGameServer
    {
        void RegisterItemHandlers()
        {
            On<OpenChestRequest>(OpenChest);
            On<ChestStartCountDownRequest>(ChestStartCountDown);
            On<OpenChestByDiamondRequest>(OpenChestByDiamond);
            On<FinishOpenChestRequest>(FinishOpenChest);
            // Chests given for nothing; no client sends them.
            Refused<GetChestRequest>();
            Refused<GetAndOpenChestRequest>();
            On<ModifyDeckRequest>(ModifyDeck);
            On<DeleteDeckRequest>(DeleteDeck);
            On<LevelUpCardRequest>(LevelUpCard);
            On<CancelNewCardFlagRequest>(CancelNewCardFlag);
        }

        ResponseBase OpenChest(Account account, OpenChestRequest request)
        {
            OpenChestGOP gop = new OpenChestGOP(request.chestKey);
            GameOPResultCode result = gop.execute(account.document);
            return new OpenChestResponse(result, result.IsGeneralSuccsess() ? RewardsOf(account, gop.chestToOpen) : null);
        }

        ResponseBase ChestStartCountDown(Account account, ChestStartCountDownRequest request)
        {
            GameOPResultCode result = new StartCountDownGOP(request.chestKey).execute(account.document);
            return new ChestStartCountDownResponse(result, request.chestKey);
        }

        ResponseBase OpenChestByDiamond(Account account, OpenChestByDiamondRequest request)
        {
            OpenChestByDiamondGOP gop = new OpenChestByDiamondGOP(request.chestKey);
            GameOPResultCode result = gop.execute(account.document);
            return new OpenChestByDiamondResponse(result, result.IsGeneralSuccsess() ? RewardsOf(account, gop.chestToOpen) : null);
        }

        // The chest goes, its content (with the player's picks) is given.
        ResponseBase FinishOpenChest(Account account, FinishOpenChestRequest request)
        {
            PlayerData document = account.document;
            FinishOpenChestGOP gop = new FinishOpenChestGOP(request.chestKey);
            GameOPResultCode result = gop.check(document);
            if (!result.IsGeneralSuccsess())
            {
                return new FinishOpenChestResponse(result, null);
            }

            FinalRewardData reward = FinalRewardFunction.GetFromChest(RewardsOf(account, document.playerChest[request.chestKey]), request.selectionForChest);
            gop.execute(document);
            account.chestRewards.Remove(request.chestKey);
            new ApplyFinalRewardGOP(reward).execute(document);
            return new FinishOpenChestResponse(GameOPResultCode.Success, reward);
        }

        // A new chest of the document (a key as the database gives one) with its content.
        ChestDBEntity AddChest(Account account, IntermediateChestDBGroup group)
        {
            ChestDBEntity chest = group.chestBaseData;
            chest.Key = NextKey();
            account.document.playerChest[chest.Key] = chest;
            KeepRewards(account, group);
            return chest;
        }

        // The content of a chest; a chest made without it (by a cheat) gets it from its type when first opened.
        ChestEssentialRewardData RewardsOf(Account account, ChestDBEntity chest)
        {
            ChestEssentialRewardData rewards;
            if (!account.chestRewards.TryGetValue(chest.Key, out rewards))
            {
                IntermediateChestDBGroup group = ChestRewardFunction.CreateNewChest_FromPreset(chest.ChestTypeID, chest.ArenaLv, account.document, true);
                group.chestBaseData = chest;
                rewards = KeepRewards(account, group);
            }
            return rewards;
        }

        ChestEssentialRewardData KeepRewards(Account account, IntermediateChestDBGroup group)
        {
            foreach (ChestRewardDBEntity reward in group.chestRewardDBTable.Values)
            {
                reward.Key = NextKey();
            }
            foreach (var cards in group.selectableCardTable.Values)
            {
                foreach (ChestSelectableRewardDBEntity card in cards)
                {
                    card.Key = NextKey();
                }
            }
            foreach (var cards in group.changeableCardTable.Values)
            {
                foreach (ChestChangableRewardDBEntity card in cards)
                {
                    card.Key = NextKey();
                }
            }
            ChestEssentialRewardData rewards = group.GetEssentialData();
            account.chestRewards[group.chestBaseData.Key] = rewards;
            return rewards;
        }

        // A new deck gets its key here; the response carries the deck as kept.
        ResponseBase ModifyDeck(Account account, ModifyDeckRequest request)
        {
            DeckDBEntity deck = request.modifyDeck ?? new DeckDBEntity() { Key = -1 };
            ModifyDeckGOP gop = new ModifyDeckGOP(deck);
            GameOPResultCode result = gop.check(account.document);
            if (result.IsGeneralSuccsess())
            {
                if (!account.document.playerDeck.ContainsKey(deck.Key))
                {
                    deck.Key = NextKey();
                }
                deck.PlayerKey = account.key;
                result = gop.execute(account.document);
            }
            return new ModifyDeckResponse(result, deck);
        }

        ResponseBase DeleteDeck(Account account, DeleteDeckRequest request)
        {
            return new DeleteDeckResponse(new DeleteDeckGOP(request.deckKey).execute(account.document));
        }

        // The level up, then its experience, as the client's handler does.
        ResponseBase LevelUpCard(Account account, LevelUpCardRequest request)
        {
            LevelUpCardGOP gop = new LevelUpCardGOP(request.cardID);
            GameOPResultCode result = gop.execute(account.document);
            if (result.IsGeneralSuccsess())
            {
                SingleFinalRewardData experience = new SingleFinalRewardData()
                {
                    rewardType = FinalRewardType.Experience,
                    quantity = gop.levelUpExcel.acquireExp
                };
                new ApplyFinalRewardGOP(experience).execute(account.document);
            }
            return new LevelUpCardResponse(result, request.cardID);
        }

        ResponseBase CancelNewCardFlag(Account account, CancelNewCardFlagRequest request)
        {
            GameOPResultCode result = new CancelNewCardFlagGOP(request.missionIDList).execute(account.document);
            return new CancelNewCardFlagResponse(result, request.missionIDList);
        }
    }
}
