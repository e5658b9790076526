/*
 * Records battle actions per turn and shows them as a scrollable list for one player and turn at a
 * time. AddBehavior starts a row (a behavior) in the current turn. AddTarget merges each later
 * target event into the latest row, or into a copy appended as a new row, after Pretreatment drops
 * or splits events; behav_index and target_index track that position. ShowContain filters a turn's
 * rows by caster and fills pooled items, and the click handlers step through turns and players.
 * Prepare should run first, since it records the template size and player avatars.
 */
using Dorvimex.SevenSouls.Utilities.Localization;
using FenleLin;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.EntityData;

public class BattleHistoryPopup : UIBarBase
{
	/// <summary>
	/// Pooled row items reused across ShowContain calls; only the first show_count are active.
	/// </summary>
	public List<SingleHistroyItem> all_Item = new List<SingleHistroyItem>();
	private List<BattleHistory> show_history = new List<BattleHistory>();

    [Header("GameObject")]
    public Transform history_container;
    public GameObject template;
    public RectTransform scroll_rect;

    public GameObject btn_p1;
    public GameObject btn_p2;

    public Image frame_p1;
    public Image frame_p2;
    public Image icon_p1;
    public Image icon_p2;

    public Image grayMask_p1;
    public Image grayMask_p2;

    public Sprite sprite_rival;
    public Sprite sprite_me;

    [Header("Component")]
    public Text text_turn;

    /// <summary>
    /// Turn and player currently on screen; new events refresh the view only while these equal the
    /// latest turn and player.
    /// </summary>
    private int now_turn_index = 1;
    /// <summary>
    /// Index in the current turn's list of the row that targets merge into, and the target counter
    /// compared against it; both are -1 at the start of a turn, before any behavior.
    /// </summary>
    private int behav_index = 0;
    private int target_index = 0;
    /// <summary>
    /// Latest turn and caster index seen by AddBehavior; they bound which turn and player pairs can
    /// be shown.
    /// </summary>
    private int max_turn_index = 1;
    private int max_player_index = 0;
    private int now_player_index = 0;


    /// <summary>
    /// Maps each turn number to its rows, for both players, in arrival order.
    /// </summary>
    private Dictionary<int, List<BattleHistory>> all_history = new Dictionary<int, List<BattleHistory>>();
    private Dictionary<int, List<BattleHistory>> sub_history = new Dictionary<int, List<BattleHistory>>();

    public GameObject mask;

    float template_height = 0;
    float template_width = 0;
    public VerticalLayoutGroup layoutGroup;

    public Action OnHideOverDelegate;

    private Sprite p1_img = null;
    private Sprite p2_img = null;

    private bool nowShow = false;

    #region Add History
    public void AddBehavior(BattleHistory history)
    {

        //Make the root use to add target
        Debug.Log(string.Format("<color=green>Behavior {0} : {1}</color>", history.DAname, history.showCaster));

        // The latest turn and caster are recorded even for entries that are not added, so the view
        // bounds still advance.
        max_turn_index = history.turn;
        max_player_index = history.casterIndex;
        template.SetActive(false);


        // A new turn resets both indexes to -1, so the first added behavior ends with behav_index
        // 0 and target_index -1.
        if (!all_history.ContainsKey(history.turn))
        {
            all_history.Add(history.turn, new List<BattleHistory>());
            behav_index = -1;
            target_index = -1;
        }

        if (!history.isAdd)
        {
            return;
        }

        all_history[history.turn].Add(history);

        // target_index is left one below behav_index, which makes the next AddTarget merge into
        // this row in place.
        target_index = behav_index;
        behav_index++;

        //Update
        if (now_turn_index == max_turn_index && now_player_index == max_player_index)
        {
            ShowContain(now_turn_index, now_player_index);
        }
    }

