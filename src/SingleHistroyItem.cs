/*
 * Fills one row of the battle history panel from a BattleHistory record. SetData shows or hides
 * each icon group (caster, receiver, card, skill, slot, NPC, wonder) and, in that same order,
 * appends localized names to a list of format arguments. Special cases then override some of those
 * choices, and the list is fed to a localized format string to build the description.
 * Sub-histories ride along with the row: SetData clears them and InsertSub appends one. Both end
 * in ShowSub, which grows a pool of sub rows from the template and stretches this row's height to
 * fit them.
 */
using FenleLin;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.SevenSouls.Utilities.Localization;

public class SingleHistroyItem : MonoBehaviour
{
    public BattleHistory history;

    /// <summary>
    /// Prefab cloned by ShowSub for each sub row; it must carry a SingleSubHistroyItem component,
    /// since GetComponent reads it right after Instantiate.
    /// </summary>
    public GameObject template;
    public Transform container;
    public Sprite my_frame;
    public Sprite en_frame;
    public Sprite gray_BG;
    public Sprite red_BG;
    public Sprite secret_sp;

    public Image item_background;

    public GameObject caster_OB;
    public Image caster_background;
    public Image caster_Icon;

    public GameObject card_OB;
    public Image card_background;
    public Image card_Icon;

    public GameObject skill_OB;
    public Image skill_background;
    public Image skill_Icon;

    public GameObject npc_OB;
    public Image npc_background;
    public Image npc_Icon;

    public GameObject slot_OB;
    public Image slot_BG;
    public Image slot_Icon;

    public GameObject wonder_OB;
    public Image wonder_BG;
    public Image wonder_Icon;

    public GameObject receiver_OB;
    public Image receiver_background;
    public Image receiver_Icon;

    public Text describe_text;

    public GameObject miniArrow;

    public LayoutElement layoutElement;

    [SerializeField]
    public List<BattleHistory> sub_history = new List<BattleHistory>();

    /// <summary>
    /// Pool of created sub rows, only ever grown; entries beyond sub_history.Count are kept but
    /// hidden.
    /// </summary>
    public List<SingleSubHistroyItem> sub_items = new List<SingleSubHistroyItem>();

