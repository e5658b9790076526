/*
 * Implements an editor tab whose real click on a slot clears that slot's data, moves it to the
 * empty-slot layer and removes it from the map's index data.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapEditorTab_ClearSlot : MapEditorTabBase
{
    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();
    }

    public override void OnClick_MapGridSlot(MapSlotBehavior slot, bool shouldExecuteFunction)
    {
        base.OnClick_MapGridSlot(slot, shouldExecuteFunction);
        // Without this flag (tab change or map rebuild), only the base handling runs. The slot
        // stays on a clickable layer, so it can be painted again later.
        if (shouldExecuteFunction)
        {
            slot.SetData(null, null);
            slot.gameObject.SetLayerRecursively_Dorvimex(GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlotEmpty));
            MapEditor.Instance.mapData.RemoveMapSlot_ToMapIndexData(slot.x, slot.y);
        }
    }
}
