/*
 * Runs a horizontal carousel of character items. AddSprite lays items out one slot apart, and
 * LateUpdate scrolls and scales them while startSpin is true. SelectCharacter stops the spin and
 * steps every item left until the named child is near the centre, then reports it to matchPanel.
 * Speed and scale settings are read from matchPanel. The wrap distance in LateUpdate relies on
 * Initial having set spriteNum.
 */
using Dorvimex.Game.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinnerPanel : MonoBehaviour
{
    public float spinSpeed = 0;

    public RectTransform rect;
    /// <summary>
    /// Slot width between neighbouring items, set once in Awake; AddSprite and the wrap checks give
    /// wrong spacing if they run before Awake.
    /// </summary>
    public float spind_OB_width = 0;

    public MatchIsMakingPanel matchPanel;
    public RawImage rawImage;

    public float scale_ratio = 0;
    private int spriteNum = 0;

	// Use this for initialization
	void Awake ()
    {
        // 預先判斷旋轉區域寬度
        spind_OB_width = rect.rect.width - 127.1f;
    }

    public void Initial(int spriteNum)
    {
        this.spriteNum = spriteNum;
    }

    List<Transform> childPanel = new List<Transform>();
    
    Vector3 velocity = Vector3.zero;

    public bool startSpin = false;

    private void LateUpdate()
    {
        if (startSpin)
        {
            // 滾動、物件遠近距離縮放
            foreach (Transform trans in childPanel)
            {
                // Every item shares one velocity ref and eases toward a far-left target, so the
                // whole row drifts left; matchPanel.spinSpeed is the SmoothDamp smooth time.
                trans.localPosition = Vector3.SmoothDamp(trans.localPosition, new Vector3(-9999, 0, 0), ref velocity, matchPanel.spinSpeed);
                // Scale falls with distance from the centre: with scale_ratio 200, x 0 gives scale
                // 1 and x 200 gives 0.5.
                trans.localScale = Vector3.one * (matchPanel.scale_ratio / (matchPanel.scale_ratio + Mathf.Abs(trans.localPosition.x)));

                // Once an item is more than three slots left, it jumps right by spriteNum slots,
                // so the row cycles when spriteNum equals the item count.
                if (trans.localPosition.x < -spind_OB_width * 3)
                    trans.localPosition += new Vector3(spind_OB_width * spriteNum, 0, 0);
            }
        }
    }

    public void AddSprite(Transform trans)
    {
        childPanel.Add(trans);

        // 依照順序將物件依等差排列
        int lastIndex = (childPanel.Count - 2) < 0 ? 0 : (childPanel.Count - 2);
        // New items go one slot right of the previous item. For the first item lastIndex is 0,
        // which is the item itself, so it shifts one slot right of its own position.
        Vector3 defaultPos = childPanel[lastIndex].localPosition + new Vector3(spind_OB_width, 0, 0);
        trans.localPosition = defaultPos;
    }

    /// <summary>
    /// 走向圓框中心
    /// </summary>
    /// <param name="str"></param>
    public void SelectCharacter(string str)
    {
        // With a plain name, Find searches only direct children, so the item must already be
        // parented under this panel.
        child = transform.Find(str);

        // 是否可以在一執行時即找到
        if (null != child)
            StartCoroutine(SelectSprite());
        else
        {
            // 找不到物件需要等生成runtime找到之後再走過去
            gameObject.SetActive(true);
            // The object is activated first because a coroutine cannot start on an inactive
            // GameObject; the poll then retries every frame until the child exists.
            StartCoroutine(KeepFindChild(str));
        }
    }

    Transform child = null;

    IEnumerator SelectSprite()
    {
        startSpin = false;

        // The world position is saved and restored around the anchor change so the item keeps its
        // place on screen.
        Vector3 tmp = child.position;
        child.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        child.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        child.position = tmp;

        while (child.localPosition != Vector3.zero && Vector3.Distance(child.localPosition, Vector3.zero) > 10)
        {
            // 等待fixd update偵數
            yield return new WaitForFixedUpdate();

            // Lerp with 0.95 leaves 5% of the offset, so an item at x 1000 gives a step of 50. An
            // item left of centre gets the maximum step of 350, and Clamp keeps every step between
            // 3 and 350.
            Vector3 move_dis = Vector3.Lerp(child.localPosition, Vector3.zero, 0.95f);

            if (move_dis.x < 0)
                move_dis = new Vector3(350, 0, 0);
            float x_dis = Mathf.Clamp(move_dis.x, 3, 350);

            // 滾動、物件遠近距離縮放
            foreach (Transform trans in childPanel)
            {
                trans.localPosition -= new Vector3(x_dis, 0, 0);
                trans.localScale = Vector3.one * (matchPanel.scale_ratio / (matchPanel.scale_ratio + Mathf.Abs(trans.localPosition.x)));

                // This wrap uses childPanel.Count where LateUpdate uses spriteNum.
                if (trans.localPosition.x < -spind_OB_width * 3)
                    trans.localPosition += new Vector3(spind_OB_width * childPanel.Count, 0, 0);
            }
        }

        // Reached only after the chosen item is within 10 units of local zero.
        matchPanel.SelectSketchSuccess(child);
    }


    IEnumerator KeepFindChild(string str)
    {
        while (child == null)
        {
            yield return null;
            child = transform.Find(str);
        }

        StartCoroutine(SelectSprite());

        yield break;
    }
    void CreateSpine()
    {
        BattleCharacter bChara = StaticDataGetter.LoadCharacterPrefab(child.name);

        GameObject player = Instantiate(bChara.gameObject);
        // The instance is placed far from the scene so only the icon camera sees it.
        player.transform.position = new Vector3(9999, 9999, 9999);
        BattleCharacter bCharaNext = player.GetComponent<BattleCharacter>();

        Camera IconCamera = null;
        RenderTexture IconRenderTexture = new RenderTexture(256, 256, 1);

        GameObject cameraGObj = new GameObject();
        IconCamera = cameraGObj.AddComponent<Camera>() as Camera;
        IconCamera.name = "tmp_camera";
        // The camera is parented to the character's eventReciever, so its local offset frames the
        // character; it renders into a 256x256 texture that rawImage shows in place of the child's
        // hidden Image.
        IconCamera.transform.SetParent(bCharaNext.eventReciever.transform);
        IconCamera.transform.localPosition = new Vector3(0, 2.5f, -1f);
        IconCamera.transform.localScale = Vector3.one;
        IconCamera.orthographicSize = (GameDefinitions.Instance.PLAYER_ICON_SIZE);
        IconCamera.orthographic = true;
        IconCamera.clearFlags = CameraClearFlags.SolidColor;
        IconCamera.targetTexture = IconRenderTexture;
        rawImage.texture = IconRenderTexture;

        // 關閉Image
        child.GetComponent<UnityEngine.UI.Image>().enabled = false;

        rawImage.gameObject.SetActive(true);
        rawImage.transform.position = child.transform.position;
    }

}