    public void SetData(BattleHistory history)
    {
        // The row can be filled again with another record, so old sub entries are dropped here and
        // the ShowSub call at the end hides their rows.
        sub_history.Clear();

        // Collects the format arguments from index 4 on, added in branch order (card, skill, slot,
        // gained card, NPC, wonder, special case), so which placeholder holds which name depends
        // on the branches that ran.
        List<object> DAParameter = new List<object>() { };

        Dictionary<string, string> localization = Localizer.getLocalizationInCategory("BattleHistoryDescribe");

        if (history.showCaster)
        {
            // With no caster the null-conditional yields null, the comparison is false and the
            // enemy frame is used.
            if (history.caster?.playerIndex == DisplayerHandler.Instance.thisClientIndex)
            {
                caster_background.sprite = my_frame;
            }
            else
            {
                caster_background.sprite = en_frame;
            }
            caster_Icon.sprite = StaticDataGetter.LoadUICardSprite(history.caster?.characterCard.cardBaseExcel.imageName);
            caster_background.gameObject.SetActive(true);
            caster_Icon.gameObject.SetActive(true);
            caster_Icon.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            caster_background.gameObject.SetActive(false);
            caster_Icon.gameObject.SetActive(false);
            caster_Icon.transform.parent.gameObject.SetActive(false);
        }
        

        // Both a receiver and the showReceiver flag are needed; the frame color again depends on
        // whether the receiver is the local client.
        if (history.receiver != null && history.showReceiver)
        {
            if (history.receiver.playerIndex == DisplayerHandler.Instance.thisClientIndex)
            {
                receiver_background.sprite = my_frame;
            }
            else
            {
                receiver_background.sprite = en_frame;
            }
            receiver_Icon.sprite = StaticDataGetter.LoadUICardSprite(history.receiver.characterCard.cardBaseExcel.imageName);
            receiver_OB.SetActive(true);
        }
        else
        {
            receiver_OB.SetActive(false);
        }


        if (history.use_card != null)
        {
            if(history.use_card.cardBaseExcel.rarityType != CardRarityType.other)
            {
                // A secret card played by the other player is masked: the secret backing is shown,
                // its art is hidden, and a localized word (default "a secret") replaces its name.
                // This reads caster without a null check, so a history with a used card needs a
                // caster.
                if (history.caster.playerIndex != DisplayerHandler.Instance.thisClientIndex && history.use_card.cardBaseExcel.cardFuncType == ECardFuncType.Secret)
                {
                    card_background.sprite = secret_sp;
                    card_Icon.gameObject.SetActive(false);
                    string s = "a secret";
                    if (localization.ContainsKey("Secret"))
                    {
                        s = localization["Secret"];
                    }
                    DAParameter.Add(s);
                }
                else
                {
                    card_background.sprite = StaticDataGetter.LoadCardBack(history.use_card.cardBaseExcel.rarityType.ToString());
                    card_Icon.sprite = StaticDataGetter.LoadUICardSprite(history.use_card.cardBaseExcel.imageName);
                    card_Icon.gameObject.SetActive(true);
                    DAParameter.Add(history.use_card.cardBaseExcel.cardName);
                }
                card_OB.SetActive(true);
            }
            else
            {
                // Cards of rarity "other" keep whatever background sprite the card group already
                // has and only swap the art.
                card_Icon.sprite = StaticDataGetter.LoadUICardSprite(history.use_card.cardBaseExcel.imageName);
                DAParameter.Add(history.use_card.cardBaseExcel.cardName);
                card_OB.SetActive(true);
            }

            // Runs after the receiver block so that, for the CallUpGod card, it hides the receiver
            // group shown above.
            if (history.use_card.cardBaseExcel.ID == GameDefinitions.Instance.CARD_ID_CallUpGod)
            {
                receiver_OB.SetActive(false);
            }
        }
        else
        {
            card_OB.SetActive(false);
        }

        if (history.skill != null)
        {
            // The icon comes from the caster's character card, not from the skill record; only the
            // name comes from the skill.
            skill_Icon.sprite = StaticDataGetter.LoadActiveSkillIcon(history.caster.characterCard.charCardExcel.activeSkillIconName);
            DAParameter.Add(history.skill.cardBaseExcel.cardName);
            skill_OB.SetActive(true);
        }
        else
        {
            skill_OB.SetActive(false);
        }


        if (history.slot != null && history.showSlot)
        {
            // The map slot row is looked up by the runtime class name of the slot's effect, and
            // its backing is always the normal-rarity card back.
            MapSlotExcelEntity mapSlotExcelEntity = MapSlotExcelManager.Instance.GetDataByID(history.slot.slotEffect.GetType().Name);

            
            slot_BG.sprite = StaticDataGetter.LoadCardBack( CardRarityType.normal.ToString() );

            slot_Icon.sprite = StaticDataGetter.LoadSlotSprite( mapSlotExcelEntity.textureName );
            

            DAParameter.Add(mapSlotExcelEntity.slotName);
            slot_OB.SetActive(true);
        }
        else
        {
            slot_OB.SetActive(false);
        }

        if (history.get_card != null)
        {
            // The gained card adds only a name argument; it has no icon group of its own.
            DAParameter.Add(history.get_card.cardBaseExcel.cardName);
        }

        if (history.triggerNPC != null)
        {
            string NPCIndex = string.Empty;
            // Non-god NPCs are keyed by their NPC type name; gods are keyed by the godType of
            // GodNPCBase instead, so a God-typed NPC must derive from that class.
            if (history.triggerNPC.GetNPCType() != ENPCType.God)
            {
                NPCIndex = history.triggerNPC.GetNPCType().ToString();
            }
            else
            {
                NPCIndex = (history.triggerNPC as GodNPCBase).godType.ToString();
            }

            NPCExcelEntity npcExcelEntity = NPCExcelManager.Instance.GetDataByID(NPCIndex);
            npc_Icon.sprite = StaticDataGetter.LoadUICardSprite(npcExcelEntity.iconName);
            npc_OB.SetActive(true);
            DAParameter.Add(npcExcelEntity.npcName);
        }
        else if (history.damage != null)
        {
            // Spirit or demon damage without a shown caster gets a fixed angel or demon portrait
            // but adds no name argument.
            if (history.damage.damageSource == EDamageSourceType.Spirit && !history.showCaster)
            {
                npc_Icon.sprite = StaticDataGetter.LoadUICardSprite("GodAngel");
                npc_OB.SetActive(true);
            }
            else if (history.damage.damageSource == EDamageSourceType.Demon && !history.showCaster)
            {
                npc_Icon.sprite = StaticDataGetter.LoadUICardSprite("GodDemon");
                npc_OB.SetActive(true);
            }
            else
            {
                npc_OB.SetActive(false);
            }
        }
        else
        {
            npc_OB.SetActive(false);
        }

        if (history.triggerWonder != null && history.triggerWonder.wonderType != EWonderType.Empty)
        {
            string wonder_index = history.triggerWonder.wonderType.ToString();
            // The wonder backing tells the local player's wonders from the rival's.
            if(history.triggerWonder.ownerPlayer == DisplayerHandler.Instance.thisClientIndex)
            {
                wonder_BG.sprite = StaticDataGetter.LoadWonderIcon("PlayerWonder");
            }
            else
            {
                wonder_BG.sprite = StaticDataGetter.LoadWonderIcon("RivalWonder");
            }
            wonder_Icon.sprite = StaticDataGetter.LoadWonderIcon(wonder_index);
            wonder_OB.SetActive(true);
            Dictionary<string, string> wonderLocalization = Localizer.getLocalizationInCategory("BattleWonderBuild");
            string wonder_name = wonderLocalization[history.triggerWonder.wonderType.ToString()];
            DAParameter.Add(wonder_name);
        }
        else
        {
            wonder_OB.SetActive(false);
        }

        if (history.triggerWonder != null && history.triggerWonder.wonderType != EWonderType.Empty)
        {
            Dictionary<string, string> wonderLocalization = Localizer.getLocalizationInCategory("BattleWonderBuild");
            string wonder_name = wonderLocalization[history.triggerWonder.wonderType.ToString()];
            DAParameter.Add(wonder_name);
        }
        // Special cases run last so they override the sprites and visibility set above; the
        // TimeBomb variants and PrincessSarah_Ultimate also append a name argument after all the
        // others. A null specialCase passes this check and falls to the default branch.
        if (history.specialCase!=string.Empty)
        {
            switch (history.specialCase)
            {
                case "TimeBomb":
                case "PrincessSarah_TimeBombBuff":
                    card_Icon.sprite = StaticDataGetter.LoadUICardSprite(BaseCardExcelManager.Instance.GetDataByID(GameDefinitions.Instance.CARD_ID_TimeBomb).imageName);
                    card_background.sprite = StaticDataGetter.LoadCardBack(BaseCardExcelManager.Instance.GetDataByID(GameDefinitions.Instance.CARD_ID_TimeBomb).rarityType.ToString());
                    card_OB.SetActive(true);
                    caster_OB.SetActive(true);
                    DAParameter.Add(BaseCardExcelManager.Instance.GetDataByID(GameDefinitions.Instance.CARD_ID_TimeBomb).cardName);
                    break;

                case "PrincessSarah_Ultimate":
                    skill_Icon.sprite = StaticDataGetter.LoadActiveSkillIcon(DataWithIDManager<CharCardExtendExcelEntity, int>.Instance.GetDataByID(1131).activeSkillIconName);
                    DAParameter.Add(BaseCardExcelManager.Instance.GetDataByID(1131001).cardName);
                    skill_OB.SetActive(true);
                    card_OB.SetActive(false);
                    break;
                case "BabyKing_PassiveBuff":
                    caster_Icon.sprite = StaticDataGetter.LoadUICardSprite(BaseCardExcelManager.Instance.GetDataByID(1151).imageName);
                    caster_background.sprite = en_frame;
                    skill_Icon.sprite = StaticDataGetter.LoadActiveSkillIcon(DataWithIDManager<CharCardExtendExcelEntity, int>.Instance.GetDataByID(1151).passiveSkillIconName);
                    skill_OB.SetActive(true);
                    card_OB.SetActive(false);
                    break;
                case "Revenge":
                    card_Icon.sprite = StaticDataGetter.LoadUICardSprite(BaseCardExcelManager.Instance.GetDataByID(GameDefinitions.Instance.CARD_ID_Revenge).imageName);
                    card_OB.SetActive(true);
                    break;
                default:
                    break;
            }
        }

        string senderColor = string.Empty;
        string receiverColor = string.Empty;

        string ally_name_color = GameDefinitions.Instance.Ally_Name_Color;
        string enemy_name_color = GameDefinitions.Instance.Enemy_Name_Color;

        // The colors are passed as arguments 2 and 3 so the format string can tint the names; a
        // missing caster or receiver gets the enemy color.
        if (history.caster?.playerIndex == DisplayerHandler.Instance.thisClientIndex)
        {
            senderColor = ally_name_color;
        }
        else
        {
            senderColor = enemy_name_color;
        }
        if (history.receiver?.playerIndex == DisplayerHandler.Instance.thisClientIndex)
        {
            receiverColor = ally_name_color;
        }
        else
        {
            receiverColor = enemy_name_color;
        }

        string dAName = string.Empty;
        // Plain damage entries (ReceiveDamageDA) get no head sentence, only the damage text built
        // below; a DAname absent from the localization also leaves it empty.
        if (history.DAname != "ReceiveDamageDA" && history.DAname != null)
        {
            if (localization.ContainsKey(history.DAname))
            {
                dAName = localization[history.DAname];
            }
        }

        // The caster is read without a null check here, so every history reaching this point needs
        // one.
        string playerName = history.caster.info.playerAccountName;
        string receiveName = string.Empty;
        if (history.receiver != null)
        {
            receiveName = history.receiver.info.playerAccountName;
        }

        // When a wonder is involved, its localized name replaces the receiver's account name at
        // argument 1.
        if (history.triggerWonder != null && history.triggerWonder.wonderType != EWonderType.Empty)
        {
            Dictionary<string, string> wonderLocalization = Localizer.getLocalizationInCategory("BattleWonderBuild");
            receiveName = wonderLocalization[history.triggerWonder.wonderType.ToString()];
        }
        List<object> DAParam;

        // Fixed leading arguments: 0 caster name, 1 receiver name, 2 caster color, 3 receiver
        // color; DAParameter follows from index 4.
        DAParam = new List<object>() { playerName, receiveName, senderColor, receiverColor };
        DAParam.AddRange(DAParameter);
        if (history.damage != null)
        {
            // The sentence is chosen by key ReceiveDamageDA_Heal or ReceiveDamageDA_Damage, both
            // read by indexer and so required in the category. It is pre-formatted with four empty
            // strings so its {4} becomes the final value, e.g. a template "deals {4}" with value 7
            // gives "deals 7". After a non-empty head sentence it is placed on a new line behind
            // ", ".
            string health_or_damage = (history.damage.damageType == EDamageType.Heal)? "Heal" : "Damage";
            
            string damage_string = localization["ReceiveDamageDA_" + health_or_damage];

            damage_string = string.Format(damage_string, string.Empty, string.Empty, string.Empty, string.Empty, history.damage.getFinalValue());
            if(dAName != string.Empty)
            {
                damage_string = ", \n" + damage_string;
            }

            dAName += damage_string;
            
            

            // The value is also appended as the last argument of the outer format.
            DAParam.Add(history.damage.getFinalValue());
        }
        // string.Format throws when the template refers to an index beyond the collected
        // arguments; that case is logged with the argument list and the whole row is hidden.
        try
        {
            describe_text.text = string.Format(dAName, DAParam.ToArray());

            describe_text.gameObject.SetActive(true);
        }
        catch (Exception ex)
        {
            string str_list_string = string.Empty;
            foreach (var item in DAParam)
            {
                str_list_string += " " + item;
            }
            
            Debug.LogError(dAName + " " + str_list_string + " " + ex);
            
            describe_text.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        if (history.damage!=null)
        {
            // Red only when the local client takes non-heal damage; heals and damage to others
            // stay gray.
            if (history.damage.receiverIndex == DisplayerHandler.Instance.thisClientIndex && history.damage.damageType != EDamageType.Heal)
            {
                item_background.sprite = red_BG;
            }
            else
            {
                item_background.sprite = gray_BG;
            }
        }
        else
        {
            item_background.sprite = gray_BG;
        }

        // The arrow marks a target: a shown receiver, or a card played onto a slot or a wonder.
        if (history.showReceiver || (history.showSlot && history.use_card!=null) || (history.triggerWonder!=null && history.use_card!=null))
        {
            miniArrow.SetActive(true);
        }
        else
        {
            miniArrow.SetActive(false);
        }
        
        ShowSub();
    }

    /// <summary>
    /// Adds one sub entry without touching the main row's content, then relays out all sub rows.
    /// </summary>
    public void InsertSub(BattleHistory sub_his)
    {
        sub_history.Add(sub_his);
        ShowSub();
    }

    void ShowSub()
    {
        // The pool only grows: one new row is cloned per missing item, and none are destroyed.
        while(sub_items.Count < sub_history.Count)
        {
            GameObject new_item = Instantiate(template, container);
            sub_items.Add(new_item.GetComponent<SingleSubHistroyItem>());
        }

        for(int i = 0; i < sub_history.Count;i++)
        {
            sub_items[i].SetData(sub_history[i]);

            sub_items[i].gameObject.SetActive(true);
        }

        // Surplus pooled rows from an earlier, longer record are hidden rather than removed.
        for(int i = sub_history.Count; i < sub_items.Count; i++)
        {
            sub_items[i].gameObject.SetActive(false);
        }

        // Each sub row adds 50 units under a 128-unit base, e.g. three sub entries give a height
        // of 278; the width is kept.
        float height = sub_history.Count * 50;
        Vector2 original = transform.GetComponent<RectTransform>().sizeDelta;
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(original.x, 128 + height);
    }

}
