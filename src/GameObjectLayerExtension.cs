using UnityEngine;

public static class GameObjectLayerExtension
{
    /// <summary>
    /// Puts an object and everything under it on a layer.
    /// </summary>
    public static void SetLayerRecursively_Dorvimex(this GameObject gameObject, int layer)
    {
        // Also returns on a destroyed object, since Unity's == null treats it as null.
        if (gameObject == null)
        {
            return;
        }

        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            SetLayerRecursively_Dorvimex(child.gameObject, layer);
        }
    }
}
