using FenleLin;
using UnityEngine;

/// <summary>
/// Map editor: the mark of one start point on the map. It stands on the start point's slot, turned to its start
/// direction; the start point picked in the slot select tab is highlighted.
/// </summary>
public class Editor_StartPointBeha : FenleLinObject
{
    private static readonly Color HIGHLIGHT_COLOR = Color.red;

    // index of the start point in mapData.startPoints
    public int index;
    public StartPointData data;

    [SerializeField]
    private MeshRenderer markRenderer;

    /// <summary>
    /// Black until SetColor is called.
    /// </summary>
    private Color normalColor = Color.black;
    private bool isHighlight = false;

    public void SetData(int index, StartPointData data)
    {
        this.index = index;
        this.data = data;
        // For example index 3 gives "StartPoint_3".
        this.gameObject.name = "StartPoint_" + index.ToString();

        SetToFenleLinPosition(data.x, data.y);
        // The mark is turned after it is placed on the slot.
        SetRotation(data.startDirection);
    }

    public void SetColor(Color color)
    {
        normalColor = color;
        RefreshColor();
    }

    public void SetHighlight(bool isHighlight)
    {
        this.isHighlight = isHighlight;
        RefreshColor();
    }

    private void RefreshColor()
    {
        if (markRenderer != null)
        {
            // The highlight wins over the normal color. SetColor during a highlight keeps the mark
            // red but remembers the color for when the highlight ends. Renderer.material gives
            // this mark its own material, so other marks keep their colors.
            markRenderer.material.color = isHighlight ? HIGHLIGHT_COLOR : normalColor;
        }
    }
}
