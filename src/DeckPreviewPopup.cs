using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;

/// <summary>
/// The deck chosen on NewMatchMakingPanel, shown before a battle: its character and its cards.
/// Start battle: online matchmaking with this deck, or the scripted tutorial battle while the
/// player is still in the guide and the guide leads (a tutorial leaf is on: only the guide's own
/// actions end guide mode, by its flags). Pretend PvAI: a local battle against the AI whose range of
/// ELO holds the player's, as if it were an online match (a local bot when no AI fits); its
/// button is always offered.
/// </summary>
public class DeckPreviewPopup : UIPopupBase
{
    public Text playerNameText;
    public Text deckNameText;
    public Text cardCountText;
    public Transform populateCardPlace;
    public GameObject cardInPlayerInfoPre;
    public CardInPlayerInfo charCard;
    public GameObject pretendPvAIButtonObject;

    private DeckDBEntity deck;

    public void SetDeck(PlayerDBEntity player, DeckDBEntity deck, Dictionary<int, CardDBEntity> playerCards)
    {
        this.deck = deck;

        playerNameText.text = player.AccountName;
        deckNameText.text = deck.DeckName;

        CardDBEntity charCardDb;
        // The character card shows only when the player owns it. InitData runs only when the
        // lookup found it.
        charCard.gameObject.SetActive(playerCards.TryGetValue(deck.CharacterCardId, out charCardDb));
        if (charCardDb != null)
        {
            charCard.InitData(charCardDb);
        }

        // Removes the previous deck's card items. Destroy is deferred to the end of the frame.
        foreach (Transform child in populateCardPlace)
        {
            Destroy(child.gameObject);
        }

        List<DeckCardDBEntity> cards = deck.GetCardsList();
        for (int i = 0; i < cards.Count; i++)
        {
            CardDBEntity cardDb;
            // Cards the player does not own are skipped but still counted. A 30-entry deck with 2
            // unowned cards shows 28 items and the text "30".
            if (!playerCards.TryGetValue(cards[i].CardId, out cardDb))
                continue;

            CardInPlayerInfo card = Instantiate(cardInPlayerInfoPre, populateCardPlace).GetComponent<CardInPlayerInfo>();
            card.InitData(cardDb);
        }
        cardCountText.text = cards.Count.ToString();

        pretendPvAIButtonObject.SetActive(true);
    }

    public void OnClick_StartBattle()
    {
        if (deck == null)
            return;

        OverlapUIManager.Instance.ClosePopupDirectly<DeckPreviewPopup>();
        // The flag is recorded before either battle path starts.
        ClientDataController.Instance.clientLocalData.tempFlagTable["OnClick_StartBattle"] = "1";

        PlayerData playerData = ClientDataController.Instance.fromServerData.playerData;
        // The scripted tutorial battle runs only when all four conditions hold. Otherwise an
        // online match is requested.
        if (GameDefinitions.Instance.TUTORIAL_IS_ON && playerData.IS_GUILD_MODE &&
            TutorialRuntimeManager.instance != null && TutorialRuntimeManager.instance.currentLeaf != null)
        {
            BattleBridgeController.Instance.StartTutorialFakeBattle(deck.Key);
        }
        else
        {
            ConnectionController.Instance.SendStartMatchRequest(deck.Key);
        }
    }

    public void Onclick_MatchPrentendPvAI()
    {
        if (deck == null)
            return;

        OverlapUIManager.Instance.ClosePopupDirectly<DeckPreviewPopup>();

        int elo = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ELO;
        // When no AI personality's ELO range holds the player's ELO, a local battle without a
        // personality starts instead.
        AI_PersonalityExcelEntity personality = FindPersonality(elo);
        if (personality != null)
        {
            BattleBridgeController.Instance.Start1v1Battle_LocalAI(deck.Key, personality.personalityID, false);
        }
        else
        {
            BattleBridgeController.Instance.Start1v1Battle_Local(deck.Key);
        }
    }

    public void OnClick_Close()
    {
        OverlapUIManager.Instance.ClosePopup<DeckPreviewPopup>();
    }

    /// <summary>
    /// One of the AI personalities met at this ELO, picked at random.
    /// </summary>
    static AI_PersonalityExcelEntity FindPersonality(int elo)
    {
        // Both bounds are inclusive, so a range of 1000 to 1200 matches ELO 1000 and ELO 1200.
        // Every range that holds the ELO is a candidate.
        List<AI_PersonalityExcelEntity> candidates = AI_PersonalityExcelManager.Instance.GetList.FindAll(
            x => x.MinMeetELO <= elo && elo <= x.MaxMeetELO);
        if (candidates.Count == 0)
            return null;

        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Count - 1.
        return candidates[Random.Range(0, candidates.Count)];
    }
}
