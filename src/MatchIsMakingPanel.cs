using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using FenleLin;

/// <summary>
/// Shown while the server looks for an opponent (StartMatchmakingRequestAndResponseHandler).
/// The character sketches spin (SpinnerPanel) and the waiting time runs; the player may cancel
/// once the server has taken the request. When a match is found the spinner stops on the
/// opponent's character (SelectSketchSuccess) and the opponent is shown until the battle starts.
/// </summary>
public class MatchIsMakingPanel : UIPopupBase
{
    // read by SpinnerPanel: the smoothing time of the spin, and how fast the sketches shrink away from the middle
    public float spinSpeed = 5f;
    public float scale_ratio = 300f;

    public SpinnerPanel spinnerPanel;
    public Image sketchPre;

    public GameObject searchingObject;
    public GameObject matchedObject;
    public Text waitingTimeText;
    public Text opponentNameText;
    public Image opponentImage;
    public ButtonAnimationComponent cancelMatchButton;

    private bool isSearching = false;
    /// <summary>
    /// Gates OnClick_CancelMatch, so a cancel request is sent only while the button is enabled.
    /// </summary>
    private bool canCancel = false;
    private float waitingTime = 0f;
    private BattlePlayerInfo opponent = null;
    /// <summary>
    /// Keyed by modelName, so each model gets one sketch; entries are kept from one search to the
    /// next.
    /// </summary>
    private Dictionary<string, Transform> sketchTable = new Dictionary<string, Transform>();

    public override bool AutoHideByBlackBackground
    {
        get { return false; }
    }

    void Update()
    {
        // The timer counts only while searching and stops on a match, a refusal or a hide.
        if (isSearching)
        {
            waitingTime += Time.deltaTime;
            ShowWaitingTime();
        }
    }

    /// <summary>
    /// The start request is on its way: reset and start spinning.
    /// </summary>
    public void StartSendMatch()
    {
        // Clears the opponent so that no name from an earlier match can show.
        opponent = null;
        waitingTime = 0f;
        isSearching = true;
        ShowWaitingTime();

        searchingObject.SetActive(true);
        matchedObject.SetActive(false);

        spinnerPanel.matchPanel = this;
        // Does nothing after the first call, so the sketches are built once and reused.
        CreateSketches();
        spinnerPanel.gameObject.SetActive(true);
        spinnerPanel.startSpin = true;
    }

    public void EnableCancelMatchButton()
    {
        canCancel = true;
        cancelMatchButton.SetInteractable(true);
    }

    public void DisableCancelMatchButton()
    {
        canCancel = false;
        cancelMatchButton.SetInteractable(false);
    }

    /// <summary>
    /// The server has put the player in the matchmaking queue.
    /// </summary>
    public void SendMatchSuccess()
    {
        isSearching = true;
    }

    /// <summary>
    /// The server refused the request (the popup is closed by the handler).
    /// </summary>
    public void SendMatchFail()
    {
        StopSearching();
    }

    public void SuccessMatching(StartMatchmakingEvent ev)
    {
        // A null event passes on as a null setting, which gives no opponent and a blank name.
        SuccessMatching(ev != null ? ev.battleSetting : null);
    }

    public void SuccessMatching(StartAIvsAIMatchmakingEvent ev)
    {
        SuccessMatching(ev != null ? ev.battleSetting : null);
    }

    /// <summary>
    /// Called by SpinnerPanel when the opponent's sketch reached the middle.
    /// </summary>
    public void SelectSketchSuccess(Transform sketch)
    {
        searchingObject.SetActive(false);
        matchedObject.SetActive(true);

        // With no opponent the name is blanked and opponentImage keeps its previous sprite.
        if (opponent == null)
        {
            opponentNameText.text = string.Empty;
            return;
        }

        opponentNameText.text = opponent.playerAccountName;

        CharCardExtendExcelEntity character = GetCharacter(opponent);
        if (character != null)
        {
            opponentImage.sprite = StaticDataGetter.LoadUIVSChar(character.vsIconName);
        }
    }

    public void OnClick_CancelMatch()
    {
        // The button is disabled before the request goes out, so repeated clicks send it only
        // once.
        if (!canCancel)
            return;

        DisableCancelMatchButton();
        ConnectionController.Instance.SendCancelMatchRequest();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Hiding by any route stops the timer, the spin and cancelling.
        StopSearching();
    }

    void SuccessMatching(BattleSetting battleSetting)
    {
        isSearching = false;
        DisableCancelMatchButton();

        opponent = FindOpponent(battleSetting);
        CharCardExtendExcelEntity character = GetCharacter(opponent);
        // Without a character or a model there is no sketch to land on, so the spin stops and the
        // matched view shows at once.
        if (character == null || string.IsNullOrEmpty(character.modelName))
        {
            spinnerPanel.startSpin = false;
            SelectSketchSuccess(null);
            return;
        }

        // Adds the opponent's sketch if it is missing, so SelectCharacter always has a target.
        if (!sketchTable.ContainsKey(character.modelName))
        {
            AddSketch(character);
        }
        spinnerPanel.SelectCharacter(character.modelName);
    }

    void StopSearching()
    {
        isSearching = false;
        canCancel = false;
        spinnerPanel.startSpin = false;
    }

    /// <summary>
    /// One sketch per character, made once.
    /// </summary>
    void CreateSketches()
    {
        if (sketchTable.Count > 0)
            return;

        List<CharCardExtendExcelEntity> characters = DataWithIDManager<CharCardExtendExcelEntity, int>.Instance.GetList;
        // Initial gets the full character count, including entries that get no sketch because
        // their modelName is empty or repeated.
        spinnerPanel.Initial(characters.Count);
        for (int i = 0; i < characters.Count; i++)
        {
            if (!string.IsNullOrEmpty(characters[i].modelName) && !sketchTable.ContainsKey(characters[i].modelName))
            {
                AddSketch(characters[i]);
            }
        }
    }

    void AddSketch(CharCardExtendExcelEntity character)
    {
        Image sketch = Instantiate(sketchPre, spinnerPanel.transform);
        sketch.gameObject.name = character.modelName;
        sketch.gameObject.SetActive(true);
        sketch.sprite = StaticDataGetter.LoadUIPortraitForDeck(character.modelName, "01");

        spinnerPanel.AddSprite(sketch.transform);
        sketchTable[character.modelName] = sketch.transform;
    }

    BattlePlayerInfo FindOpponent(BattleSetting battleSetting)
    {
        if (battleSetting == null || battleSetting.playerInfoList == null)
            return null;

        // The first player whose account id differs from the local PlayerKey is taken as the
        // opponent; if every entry matches, there is none.
        string myKey = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.PlayerKey;
        for (int i = 0; i < battleSetting.playerInfoList.Count; i++)
        {
            if (battleSetting.playerInfoList[i].playerAccountId != myKey)
            {
                return battleSetting.playerInfoList[i];
            }
        }
        return null;
    }

    CharCardExtendExcelEntity GetCharacter(BattlePlayerInfo player)
    {
        if (player == null || player.playerDeck == null)
            return null;

        return DataWithIDManager<CharCardExtendExcelEntity, int>.Instance.GetDataByID(player.playerDeck.CharacterCardId);
    }

    void ShowWaitingTime()
    {
        int seconds = (int)waitingTime;
        // Formats whole seconds as mm:ss, so 125.7 s shows as 02:05; past 99 minutes the minutes
        // show three digits.
        waitingTimeText.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
