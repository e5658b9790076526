/*
 * Defines an exception that reports a handler's runtime type and a reason, and a static class
 * holding the battle grid spacing, the mapping from grid slots to world positions, and shared UI
 * colors and effect names. The exception builds its message on demand from the two strings
 * captured at construction.
 */
using UnityEngine;

public class BattleDisplayException : System.Exception
{
    string handlerType;
    string reason = string.Empty;

    public BattleDisplayException(IDAHandlerBase handler, string reason)
    {
        // A null handler is recorded as the text "NULL" so the message can still be built.
        if (handler != null)
            this.handlerType = handler.GetType().ToString();
        else
            this.handlerType = "NULL";
        this.reason = reason;
    }

    public override string Message
    {
        get
        {
            // Message is overridden outright, so the text shown is always this formatted pair and
            // not any base message.
            return string.Format("BattleDisplayException: type={0}, reason={1}", handlerType, reason);
        }
    }
}

public static class BattleDisplayUtilities
{
    public const float SLOT_DISTANCE = 10;

    /// <summary>
    /// Grid x maps to world X and grid y to world Z, on the ground plane at height 0; slot (2, 3)
    /// gives (20, 0, 30).
    /// </summary>
    public static Vector3 getPositionByGridSlot(int x, int y) 
    {
        return new Vector3(x * SLOT_DISTANCE, 0, y * SLOT_DISTANCE);
    }

    /// <summary>
    /// Color32 bytes convert to 0–1 float Colors; these fields are static but not readonly, so an
    /// assignment anywhere changes the value for every later reader.
    /// </summary>
    public static Color DAMAGE_COLOR = new Color32(255, 66, 66, 255);
    public static Color HEAL_COLOR = new Color32(66, 255, 97, 255);
    public static Color MANA_COLOR = new Color32(102, 255, 255, 255);
    public static Color RESULT_ELO_PLUS = new Color32(66, 255, 97, 255);
    public static Color RESULT_ELO_MINUS = new Color32(255, 66, 66, 255);

    public static Color TAB_ACTIVE = Color.white;
    public static Color TAB_INACTIVE = new Color32(59, 199, 218, 255);

    public static Color LEGEND_COLOR = new Color32(255, 183, 53, 255);
    public static Color EPIC_COLOR = new Color32(221, 187, 241, 255);
    public static Color RARE_COLOR = new Color32(79, 160, 228, 255);
    public static Color NORMAL_COLOR = new Color32(114, 227, 185, 255);
    public static Color LEGEND_LV_COLOR = new Color32(255, 231, 96, 255);
    public static Color EPIC_LV_COLOR = new Color32(221, 187, 241, 255);
    public static Color RARE_LV_COLOR = new Color32(136, 202, 249, 255);
    public static Color NORMAL_LV_COLOR = new Color32(169, 246, 217, 255);

    /// <summary>
    /// Alpha 153 is 0.6 opacity, so these two slot highlight colors are partly transparent.
    /// </summary>
    public static Color BATTLESLOT_DISTANCE = new Color32(13, 167, 255, 153);
    public static Color BATTLESLOT_AREA = new Color32(255, 13, 24, 153);

    public static string LEGEND_CARD_EFFECT = "CardBackLegend";
    public static string EPIC_CARD_EFFECT = "CardBackEpic";

    public static Color BATTLE_INFO_ALLY_COLOR = new Color32(0, 208, 59, 255);
    public static Color BATTLE_INFO_RIVAL_COLOR = new Color32(255, 0, 166, 255);

    public static Color BATTLE_ALLY_HP_PANEL = new Color32(0, 118, 52, 255);
    public static Color BATTLE_ALLY_HP_BAR = new Color32(167, 255, 195, 255);
    public static Color BATTLE_ALLY_HP_NAME = new Color32(86, 216, 129, 255);
    public static Color BATTLE_RIVAL_HP_PANEL = new Color32(192, 16, 130, 255);
    public static Color BATTLE_RIVAL_HP_BAR = new Color32(255, 201, 236, 255);
    public static Color BATTLE_RIVAL_HP_NAME = new Color32(255, 105, 203, 255);
}
