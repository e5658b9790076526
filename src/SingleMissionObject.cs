/*
 * Base row type whose refreshData hook does nothing unless overridden.
 */
using UnityEngine;

public class SingleMissionObject : MonoBehaviour {

    public virtual void refreshData()
    {

    }
}