    public void AddTarget(BattleHistory history)
    {
        Debug.Log(string.Format("<color=green>Target Index : {2},{0} : {1}</color>", history.DAname, history.isSub, target_index));

        // A target arriving before any behavior this turn gets an empty behavior row to hold it.
        if (behav_index == -1)
        {
            CreateEmptyBehavior(history.receiverIndex);
        }

        // Turn 0 has no AddBehavior to create its list, so one is made here and a warning logged.
        if (!all_history.ContainsKey(history.turn) && history.turn == 0)
        {
            all_history.Add(history.turn, new List<BattleHistory>());
            Debug.LogWarning(string.Format("<color=red> Something Wrong!! turn:{0}</color>", history.turn));
        }

        if (!all_history.ContainsKey(history.turn))
        {
            return;
        }

        // The root passed in is read before Pretreatment, which may append an empty row and move
        // behav_index; a null result drops the event.
        history = Pretreatment(all_history[history.turn][behav_index], history);
        if (history == null)
        {
            return;
        }
        target_index++;
        // The first target after a behavior fills the row itself; e.g. behav_index 0 and
        // target_index -1 becoming 0 merges into row 0 in place.
        if (target_index == behav_index)
        {
            BattleHistory root = all_history[history.turn][behav_index];
            root = AnalyzeHistory(root, history);
            all_history[history.turn][behav_index] = root;
        }
        else if (target_index > behav_index)
        {
            try
            {
                BattleHistory cache = all_history[history.turn][behav_index].Clone();
                cache = AnalyzeHistory(cache, history);
                all_history[history.turn].Add(cache);
                behav_index++;
            }
            catch (System.Exception e)
            {
                Debug.LogError("<color=red>" + e + "</color>");
            }
        }
        else
        {
            Debug.LogWarning(string.Format("<color=red> Something Wrong!!</color> {0}, {1}", target_index, behav_index));
        }

        //Update
        if (now_turn_index == max_turn_index && now_player_index == max_player_index)
        {
            ShowContain(now_turn_index, now_player_index);
        }
    }

    /// <summary>
    /// Decides whether to start a new empty row first and whether to drop the event (null) or keep
    /// it. Damage from a Demon or Spirit source, or damage not caused by playing a card, an active
    /// skill, an NPC or a wonder trigger, goes into a new empty row. The later checks drop events
    /// whose slot differs from the root's, or that would add to a root that already has a receiver,
    /// such as a step change, buff or dice buff.
    /// </summary>
    private BattleHistory Pretreatment(BattleHistory parent, BattleHistory input)
    {
        if (input.DAname == typeof(ReceiveDamageDA).Name)
        {
            if (input.damage.damageSource == EDamageSourceType.Demon || input.damage.damageSource == EDamageSourceType.Spirit)
            {
                CreateEmptyBehavior(input.receiverIndex);
            }
            else
            {
                if (
                    !(parent.DAname == typeof(PlayCardDA).Name ||
                    parent.DAname == typeof(UseActiveSkillDA).Name ||
                    parent.DAname == typeof(TriggerNPCDA).Name ||
                    parent.DAname == typeof(TriggerWonderDA).Name
                    ))
                {
                    CreateEmptyBehavior(input.receiverIndex);
                }
            }
        }

        // This compares with the root passed in, even when an empty row was just appended above.
        if (input.slot != null && input.slot != parent.slot)
        {
            return null;
        }

        if (input.DAname == typeof(ModifyStepDA).Name)
        {
            // Step changes are dropped entirely under these two special cases.
            if (parent.specialCase == "TimeBomb" || parent.specialCase == "PrincessSarah_Ultimate")
            {
                return null;
            }

            if (parent.receiver != null)
            {
                return null;
            }
        }

        if (input.DAname == typeof(AddBuffDA).Name)
        {
            if (parent.receiver != null)
            {
                return null;
            }
        }

        if (input.DAname == typeof(ApplyDiceBuffDA).Name)
        {
            if (parent.receiver != null)
            {
                return null;
            }
        }

        if (input.DAname == typeof(ReconstructWonderDA).Name)
        {
            // A sub wonder rebuild of the same type as the parent's, or to an empty wonder, is
            // dropped.
            if (input.isSub)
            {
                if(input.triggerWonder.wonderType == parent.triggerWonder.wonderType || input.triggerWonder.wonderType == EWonderType.Empty)
                {
                    return null;
                }
            }
        }

        if (input.DAname == typeof(BuildWonderDA).Name)
        {
            Debug.LogWarningFormat("input Type: {0}, input level: {1}, parent Type: {2}, parent level: {3}", input.triggerWonder.wonderType, input.triggerWonder.level, parent.triggerWonder.wonderType, parent.triggerWonder.level);
        }

        if (input.DAname == typeof(TriggerNPCDA).Name)
        {
            // Under a played card or active skill, only God-type NPC triggers are kept.
            if (parent.DAname == typeof(PlayCardDA).Name || parent.DAname == typeof(UseActiveSkillDA).Name)
            {
                if (input.triggerNPC.GetNPCType() != ENPCType.God)
                {
                    return null;
                }
            }
        }

        if (input.DAname == typeof(TeleportToPosDA).Name)
        {
            // Teleports are dropped under a stay-at-slot root and, unlike the general slot check,
            // also when the event's slot is null but the root's is not.
            if (parent.DAname == typeof(StayAtSlotDA).Name)
            {
                return null;
            }

            if (input.slot != parent.slot)
            {
                return null;
            }
        }


        if (input.DAname == typeof(GainOneCardDA).Name)
        {
            // Card gains of the Robber type are dropped once the root has a receiver.
            if (input.specialCase == ECardGetType.Robber.ToString())
            {
                if (parent.receiver != null)
                {
                    return null;
                }
            }
        }

        if (input.DAname == typeof(ReflectDamageDA).Name)
        {
            // A reflected damage on a root with no receiver starts an empty row for the latest
            // caster, labelled with the reflect name, and gives the old root the reflect receiver.
            if (parent.receiver == null)
            {
                BattleHistory empty = CreateEmptyBehavior(max_player_index);
                empty.DAname = "ReflectDamageDA";
                parent.receiver = input.receiver;
            }
        }

        return input;
    }

