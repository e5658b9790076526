/*
 * Records one battle event for display: caster and receiver, the card used, skill or card gained,
 * the map slot and damage, with a show flag for each. Clone copies it shallowly, deep-copies only
 * the triggering wonder, and marks the copy as a recovered description with an empty action name.
 */
using FenleLin;


public class BattleHistory
{
    public PlayerBase caster;
    public bool showCaster;
    public PlayerBase receiver;
    public bool showReceiver;
    public NPCBase triggerNPC;
    public AbstractRichCardBase use_card;
    public AbstractRichCardBase skill;
    public AbstractRichCardBase get_card;
    public MapGridSlot slot;
    public bool showSlot;
    public DamageData damage;
    public int turn;
    /// <summary>
    /// These stay -1 until set, and each GetDAHistorys method fills only the index fields it needs.
    /// </summary>
    public int casterIndex = -1;
    public int receiverIndex = -1;
    public int slot_x = -1;
    public int slot_y = -1;
    public bool isClear;
    public WonderSundry triggerWonder;

    public bool isSub = false;

    public bool isAdd = true;

    public string DAname;

    public bool isRecoverDecribe = false;

    public string specialCase;
    public BattleHistory Clone()
    {
        BattleHistory tempResult = (BattleHistory)this.MemberwiseClone();

        if (triggerWonder != null)
        {
            tempResult.triggerWonder = (WonderSundry)this.triggerWonder.Clone();
        }
        tempResult.isRecoverDecribe = true;
        tempResult.DAname = string.Empty;

        return tempResult;
    }



    public BattleHistory()
    {

    }


}
