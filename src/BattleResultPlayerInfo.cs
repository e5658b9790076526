/*
 * Fills one player's panel on the battle result screen and animates its numbers in stages. SetData
 * or SetData_Local records a start and an end value for each stat shown, keyed by an enum whose
 * member names match the Text fields. The scrolling methods replay those pairs through
 * ScrollTheText coroutines: stage one scrolls HP and then arena points, and stage two scrolls the
 * four battle log counters. Each stage ends by invoking a public Action that the owning popup
 * wires up, so the popup decides when the next stage runs. SkipScrollingAnim jumps every recorded
 * stat to its end value.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using FenleLin;

public class BattleResultPlayerInfo : MonoBehaviour {
    public Image backgroundSprite;
    public Image playerIcon;
    public Image playerFrame;

    public Text playerLevelText;
    public Text playerNameText;
    public Text playerHPText;
    public Text arenaPointText;
    public Text modifyArenaPointText;
    public Text damageDealtText;
    public Text cardsUsedText;
    public Text damageTakenText;
    public Text pointsSpentText;

    public GameObject playerInfoPanel;
    public GameObject winnerPanel;
    public GameObject inGameLogPanel;

    public Animator animator;

    public float animWaitTime = 0.5f;
    public float textScrollingTime = 1f;

    /// <summary>
    /// Each member name must equal a public Text field name of this class exactly, because
    /// SetScrollNumbers finds the field by reflection from ToString(). Renaming only one side makes
    /// GetField return null and the lookup fail.
    /// </summary>
    private enum EBattleResultText {
        playerHPText,
        arenaPointText,
        damageDealtText,
        cardsUsedText,
        damageTakenText,
        pointsSpentText,
    }
    /// <summary>
    /// Only stats passed through SetScrollNumbers get entries, and all three dictionaries share the
    /// same keys. A stat that was never registered is ignored by scrolling, resetting and skipping
    /// alike.
    /// </summary>
    private Dictionary<EBattleResultText, Text> scrollNumberTextsDic = new Dictionary<EBattleResultText, Text>();
    private Dictionary<EBattleResultText, int> numbersAfterScrollDic = new Dictionary<EBattleResultText, int>();
    private Dictionary<EBattleResultText, int> numbersBeforeScrollDic = new Dictionary<EBattleResultText, int>();

    /// <summary>
    /// Stage lists used by ScrollHP, ScrollingELO and ScrollingTextStep2. ScrollTheText handles
    /// only the keys in the list it is given.
    /// </summary>
    private List<EBattleResultText> scrollingListStep1_1 = new List<EBattleResultText>
    {
        EBattleResultText.playerHPText
    };
    private List<EBattleResultText> scrollingListStep1_2 = new List<EBattleResultText>
    {
        EBattleResultText.arenaPointText
    };
    private List<EBattleResultText> scrollingListStep2 = new List<EBattleResultText>
    {
        EBattleResultText.damageDealtText,
        EBattleResultText.cardsUsedText,
        EBattleResultText.damageTakenText,
        EBattleResultText.pointsSpentText
    };

    public Action AfterScrollHPDelegate;
    public Action AfterScrollingAnimation1Delegate;
    public Action AfterScrollingAnimation2Delegate;
    public Action AfterShowWinnerDelegate;
    /// <summary>
    /// Holds a lambda that fires the ShowWinner animator trigger when SetData marked this player as
    /// the winner, and null otherwise. Adding a loser's null to a multicast delegate therefore adds
    /// nothing.
    /// </summary>
    public Action ShowWinner;

    /// <summary>
    /// Registers one stat by writing its start value into its Text at once and storing both values
    /// for later scrolling. The first call for a stat resolves the Text by reflection and caches
    /// it. Later calls reuse the cache and overwrite both numbers, so a second SetData replaces the
    /// values instead of throwing on a duplicate key.
    /// </summary>
    private void SetScrollNumbers(EBattleResultText resultText, int originNumber, int afterNumber) {

        if (scrollNumberTextsDic.ContainsKey(resultText)) {
            scrollNumberTextsDic[resultText].text = originNumber.ToString();
            numbersBeforeScrollDic[resultText] = originNumber;
        } else {
            scrollNumberTextsDic.Add(resultText, (Text)GetType().GetField(resultText.ToString()).GetValue(this));
            scrollNumberTextsDic[resultText].text = originNumber.ToString();
            numbersBeforeScrollDic.Add(resultText, originNumber);
        }

        if (numbersAfterScrollDic.ContainsKey(resultText)) {
            numbersAfterScrollDic[resultText] = afterNumber;
        } else {
            numbersAfterScrollDic.Add(resultText, afterNumber);
        }
    }

    /// <summary>
    /// Fills the panel for an online result, with a different frame sprite and name color for the
    /// local player and the rival. HP scrolls from max life down to current life, and the four log
    /// counters scroll up from 0. Arena points are registered only when ev is not null, so with a
    /// null ev the ELO stage finds nothing to scroll.
    /// </summary>
    public void SetData(PlayerBase player, IngameLogger logger, FinishBattleEvent ev, bool isLocal, bool isWinner) {
        inGameLogPanel.SetActive(false);
        winnerPanel.SetActive(false);
        Color color;
        if (isLocal) {
            playerFrame.sprite = StaticDataGetter.LoadBattleUISprite("BattlePlayerFrame");
            color = BattleDisplayUtilities.BATTLE_INFO_ALLY_COLOR;
        } else {
            playerFrame.sprite = StaticDataGetter.LoadBattleUISprite("BattleRivalFrame");
            color = BattleDisplayUtilities.BATTLE_INFO_RIVAL_COLOR;
        }
        playerLevelText.GetComponent<LocalizationWithParam>().Init(new string[] { player.characterCard.cardLevel.ToString() });

        string imageName = BaseCardExcelManager.Instance.GetDataByID(player.characterCard.cardId).imageName;
        playerIcon.sprite = StaticDataGetter.LoadUIPortraitCharCard(imageName, "01");
        playerNameText.text = player.info.playerAccountName;
        playerNameText.color = color;

        SetScrollNumbers(EBattleResultText.playerHPText, player.info.maxLife, player.currentLife);

        if (ev != null) {
            PlayerELOChange eloChange = ev.eloTable[player.info.playerAccountId];
            // The color follows the win flag, not the sign of the change.
            Color eloChangeColor = isWinner ? BattleDisplayUtilities.RESULT_ELO_PLUS : BattleDisplayUtilities.RESULT_ELO_MINUS;
            // Builds the bracketed delta. For example, an eloChange of -12 gives "(-12)" and 0
            // gives "(+0)"; Mathf.Abs keeps the sign from appearing twice.
            string modifyArenaPointString = string.Empty;
            modifyArenaPointString += eloChange.eloChange >= 0 ? "(+" : "(-";
            modifyArenaPointString += Mathf.Abs(eloChange.eloChange);
            modifyArenaPointString += ")";

            SetScrollNumbers(EBattleResultText.arenaPointText, eloChange.originElo, eloChange.afterElo);
            modifyArenaPointText.text = modifyArenaPointString;
            // Stays hidden until ScrollTheText reaches the arena point entry.
            modifyArenaPointText.gameObject.SetActive(false);
            modifyArenaPointText.color = eloChangeColor;
        }
        if (isWinner) {
            ShowWinner = () => { this.animator.SetTrigger("ShowWinner"); };
        } else { ShowWinner = null; }
        
        SetScrollNumbers(EBattleResultText.damageDealtText, 0, logger.GetIntLog(ELogType.DamageDealt, player.playerIndex));
        SetScrollNumbers(EBattleResultText.cardsUsedText, 0, logger.GetIntLog(ELogType.CardsUsed, player.playerIndex));
        SetScrollNumbers(EBattleResultText.damageTakenText, 0, logger.GetIntLog(ELogType.DamageTaken, player.playerIndex));
        SetScrollNumbers(EBattleResultText.pointsSpentText, 0, logger.GetIntLog(ELogType.PointsSpent, player.playerIndex));
    }

    /// <summary>
    /// Performs the same fill as SetData for a non-online battle. Arena points show "N/A" and are
    /// never registered, so ScrollingELO scrolls nothing and invokes its callback immediately.
    /// SetToOriginValue also leaves the "N/A" in place.
    /// </summary>
    public void SetData_Local(PlayerBase player, IngameLogger logger, FinishBattleEvent ev, bool isLocal, bool isWinner) {
        inGameLogPanel.SetActive(false);
        winnerPanel.SetActive(false);
        Color color;
        if (isLocal) {
            playerFrame.sprite = StaticDataGetter.LoadBattleUISprite("BattlePlayerFrame");
            color = BattleDisplayUtilities.BATTLE_INFO_ALLY_COLOR;
        } else {
            playerFrame.sprite = StaticDataGetter.LoadBattleUISprite("BattleRivalFrame");
            color = BattleDisplayUtilities.BATTLE_INFO_RIVAL_COLOR;
        }
        playerLevelText.GetComponent<LocalizationWithParam>().Init(new string[] { player.characterCard.cardLevel.ToString() });

        string imageName = BaseCardExcelManager.Instance.GetDataByID(player.characterCard.cardId).imageName;
        playerIcon.sprite = StaticDataGetter.LoadUIPortraitCharCard(imageName, "01");
        playerNameText.text = player.info.playerAccountName;
        playerNameText.color = color;

        SetScrollNumbers(EBattleResultText.playerHPText, player.info.maxLife, player.currentLife);

        arenaPointText.text = "N/A";
        modifyArenaPointText.text = string.Empty;
        modifyArenaPointText.gameObject.SetActive(false);

        if (isWinner) {
            ShowWinner = () => { this.animator.SetTrigger("ShowWinner"); };
        }
        else { ShowWinner = null; }

        SetScrollNumbers(EBattleResultText.damageDealtText, 0, logger.GetIntLog(ELogType.DamageDealt, player.playerIndex));
        SetScrollNumbers(EBattleResultText.cardsUsedText, 0, logger.GetIntLog(ELogType.CardsUsed, player.playerIndex));
        SetScrollNumbers(EBattleResultText.damageTakenText, 0, logger.GetIntLog(ELogType.DamageTaken, player.playerIndex));
        SetScrollNumbers(EBattleResultText.pointsSpentText, 0, logger.GetIntLog(ELogType.PointsSpent, player.playerIndex));
    }

    /// <summary>
    /// Recolors every Shadow component on obj. Unity UI's Outline derives from Shadow, so outlines
    /// are recolored too.
    /// </summary>
    private void SetObjectOutlineAndShadow(GameObject obj, Color color) {
        List<Shadow> shadows = obj.GetComponents<Shadow>().ToList();

        foreach (Shadow shadow in shadows) {
            shadow.effectColor = color;
        }
    }

    public void OnShowWinnerAnimationStart() {
        winnerPanel.SetActive(true);
    }

    /// <summary>
    /// Restores every registered stat to its start value, hides the ELO delta and the log panel,
    /// and then scrolls HP. AfterScrollHPDelegate runs when that finishes.
    /// </summary>
    public void ScrollingTextStep1() {
        SetToOriginValue();
        modifyArenaPointText.gameObject.SetActive(false);
        inGameLogPanel.SetActive(false);

        ScrollHP();
    }
    private void ScrollHP() {
        StartCoroutine(ScrollTheText(scrollingListStep1_1, AfterScrollHPDelegate));
    }
    public void ScrollingELO() {
        StartCoroutine(ScrollTheText(scrollingListStep1_2, new Action(AfterScrollingAnimation1)));
    }
    /// <summary>
    /// AfterScrollingAnimation2Delegate runs once all four counters are done.
    /// </summary>
    public void ScrollingTextStep2() {
        inGameLogPanel.SetActive(true);
        StartCoroutine(ScrollTheText(scrollingListStep2, new Action(AfterScrollingAnimation2)));
    }

    /// <summary>
    /// Walks the registered stats and handles those in scrollingList one after another. A Text with
    /// a UI_ScrollingNumber animates over textScrollingTime and the coroutine waits that long, plus
    /// animWaitTime between stats. An unchanged value is not animated and costs no wait. A Text
    /// without the component gets its end value at once. The callback fires after the loop, even
    /// when nothing scrolled.
    /// </summary>
    IEnumerator ScrollTheText(List<EBattleResultText> scrollingList, Action AfterScrollingCallback) {
        foreach (KeyValuePair<EBattleResultText, Text> resultText in scrollNumberTextsDic) {
            if (scrollingList.Contains(resultText.Key)) {
                if (resultText.Value.GetComponent<UI_ScrollingNumber>() != null) {
                    if (numbersAfterScrollDic[resultText.Key] != numbersBeforeScrollDic[resultText.Key]) {
                        resultText.Value.GetComponent<UI_ScrollingNumber>().SetAnimationTime(textScrollingTime);
                        resultText.Value.GetComponent<UI_ScrollingNumber>().SetNumber(numbersAfterScrollDic[resultText.Key], true);
                        yield return new WaitForSeconds(textScrollingTime);

                        // The extra pause is skipped only after the list's last entry, for example
                        // pointsSpentText in stage two.
                        if (resultText.Key != scrollingList.Last()) {
                            yield return new WaitForSeconds(animWaitTime);
                        }
                    }
                    // The delta appears once arena points are handled, whether or not they
                    // changed.
                    if (resultText.Key == EBattleResultText.arenaPointText) {
                        modifyArenaPointText.gameObject.SetActive(true);
                    }
                } else {
                    resultText.Value.text = numbersAfterScrollDic[resultText.Key].ToString();
                }
            }
        }
        AfterScrollingCallback?.Invoke();
    }

    public void AfterShowWinnerAnimation1() {
        AfterShowWinnerDelegate?.Invoke();
    }

    private void AfterScrollingAnimation1() {
        AfterScrollingAnimation1Delegate?.Invoke();
    }

    private void AfterScrollingAnimation2() {
        AfterScrollingAnimation2Delegate?.Invoke();
    }

    /// <summary>
    /// Ends scrolling at once. Stopping this panel's coroutines also means no stage callback fires.
    /// The method then stops each UI_ScrollingNumber's own animation and writes every registered
    /// end value directly.
    /// </summary>
    public void SkipScrollingAnim() {
        StopAllCoroutines();
        foreach (KeyValuePair<EBattleResultText, Text> resultText in scrollNumberTextsDic) {
            UI_ScrollingNumber scrollingNumber = resultText.Value.GetComponent<UI_ScrollingNumber>();
            if (scrollingNumber != null) {
                scrollingNumber.StopAllCoroutines();
            }
            resultText.Value.text = numbersAfterScrollDic[resultText.Key].ToString();
        }
    }

    public void SetToOriginValue() {
        foreach (KeyValuePair<EBattleResultText, Text> resultText in scrollNumberTextsDic) {
            resultText.Value.text = numbersBeforeScrollDic[resultText.Key].ToString();
        }
    }

    public void Start() {

    }

    public void Update() {

    }
}
