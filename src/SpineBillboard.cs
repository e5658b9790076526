/*
 * Each frame copies the main camera's local rotation to this object; with isFlip it negates pitch
 * and turns yaw by 180, so (30, 45, 0) becomes (−30, 225, 0).
 */
using UnityEngine;

public class SpineBillboard : MonoBehaviour
{
    public bool isFlip = false;

	// Update is called once per frame
	void Update ()
    {
        FaceToCamera();
	}

    public void FaceToCamera()
    {
        if (Camera.main != null)
        {
            if (isFlip)
            {
                // Both sides use local angles, so the match holds in world space only when neither
                // parent is rotated.
                transform.localEulerAngles = new Vector3(Camera.main.transform.localEulerAngles.x * -1,
                Camera.main.transform.localEulerAngles.y + 180,
                Camera.main.transform.localEulerAngles.z);
            }
            else
            {
                transform.localEulerAngles = new Vector3(Camera.main.transform.localEulerAngles.x,
                Camera.main.transform.localEulerAngles.y,
                Camera.main.transform.localEulerAngles.z);
            }
        }
    }
}
