/*
 * Shows the battle's short notices as a stack of cut-ins and keeps them in showingCutIns, oldest
 * first. AddCutIn opens the panel if it is hidden, removes the oldest cut-ins until there is room
 * and moves the rest up. It then clones the hidden template, fills it with text and an icon built
 * from the command, and starts its timer. A finished cut-in calls SingleCutInObjectDestroy, which
 * drops it from the list, destroys it after closeSeconds and hides the panel once the list is
 * empty. Initial clears any cut-ins left over and sets which character counts as self.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using FenleLin;
using UnityEngine;

/// <summary>
/// The small cut-ins of the battle (card played, god, wonder, reaction, reminder), stacked at the side of the screen.
/// Each one is a SingleCutInObject that shows for a while and then asks the panel to remove it.
/// </summary>
public class NewCutInPanel : UICutInBase
{
    private const string WONDER_NAME_CATEGORY = "BattleWonderBuild";
    private const string REMINDER_CATEGORY = "BattleUIText";
    private const string HISTORY_CATEGORY = "BattleHistoryDescribe";

    public SingleCutInObject cutInTemplate;
    public Transform cutInRoot;

    /// <summary>
    /// Seconds a cut-in stays before it closes.
    /// </summary>
    public float showSeconds = 2.5f;
    /// <summary>
    /// Seconds the close animation of a cut-in takes before it is removed.
    /// </summary>
    public float closeSeconds = 0.5f;
    /// <summary>
    /// Most cut-ins on screen at once; AddCutIn removes the oldest to stay under it, and a value of
    /// zero or less removes all of them before each new one.
    /// </summary>
    public int maxCutInCount = 3;

    /// <summary>
    /// Called each time a new cut-in pops up (see SingleCutInObject.Show).
    /// </summary>
    [NonSerialized] public Action animationHideCallback;

    private BattleCharacter selfCharacter;
    /// <summary>
    /// Index 0 is the one removed first when the stack is full.
    /// </summary>
    private List<SingleCutInObject> showingCutIns = new List<SingleCutInObject>();

    /// <summary>
    /// Sets the character of this client, whose actions are shown on the left.
    /// </summary>
    public void Initial(BattleCharacter me, Action onCutInPopUp)
    {
        selfCharacter = me;
        animationHideCallback = onCutInPopUp;

        // Entries that Unity has already destroyed compare equal to null and are skipped.
        foreach (SingleCutInObject cutIn in showingCutIns)
        {
            if (cutIn != null)
            {
                cutIn.StopAllCoroutines();
                Destroy(cutIn.gameObject);
            }
        }
        showingCutIns.Clear();
        cutInTemplate.gameObject.SetActive(false);
    }

    public void AddCutIn(CutInDA cmd, BattleCharacter caster, BattleCharacter reciever)
    {
        if (!container.activeSelf)
        {
            Show();
        }

        // Example with maxCutInCount 3 and three cut-ins showing: the first is stopped and
        // removed, two remain, and the new one makes three again. The Count > 0 test ends the loop
        // when the limit is zero or less.
        while (showingCutIns.Count >= maxCutInCount && showingCutIns.Count > 0)
        {
            SingleCutInObject oldest = showingCutIns[0];
            oldest.StopAllCoroutines();
            SingleCutInObjectDestroy(oldest);
        }
        // Only the cut-ins that stay are shifted, because the new one is added after this loop.
        foreach (SingleCutInObject showing in showingCutIns)
        {
            showing.MoveUp();
        }

        bool isSelfCaster = IsSelf(caster);
        // The template stays inactive, so each clone is created inactive and is only turned on
        // once it is named.
        cutInTemplate.gameObject.SetActive(false);

        SingleCutInObject cutIn = Instantiate(cutInTemplate, cutInRoot);
        cutIn.name = "CutIn_" + cmd.cutInType + "_" + cmd.dataId;
        cutIn.gameObject.SetActive(true);
        cutIn.transform.SetAsLastSibling();
        cutIn.SetContent(GetCutInText(cmd, caster, reciever, isSelfCaster), GetCutInIcon(cmd, isSelfCaster), cmd.cutInType, isSelfCaster, this);

        showingCutIns.Add(cutIn);
        cutIn.Show(showSeconds);
    }

    /// <summary>
    /// A cut-in has closed: remove it once its close animation is over.
    /// </summary>
    public void SingleCutInObjectDestroy(SingleCutInObject cutIn)
    {
        // Remove returns false for a cut-in no longer in the list, so a second call for the same
        // cut-in neither destroys it again nor hides the panel.
        if (!showingCutIns.Remove(cutIn))
        {
            return;
        }
        Destroy(cutIn.gameObject, closeSeconds);

        if (showingCutIns.Count == 0)
        {
            Hide();
        }
    }

    private bool IsSelf(BattleCharacter character)
    {
        if (character == null)
        {
            return false;
        }
        // A self character that has been set takes precedence. Without one, the player index is
        // compared with this client's index, and the result is false when no DisplayerHandler
        // exists.
        if (selfCharacter != null)
        {
            return character == selfCharacter;
        }
        return DisplayerHandler.Instance != null && character.playerBaseData.playerIndex == DisplayerHandler.Instance.thisClientIndex;
    }

    private string GetCutInText(CutInDA cmd, BattleCharacter caster, BattleCharacter reciever, bool isSelfCaster)
    {
        string name = GetDataName(cmd, isSelfCaster);
        // Reminders and cut-ins without a caster show the bare name, with no caster, level or
        // receiver.
        if (cmd.cutInType == ECutInType.Reminder || caster == null)
        {
            return name;
        }

        // Example: caster A is self, level 2, and receiver B is another player. The text is
        // "<color=ally>A</color> : name Lv2 > <color=enemy>B</color>", with the colors taken from
        // GameDefinitions. Levels of 1 or less add nothing, and neither does a receiver equal to
        // the caster.
        string text = ColorName(caster, isSelfCaster) + " : " + name;
        if (cmd.level > 1)
        {
            text += " Lv" + cmd.level;
        }
        if (reciever != null && reciever != caster)
        {
            text += " > " + ColorName(reciever, IsSelf(reciever));
        }
        return text;
    }

    private string ColorName(BattleCharacter character, bool isSelf)
    {
        string color = isSelf ? GameDefinitions.Instance.Ally_Name_Color : GameDefinitions.Instance.Enemy_Name_Color;
        return "<color=" + color + ">" + character.playerBaseData.info.playerAccountName + "</color>";
    }

    private string GetDataName(CutInDA cmd, bool isSelfCaster)
    {
        switch (cmd.cutInType)
        {
            case ECutInType.Wonder:
                return GetLocalization(WONDER_NAME_CATEGORY, cmd.dataId);
            case ECutInType.Reminder:
                return GetLocalization(REMINDER_CATEGORY, cmd.dataId);
            case ECutInType.SecretCard:
                // Another player's secret card shows only the generic "Secret" entry; its caster
                // sees the real card name.
                if (!isSelfCaster)
                {
                    return GetLocalization(HISTORY_CATEGORY, "Secret");
                }
                return GetCardName(cmd.dataId);
            default:
                return GetCardName(cmd.dataId);
        }
    }

    private Sprite GetCutInIcon(CutInDA cmd, bool isSelfCaster)
    {
        switch (cmd.cutInType)
        {
            case ECutInType.Wonder:
                return StaticDataGetter.LoadWonderIcon(WonderExcelManager.Instance.GetDataByID(cmd.dataId).iconName);
            case ECutInType.Reminder:
                return null;
            case ECutInType.SecretCard:
                if (!isSelfCaster)
                {
                    return null;
                }
                // int.Parse throws on a non-numeric dataId here, while GetCardName falls back to
                // the raw id.
                return StaticDataGetter.LoadUICardSprite(BaseCardExcelManager.Instance.GetDataByID(int.Parse(cmd.dataId)).imageName);
            default:
                return StaticDataGetter.LoadUICardSprite(BaseCardExcelManager.Instance.GetDataByID(int.Parse(cmd.dataId)).imageName);
        }
    }

    private static string GetCardName(string dataId)
    {
        int cardId;
        // A dataId that is not a number, or a card id missing from the table, is shown as the raw
        // id.
        if (int.TryParse(dataId, out cardId))
        {
            BaseCardExcelEntity excel = BaseCardExcelManager.Instance.GetDataByID(cardId);
            if (excel != null)
            {
                return excel.cardName;
            }
        }
        return dataId;
    }

    private static string GetLocalization(string category, string id)
    {
        string text = Localizer.GetLocalization(category, id, false);
        // An empty or missing translation falls back to the id itself.
        return string.IsNullOrEmpty(text) ? id : text;
    }
}
