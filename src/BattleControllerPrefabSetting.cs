/*
 * Holds a battle prefab's scene anchors, set in the editor, and copies each of them onto a client
 * battle controller.
 */
using UnityEngine;

public class BattleControllerPrefabSetting : MonoBehaviour
{
    public GameObject container;
    public Transform transMapSlots;
    public Transform transPlayers;
    public Transform transNPC;
    public Transform transSundry;
    public Transform transInput;
    public Transform transCamera;
    public BattlePrefab_Plane transBattlePlane;
    public BattlePrefab_Background transBackground;

    /// <summary>
    /// Copies references only, so the controller and this component point at the same objects;
    /// battleCamera is not set here, because Init fills it from InitCamera.
    /// </summary>
    public void CopyToBattleController(ClientBattleControllerBase controller)
    {
        controller.container = container;
        controller.transBattlePlane = transBattlePlane;
        controller.transMapSlots = transMapSlots;
        controller.transPlayers = transPlayers;
        controller.transNPC = transNPC;
        controller.transSundry = transSundry;
        controller.transInput = transInput;
        controller.transCamera = transCamera;
        controller.transBackground = transBackground;
    }
}
