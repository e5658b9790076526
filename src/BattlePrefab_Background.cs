/*
 * Exposes a background prefab's camera and sprite renderer for the controller to fill.
 */
using UnityEngine;

public class BattlePrefab_Background : MonoBehaviour
{
    public Camera camera;
    public SpriteRenderer sprite;
}