    #endregion

    #region Item Contain


    /// <summary>
    /// Appends an empty behavior row for the given caster index to the latest turn and moves the
    /// indexes so the next target merges into it. The caster object is taken from the last turn-1
    /// row with that index; if none is found it stays null, and ShowContain skips and logs such
    /// rows. A list for max_turn_index must already exist.
    /// </summary>
    BattleHistory CreateEmptyBehavior(int index)
    {
        Debug.Log("CreateEmptyBehavior : " + index);
        PlayerBase casterPlayerBase = null;
        if(all_history.ContainsKey(1))
        {
            BattleHistory casterBattleHistory = all_history[1].FindLast(x => x.casterIndex == index);
            if(casterBattleHistory != null)
            {
                casterPlayerBase = casterBattleHistory.caster;
            }
        }

        BattleHistory emptyBehav = new BattleHistory() { casterIndex = index, caster = casterPlayerBase };
        all_history[max_turn_index].Add(emptyBehav);

        target_index = behav_index;
        behav_index++;

        return emptyBehav;
    }

    /// <summary>
    /// Requests before turn 1, past the latest turn, or for player 1 in the latest turn when only
    /// player 0 has acted there are ignored and leave the view unchanged.
    /// </summary>
    public void ShowContain(int turn_index, int player_index)
    {
        if (turn_index < 1)
        {
            return;
        }
        else if (turn_index >= max_turn_index && max_player_index == 0 && player_index == 1)
        {
            return;
        }
        else if (turn_index > max_turn_index)
        {
            return;
        }

        float height = 0f;
        now_turn_index = turn_index;
        now_player_index = player_index;

        SetPlayerIcon();

        show_history.Clear();
        int show_count = 0;

        List<BattleHistory> turn_history;
        if (!all_history.TryGetValue(now_turn_index, out turn_history))
        {
            turn_history = new List<BattleHistory>();
        }

        foreach (BattleHistory history in turn_history)
        {
            if (history.caster == null)
            {
                Debug.LogError(string.Format("Input turn:{0}", now_turn_index));
                continue;
            }
            if (history.caster.playerIndex == now_player_index)
            {
                show_history.Add(history);
            }
        }

        // Only non-sub entries get their own item; each sub entry goes into the item before it.
        foreach (BattleHistory history in show_history)
        {
            if (!history.isSub)
            {
                show_count++;
            }
        }

        //Item
        while (all_Item.Count < show_count)
        {
            GameObject cache = GameObject.Instantiate(template, history_container);
            all_Item.Add(cache.GetComponent<SingleHistroyItem>());
        }

        //Item_Insert
        int count = 0;
        for (int i = 0; i < show_history.Count; i++)
        {
            if (!show_history[i].isSub)
            {
                // Reused items are reset to the template size recorded in Prepare before SetData
                // fills them.
                all_Item[count].gameObject.SetActive(true);
                all_Item[count].GetComponent<RectTransform>().sizeDelta = new Vector2(template_width, template_height);
                all_Item[count].SetData(show_history[i]);
                height += all_Item[count].transform.GetComponent<RectTransform>().sizeDelta.y;
                height += 15;
                count++;
            }
            else
            {
                // A sub entry is attached to the most recent item, so a turn's filtered list must
                // not start with a sub entry.
                all_Item[count - 1].InsertSub(show_history[i]);
                height += 45;
            }
        }

        //Item_Close
        for (int i = show_count; i < all_Item.Count; i++)
        {
            all_Item[i].gameObject.SetActive(false);
        }

        //text
        Dictionary<string, string> text_find_all = Localizer.getLocalizationInCategory("BattleHistoryDescribe");
        // The "Round" entry is a format string with {0} for the turn number.
        string text_content = text_find_all["Round"];
        text_turn.text = string.Format(text_content, now_turn_index);

        float height_value = scroll_rect.sizeDelta.y - height < 0 ? scroll_rect.sizeDelta.y - height : 0;        
        ////Move
        scroll_rect.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
        StartCoroutine(SetRectToBot());
    }

