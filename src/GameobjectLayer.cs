using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layer numbers and layer masks of the battle layers.
/// </summary>
public static class GameobjectLayer
{
    /// <summary>
    /// The layer number, for GameObject.layer.
    /// </summary>
    public static int GetLayerIndex(LayerIndex layer)
    {
        int index = LayerMask.NameToLayer(layer.ToString());
        // If no layer has the enum's name, the enum's numeric value is used as the layer number.
        return index >= 0 ? index : (int)layer;
    }

    /// <summary>
    /// The mask of one layer, for raycasts and culling masks.
    /// </summary>
    public static int GetSingleLayerIndex(LayerIndex layer)
    {
        // Example: layer 8 gives mask 256.
        return 1 << GetLayerIndex(layer);
    }

    /// <summary>
    /// The mask of several layers.
    /// </summary>
    public static int GetMultiLayerIndex(List<LayerIndex> layers)
    {
        // An empty list gives mask 0, which matches no layer.
        int mask = 0;
        foreach (LayerIndex layer in layers)
        {
            mask |= GetSingleLayerIndex(layer);
        }
        return mask;
    }
}
