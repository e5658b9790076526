/*
 * Implements an editor tab that lists the known slot effect types in a dropdown and paints the
 * chosen effect onto a slot when it is clicked. The dropdown's short names are turned back into
 * types by adding the namespace and prefix again. Each painted slot gets its own clone of the
 * effect from the shared table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using FenleLin;

public class MapEditorTab_PaintSlot : MapEditorTabBase
{
    public Dropdown slotEffectDropdown;
    public const string MAPSLOTEFFECT_CLASS_NAMESPACE = "FenleLin.";
    public const string MAPSLOTEFFECT_CLASS_PREFIX = "MapSlotEffect_";
    /// <summary>
    /// The dropdown text is rebuilt into a full type name, such as "FenleLin.MapSlotEffect_" +
    /// word. This round trip only works for effect types in the FenleLin namespace whose names
    /// start with the prefix.
    /// </summary>
    private MapSlotEffectBase currentMapSlotType
    {
        get
        {
            string word = slotEffectDropdown.options[slotEffectDropdown.value].text;
            string fullTypePath = MAPSLOTEFFECT_CLASS_NAMESPACE + MAPSLOTEFFECT_CLASS_PREFIX + word;
            MapSlotEffectBase type = MapSlotEffectGetter.Instance.mapTypeEffectsTable[Type.GetType(fullTypePath)];
            return type;
        }
    }

	protected override void init ()
    {
        base.init();
        List<string> options = new List<string>();
        foreach (Type t in MapSlotEffectGetter.Instance.mapTypeEffectsTable.Keys)
        {
            string word = t.Name;
            // The prefix is stripped for display. A type named MapSlotEffect_X is listed as "X".
            if (word.StartsWith(MAPSLOTEFFECT_CLASS_PREFIX))
                word = word.Substring(MAPSLOTEFFECT_CLASS_PREFIX.Length);
            options.Add(word);
        }
        slotEffectDropdown.AddOptions(options);
    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();
    }

    public override void OnClick_MapGridSlot(MapSlotBehavior slot, bool shouldExecuteFunction)
    {
        base.OnClick_MapGridSlot(slot, shouldExecuteFunction);
        if (shouldExecuteFunction)
        {
            // The table's effect is cloned, so slots never share one effect object.
            MapGridSlot t = new MapGridSlot(slot.x, slot.y, currentMapSlotType.Clone());
            slot.SetData(t, null);
            // Moves the slot onto the filled-slot layer and records it in the map's index data,
            // mirroring what the clear tab undoes.
            slot.gameObject.SetLayerRecursively_Dorvimex(GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlot));
            MapEditor.Instance.mapData.AddMapSlot_ToMapIndexData(t);
        }
    }
}
