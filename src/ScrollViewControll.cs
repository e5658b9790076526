/*
 * Switches every ScrollRect in an inspector-assigned list at once. One pair of methods turns
 * vertical scrolling on or off; the other enables or disables the ScrollRect components
 * themselves. An empty list makes every method do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewControll : MonoBehaviour {
    public List<ScrollRect> scrollRectList = new List<ScrollRect>();
    
    public void SetVerticalTrue()
    {
        foreach (ScrollRect rc in scrollRectList)
        {
            rc.vertical = true;
        }
    }

    /// <summary>
    /// Only the vertical flag changes; horizontal scrolling and the component's enabled state stay
    /// as they are.
    /// </summary>
    public void SetVerticalFalse()
    {
        foreach (ScrollRect rc in scrollRectList)
        {
            rc.vertical = false;
        }
    }

    public void SetAllTrue()
    {
        foreach(ScrollRect rc in scrollRectList)
        {
            rc.enabled = true;
        }
    }
    /// <summary>
    /// Disabling the component stops all scroll handling, not just vertical scrolling.
    /// </summary>
    public void SetAllFalse()
    {
        foreach (ScrollRect rc in scrollRectList)
        {
            rc.enabled = false;
        }
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