    /// <summary>
    /// Disables the layout group, waits one frame, sets the bottom position again, then re-enables
    /// the layout.
    /// </summary>
    IEnumerator SetRectToBot()
    {
        layoutGroup.enabled = false;
        yield return null;
        scroll_rect.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
        layoutGroup.enabled = true;
    }

    #endregion

    #region OnClick Method

    protected override void OnHideAnimation()
    {
        base.OnHideAnimation();

        mask.SetActive(false);
    }
    public override void OnHideAnimationOver()
    {
    }

    /// <summary>
    /// Opening the popup shows the mask and, through Initial, jumps to the latest turn of the
    /// player other than this client.
    /// </summary>
    public override void OnShowAnimationStart()
    {        
        base.OnShowAnimationStart();

        mask.SetActive(true);
        Initial();        
    }

    public void OnClick_Begin()
    {
        ShowContain(1, now_player_index);
    }

    public void OnClick_Pre()
    {
        ShowContain(now_turn_index - 1, now_player_index);
    }

    public void OnClick_Next()
    {
        ShowContain(now_turn_index + 1, now_player_index);
    }

    public void OnClick_End()
    {
        // If the viewed player has not acted in the latest turn, their last turn is the one
        // before.
        ShowContain(now_player_index > max_player_index ? max_turn_index - 1 : max_turn_index, now_player_index);
    }

    public void OnClick_Player(int index)
    {
        // At the latest turn, switching to a player who has not acted yet shows the previous turn
        // instead.
        if (now_turn_index == max_turn_index && index > max_player_index)
        {
            ShowContain(now_turn_index - 1, index);
        }
        else
        {
            ShowContain(now_turn_index, index);
        }
    }

    /// <summary>
    /// Alternates between the show and hide animations on each call, tracked by nowShow, which
    /// starts false.
    /// </summary>
    public void OnClick_OnOff()
    {
        bool nowShowValue = true;
        bool nowShow = this.nowShow;


        if(nowShow == false)
        {
            OnShowAnimation();
        }
        else if(nowShow == nowShowValue)
        {
            OnHideAnimation();
        }
        this.nowShow = !this.nowShow;
    }

    #endregion

    /// <summary>
    /// Hides every item and forgets all turns; the turn and index counters are left as they are.
    /// </summary>
    public void ClearData()
    {
        foreach (SingleHistroyItem item in all_Item)
        {
            item.gameObject.SetActive(false);
        }

        all_history.Clear();
    }

    #region Analyze History

