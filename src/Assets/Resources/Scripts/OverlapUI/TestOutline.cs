using UnityEngine;

/// <summary>
/// Post effect of the outline camera made by OutlineDrawing: draws the outline material over its picture.
/// </summary>
public class TestOutline : MonoBehaviour
{
    public Material outlineMaterial { get; private set; }

    public void Init(Material postMaterial)
    {
        outlineMaterial = postMaterial;
    }
}
