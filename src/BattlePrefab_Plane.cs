/*
 * Exposes the battle plane's billboard and sprite renderer, which are set per arena.
 */
using UnityEngine;

public class BattlePrefab_Plane : MonoBehaviour
{
    public SpineBillboard spineBillboard;
    public SpriteRenderer sprite;
}
