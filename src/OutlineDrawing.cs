/*
 * Builds a hidden child camera that renders only the Outline layer against transparent black and
 * hands it an outline material, whose width and color are kept in sync from this component.
 */
using UnityEngine;

public class OutlineDrawing : MonoBehaviour
{
	private Camera myCam;
	#region Fields
	public Camera TempCam;
    public Shader post_Outline;
    public Shader whiteShader;
	
    private Material post_Mat;
    private RenderTexture TempRT;

    [Range(0, 20)]
    public int outlineWidth = 10;
    public Color outlineColor = new Color32(252, 16, 133, 255);

    #endregion

    #region Methods
    void OnValidate()
    {
        // Edits made in the Inspector reach the material only after InitSecondCam has created it.
        if (post_Mat != null)
        {
            post_Mat.SetInt("_OutlineWidth", outlineWidth);
            post_Mat.SetColor("_OutlineColor", outlineColor);
        }
    }

	
	void Awake()
	{
		myCam = GetComponent<Camera>();
	}

	void Start()
	{
	}

	public void InitSecondCam()
	{
		if (TempCam != null)
		{
			Destroy(TempCam.gameObject);
		}
		TempCam = new GameObject().AddComponent<Camera>();
		TempCam.name = "TempCam";
		TempCam.gameObject.AddComponent<TestOutline>();
		TempCam.transform.parent = transform;
        post_Mat = new Material(post_Outline);
		// CopyFrom overwrites all camera settings, so the overrides below must follow it.
		TempCam.CopyFrom(myCam);
		TempCam.clearFlags = CameraClearFlags.Color;
		TempCam.backgroundColor = new Color(0, 0, 0, 0);
		TempCam.cullingMask = (1 << LayerMask.NameToLayer("Outline"));
		TempCam.depth = 3f;
		TempCam.GetComponent<TestOutline>().Init(post_Mat);
        // A disabled camera does not render on its own each frame.
        TempCam.enabled = false;

        post_Mat.SetInt("_OutlineWidth", outlineWidth);
        post_Mat.SetColor("_OutlineColor", outlineColor);
    }

    public void ClearOutline()
    {
        if (TempCam != null)
        {
            Destroy(TempCam.gameObject);
        }
    }
	#endregion // Methods
}
