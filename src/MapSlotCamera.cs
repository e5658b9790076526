/*
 * Sets MapSlotCam up as a copy of this camera that draws only three map layers without clearing,
 * one depth step lower so it renders before this camera.
 */
using UnityEngine;

public class MapSlotCamera : MonoBehaviour
{
    private Camera myCam;
    public Camera MapSlotCam;

	void Awake ()
    {
        myCam = GetComponent<Camera>();
    }

    void Start()
    {
    }

    public void InitSecondCam()
    {
        MapSlotCam.CopyFrom(myCam);
        MapSlotCam.clearFlags = CameraClearFlags.Nothing;
        MapSlotCam.depth -= 1;
        MapSlotCam.cullingMask = 1 << LayerMask.NameToLayer("BattleWonders") | 1 << LayerMask.NameToLayer("BattleMapSlotEmpty") | 1 << LayerMask.NameToLayer("BattleMapSlot");
    }
}