    /// <summary>
    /// Merges a target event into a row and returns the same object changed in place, so callers
    /// pass a clone when the row must stay untouched. Receiver, card, damage and sub flag come from
    /// the event, and caster and slot visibility stay true once set. Slot, NPC and special case
    /// keep the row's value when it has one, though sub entries take the event's special case.
    /// </summary>
    BattleHistory AnalyzeHistory(BattleHistory parent, BattleHistory input)
    {
        BattleHistory cache = parent;

        //Caster
        cache.showCaster = parent.showCaster || input.showCaster;

        //Receiver
        cache.receiverIndex = input.receiverIndex;
        cache.receiver = input.receiver;
        cache.showReceiver = input.showReceiver;

        //Slot
        cache.slot = parent.slot == null ? input.slot : parent.slot;
        cache.showSlot = cache.showSlot ? cache.showSlot : input.showSlot;

        //Card
        cache.get_card = input.get_card;

        //Damage

        cache.damage = input.damage;

        //bool
        cache.isSub = input.isSub;

        //NPC
        cache.triggerNPC = parent.triggerNPC == null ? input.triggerNPC : parent.triggerNPC;

        cache.specialCase = parent.specialCase == string.Empty || parent.specialCase == null ? input.specialCase : parent.specialCase;

        if (cache.isSub)
        {
            cache.specialCase = input.specialCase;
        }


        // The event's action name replaces the row's when either is flagged to recover its
        // description.
        if (input.isRecoverDecribe || cache.isRecoverDecribe)
        {
            cache.DAname = input.DAname;
        }

        // A wonder is taken from the event when the row has none or the event's wonder is of a
        // different type.
        if(parent.triggerWonder == null)
        {
            cache.triggerWonder = input.triggerWonder;
        }
        else if(input.triggerWonder != null && input.triggerWonder.wonderType != parent.triggerWonder.wonderType)
        {
            cache.triggerWonder = input.triggerWonder;
        }

        return cache;
    }

    #endregion

    /// <summary>
    /// Grays out the player not being viewed, marks which frame is this client's, and shows the
    /// avatars captured by Prepare.
    /// </summary>
    private void SetPlayerIcon()
    {
        grayMask_p1.gameObject.SetActive(now_player_index == 1);
        grayMask_p2.gameObject.SetActive(now_player_index == 0);

        if(DisplayerHandler.Instance.thisClientIndex == 0)
        {
            frame_p1.sprite = sprite_me;
            frame_p2.sprite = sprite_rival;
        }
        else
        {
            frame_p1.sprite = sprite_rival;
            frame_p2.sprite = sprite_me;
        }

        icon_p1.sprite = p1_img;
        icon_p2.sprite = p2_img;
    }

    /// <summary>
    /// Opens the list on the latest turn of the player who is not this client. In turn 1, if that
    /// player has not acted yet, it falls back to player 0; in later turns, a player who has not
    /// acted in the latest turn gets the previous one.
    /// </summary>
    public void Initial(Action callBack = null)
    {
        int now_player_index = DisplayerHandler.Instance.thisClientIndex == 0 ? 1 : 0;

        if (max_turn_index == 1)
        {
            if (now_player_index > max_player_index)
            {
                now_player_index = 0;
            }
        }


        if (now_player_index > max_player_index)
        {
            ShowContain(max_turn_index - 1, now_player_index);
        }
        else
        {
            ShowContain(max_turn_index, now_player_index);
        }

        container.SetActive(true);

        SetPlayerIcon();
    }   

    /// <summary>
    /// Copies the two player avatars from the battle input panel when present and records the
    /// template row size that ShowContain applies to each item; until this runs, that size is zero.
    /// </summary>
    public void Prepare()
    {
        if (OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel).playerInfoRootPanel.playerInfoPanels.ContainsKey(0))
        {
            p1_img = OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel).playerInfoRootPanel.playerInfoPanels[0].playerImage.sprite;
        }

        if (OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel).playerInfoRootPanel.playerInfoPanels.ContainsKey(1))
        {
            p2_img = OverlapUIManager.Instance.GetPanel<BattleInputPanel1>(EUIPanelType.Panel).playerInfoRootPanel.playerInfoPanels[1].playerImage.sprite;
        }

        container.SetActive(true);

        template_height = template.GetComponent<RectTransform>().sizeDelta.y;
        template_width = template.GetComponent<RectTransform>().sizeDelta.x;
    }

    public void Close()
    {
        container.SetActive(false);
    }
}
