/*
 * Wraps a start-point marker object with grid coordinates, and shows selection by colouring its
 * mesh red or black.
 */
using UnityEngine;

public class StartPointIndicator
{
    public GameObject startPointGO;
    public int x;
    public int y;

    /// <summary>
    /// The constructor resets the object's scale, places it at world (1, 1, 1) and starts it
    /// unselected. startPointGO needs a MeshRenderer for the colour calls.
    /// </summary>
    public StartPointIndicator(int x, int y, GameObject startPointGO)
    {
        this.x = x;
        this.y = y;
        this.startPointGO = startPointGO;
        this.startPointGO.transform.localScale = Vector3.one;
        this.startPointGO.transform.position = Vector3.one;
        this.Unselect();
    }

    public void Select()
    {
        startPointGO.GetComponent<MeshRenderer>().material.color = Color.red;
    }
    public void Unselect()
    {
        startPointGO.GetComponent<MeshRenderer>().material.color = Color.black;
    }
}
