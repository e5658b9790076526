using UnityEngine;

/// <summary>
/// Post effect of the outline camera made by OutlineDrawing: draws the outline material over its picture.
/// </summary>
public class TestOutline : MonoBehaviour
{
    /// <summary>
    /// The outline is drawn on the camera's image, which this build does not draw: the material is not kept.
    /// </summary>
    public void Init(Material postMaterial)
    {
    }
}
