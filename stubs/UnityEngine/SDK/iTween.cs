// Stand-in for the iTween tweening library: no tween ever runs here, so stopping one has nothing to stop.
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static void Stop(GameObject target) { }
}
