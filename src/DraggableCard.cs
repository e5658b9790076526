/*
 * Follows the pointer as the dragged card copy spawned by CreatePrefabWhilePressAndMove. Init
 * loads art, level and cost from the tile's controller and caches the world-space rectangles of
 * the tile's left and right panels. Each frame Update moves the card under the pointer and
 * switches between the big left view and the small right view. Over the right panel it also asks
 * the deck panel for a preview insert position. Releasing the left mouse button over the right
 * panel adds the card at that position, and the copy destroys itself on any release.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Libraries;

public class DraggableCard : MonoBehaviour
{
    public Transform myTr;

    Vector3 startMousePos;
    public GameObject leftObj, rightObj;
    bool showLeft;

    public CardDBEntity cardInfo;
    public BaseCardExcelEntity cardExcel;
    public NewCardController myCard;
    public Image bigImage, bigImageCardBack, smallImage;
    public Text smallText, bigCostText, smallCostText, bigLevelText;

    //整張牌組區域
    float xminAll, xmaxAll, yminAll, ymaxAll;
    //玩家編輯中區域
    float xminMy, xmaxMy, yminMy, ymaxMy;
    /// <summary>
    /// Insert position last returned by AddNewCardPreview; it starts at int.MinValue and keeps its
    /// last value after the pointer leaves the right panel.
    /// </summary>
    int IwantToGoTo;
    int myIndex;

    public Animator anim;
    NewCardDeckPanel panelManager;
    public Image imgCardType;

    // Use this for initialization
    void Start()
    {
        myTr = transform;
        panelManager = OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel);
        showLeft = true;
        // Init is called right after Instantiate, before Start, so these defaults are in place
        // before the first Update.
        IwantToGoTo = int.MinValue;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 movePos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform,
            Input.mousePosition, OverlapUIManager.Instance.myCanvas.worldCamera, out movePos);
        // The pointer is mapped onto the canvas and back to world space, so the card sits under it
        // whatever camera the canvas uses.
        transform.position = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(movePos);

        // The right panel is tested first, so it wins where the two overlap. Views switch only
        // when the side changes, so each shine trigger fires once per crossing, and outside both
        // panels nothing changes.
        if (isInRight())
        {
            if (showLeft)
                ShowRight();
            IwantToGoTo = panelManager.AddNewCardPreview(Input.mousePosition, int.MinValue);
        }
        else if (isInLeft())
        {
            if (!showLeft)
                ShowLeft();
            panelManager.HideLine();
        }

        // On release over the right panel the card is added at the previewed position with the
        // tile index, and anywhere else it is just dropped. Either way the preview line is hidden
        // and the copy is removed.
        if (Input.GetMouseButtonUp(0))
        {
            panelManager.HideLine();
            if (isInRight())
            {
                panelManager.AddCardToDeck(IwantToGoTo ,myCard, myIndex);
            }
            Destroy(gameObject);
        }
    }

    public void Init(CreatePrefabWhilePressAndMove cardData, int indexInPanel)
    {

        myIndex = indexInPanel;
        myCard = cardData.myController;
        cardInfo = myCard.cardInfo;
        cardExcel = myCard.cardExcel;

        CreateUI();
        GetAllPanelAxis(cardData.leftPanel, cardData.rightPanel);
        StaticCardDisplayer.DisplayCardType(imgCardType, myCard.cardExcel.cardFuncType);
        ShowLeft();
    }

    /// <summary>
    /// Missing art is only logged; level and cost come from the current level data, and the small
    /// name is truncated to fit.
    /// </summary>
    void CreateUI()
    {
        try
        {
            bigImage.sprite = StaticDataGetter.LoadUICardSprite(cardExcel.imageName);
            smallImage.sprite = StaticDataGetter.LoadUICardIcon(cardExcel.imageName);
            bigImageCardBack.sprite = StaticDataGetter.LoadCardBack(cardExcel.rarityType.ToString());
        }
        catch
        {
            DorvimexLogger.LogError("No Image : " + name);
        }
        bigLevelText.GetComponent<LocalizationWithParam>().Init
            (new string[] { myCard.cardLevelExcel.cardLevel.ToString() });
        bigCostText.text = myCard.cardLevelExcel.manaCost.ToString();
        smallCostText.text = myCard.cardLevelExcel.manaCost.ToString();

        smallText.text = smallText.GetComponent<TruncateTextToEllipsis>().Truncate(cardExcel.cardName);

    }

    void ShowLeft()
    {
        showLeft = true;

        leftObj.SetActive(true);
        rightObj.SetActive(false);
        anim.SetTrigger("ShineBig");
    }

    void ShowRight()
    {
        showLeft = false;

        leftObj.SetActive(false);
        rightObj.SetActive(true);
        anim.SetTrigger("ShineSmall");
    }

    /// <summary>
    /// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, so index 0 gives
    /// the minimum and index 2 the maximum x and y of each rectangle. The bounds are taken once at
    /// Init and are not refreshed while dragging.
    /// </summary>
    void GetAllPanelAxis(RectTransform left, RectTransform right)
    {
        Vector3[] v = new Vector3[4];
        left.GetWorldCorners(v);
        xminAll = v[0].x;
        yminAll = v[0].y;
        xmaxAll = v[2].x;
        ymaxAll = v[2].y;

        right.GetWorldCorners(v);
        xminMy = v[0].x;
        yminMy = v[0].y;
        xmaxMy = v[2].x;
        ymaxMy = v[2].y;
    }

    /// <summary>
    /// Uses the same screen-to-world mapping as Update with inclusive bounds, so a point exactly on
    /// an edge counts as inside; isInRight does the same for the right panel.
    /// </summary>
    bool isInLeft()
    {
        Vector3 me = Input.mousePosition;
        Vector2 movePos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform,
              Input.mousePosition, OverlapUIManager.Instance.myCanvas.worldCamera, out movePos);
        me = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(movePos);

        if (me.x >= xminAll && me.x <= xmaxAll
            && me.y >= yminAll && me.y <= ymaxAll)
        {
            return true;
        }
        return false;
    }

    bool isInRight()
    {
        Vector3 me = Input.mousePosition;
        Vector2 movePos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform,
               Input.mousePosition, OverlapUIManager.Instance.myCanvas.worldCamera, out movePos);
        me = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(movePos);

        if (me.x >= xminMy && me.x <= xmaxMy
            && me.y >= yminMy && me.y <= ymaxMy)
        {
            return true;
        }
        return false;
    }
}
