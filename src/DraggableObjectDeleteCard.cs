/*
 * Shows one deck card in a scrolling list and removes it from the deck on a double click or on a
 * drag. OnPointerDown counts clicks and records where the press began. Update turns a press that
 * is held past 0.2 s, while the list has not scrolled, into a drag. During the drag the card
 * follows the pointer, the panel previews where it would land, and the card switches between a
 * left and a right look by area. Release runs MouseUp, which removes the card over the left rect
 * or moves it to the previewed slot over the right one. Init must run first, since it caches both
 * rects.
 */
#define DORVIMEX_DEBUG_LOG

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorvimex.Core.Libraries;

public class DraggableObjectDeleteCard : MonoBehaviour, IPointerDownHandler
{
    public Transform myTr;
    public Transform parentTr;
    public RectTransform myRt;
    public Canvas myCanvas;

    bool isMouseDown = false;
    float pressSeconds = 0f;
    bool isOperating = false;

    Vector3 startMousePosition;
    Vector3 startPosition;
    Vector3 startScrollPos;

    public bool shouldReturn = true;

    public int myIndex;
    int IwantToGoTo;

    NewCardDeckPanel panelManager;
    public Vector2 myAnchor;

    /// <summary>
    /// World-space bounds of the left panel rect, the area where dropping removes the card; filled
    /// by GetAllPanelAxis.
    /// </summary>
    float xminAll;
    float xmaxAll;
    float yminAll;
    float ymaxAll;
    /// <summary>
    /// World-space bounds of the right panel rect, the deck area where dropping reorders the card.
    /// </summary>
    float xminMy;
    float xmaxMy;
    float yminMy;
    float ymaxMy;

    public Image image;
    public Image bgImage;
    public Image bigImage;
    public Image bigImageCardBack;

    public Text cardName;
    public Text costText;
    public Text bigCostText;
    public Text bigLevelText;

    bool showLeft;
    public NewCardController myController;

    public Animator anim;

    public GameObject leftObj;
    public GameObject rightObj;

    private void Awake()
    {
        // int.MinValue marks that no insertion slot has been previewed yet.
        IwantToGoTo = int.MinValue;
        myTr = transform;
        myRt = gameObject.GetComponent<RectTransform>();
        parentTr = transform.parent;
    }

    private void Start()
    {
        showLeft = false;
        Input.simulateMouseWithTouches = true;

        panelManager = OverlapUIManager.Instance.GetPanel<NewCardDeckPanel>(EUIPanelType.Panel);
    }

    #region Init UI
    public void Init(int index, NewCardController cardController, NewCardDeckPanel parentPanel)
    {
        leftObj.SetActive(false);
        rightObj.SetActive(true);
        bgImage.enabled = true;
        myCanvas.overrideSorting = false;

        myController = cardController;

        myIndex = index;
        // Panel bounds are read once here; they are not refreshed if the panels later move or
        // resize.
        GetAllPanelAxis(parentPanel.checkIsLeftPanelPlace, parentPanel.checkIsRightPanelPlace);

        SetUI();

        StaticCardDisplayer.DisplayCardType(imgCardType, cardController.cardExcel.cardFuncType);
    }

    public void SetUI()
    {
        name = myController.cardExcel.cardName;
        costText.text = myController.cardLevelExcel.manaCost.ToString();
        bigCostText.text = myController.cardLevelExcel.manaCost.ToString();
        bigLevelText.GetComponent<LocalizationWithParam>().Init(new string[] { myController.cardLevelExcel.cardLevel.ToString() });

        // An exception from any load skips the loads after it and logs the card name; the name
        // text below is still set.
        try
        {
            image.sprite = StaticDataGetter.LoadUICardIcon(myController.cardExcel.imageName);
            bigImage.sprite = StaticDataGetter.LoadUICardSprite(myController.cardExcel.imageName);
            bigImageCardBack.sprite = StaticDataGetter.LoadCardBack(myController.cardExcel.rarityType.ToString());
        }
        catch
        {
            DorvimexLogger.LogError("No Image : " + name);
        }
        
        cardName.text = cardName.GetComponent<TruncateTextToEllipsis>().Truncate(myController.cardExcel.cardName);
    }
    #endregion

    /// <summary>
    /// clicked counts presses, clicktime holds the time of the first press of a pair, and
    /// clickdelay is the double-click window in seconds.
    /// </summary>
    float clicked;
    float clicktime;
    float clickdelay = 0.5f;
    void DoubleClick()
    {
        clicked = 0;
        clicktime = 0;
        // The card leaves the panel's deck by index, and the layout is rebuilt at once so sibling
        // cards close the gap.
        panelManager.RemoveCardFromDeck(myIndex);
        Destroy(gameObject);
        LayoutRebuilder.ForceRebuildLayoutImmediate(myRt.parent.GetComponent<RectTransform>());
    }

    #region Mouse Operation
    public void OnPointerDown(PointerEventData dt)
    {
        // A first press sets clicked to 1 and clicktime to now; a second press 0.3 s later gives
        // clicked 2 and 0.3 < 0.5, so the card is deleted. A second press after 0.6 s finds
        // clicked already reset to 0 by Update, so it counts as a new first press.
        clicked += 1;
        if (clicked > 1 && Time.time - clicktime < clickdelay)
        {
            DoubleClick();
            return;
        }
        else if (clicked == 1)
        {
            clicktime = Time.time;
        }
        
        isMouseDown = true;
        pressSeconds = 0f;
        startMousePosition = Input.mousePosition;
        startPosition = myTr.position;
        startScrollPos = parentTr.position;
    }
    #endregion
    #region Drag & Drop
    [Header("Image Column")]
    public Image imgCardType;

    /// <summary>
    /// Press state is cleared and scrolling is restored before the drop area is tested. The
    /// left-panel test runs before the deck test, so it wins if the two rects overlap.
    /// </summary>
    void MouseUp()
    {
        panelManager.HideLine();
        isMouseDown = false;
        pressSeconds = 0f;

        UnsetSelect();

        if (shouldReturn)
            myTr.position = startPosition;

        if (CheckInAllCardPanel())
        {
            panelManager.RemoveCardFromDeck(myIndex);
            Destroy(gameObject);
            LayoutRebuilder.ForceRebuildLayoutImmediate(myRt.parent.GetComponent<RectTransform>());
            return;
        }

        // IwantToGoTo is the slot returned by AddNewCardPreview in the same frame's Update, which
        // ran before this call.
        if (CheckInMyCardPanel())
            panelManager.MoveCardToNewPlace(myIndex, IwantToGoTo);
        LayoutRebuilder.ForceRebuildLayoutImmediate(myRt.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 gives each
    /// axis minimum and index 2 its maximum.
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

    bool CheckInAllCardPanel()
    {
        Vector3 p = Input.mousePosition;
        Vector2 localPoint;
        // The screen pointer is mapped into the overlay canvas's local space and back to world
        // space, so it can be compared with the cached world-corner bounds; points on an edge
        // count as inside.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform, Input.mousePosition, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
        p = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);
        
        if (p.x >= xminAll && p.x <= xmaxAll && p.y >= yminAll && p.y <= ymaxAll)
            return true;

        return false;
    }

    bool CheckInMyCardPanel()
    {
        Vector3 p = Input.mousePosition;
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform, Input.mousePosition, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
        p = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);

        if (p.x >= xminMy && p.x <= xmaxMy && p.y >= yminMy && p.y <= ymaxMy)
            return true;

        return false;
    }

    /// <summary>
    /// Overriding sorting draws the dragged card above its siblings. The ScrollRect on the
    /// great-grandparent is disabled so that dragging does not scroll the list, and this relies on
    /// that hierarchy.
    /// </summary>
    void SetToSelect()
    {
        myCanvas.overrideSorting = true;
        isOperating = true;
        transform.parent.parent.parent.GetComponent<ScrollRect>().enabled = false;

        LayoutRebuilder.ForceRebuildLayoutImmediate(myRt.parent.GetComponent<RectTransform>());

        anim.SetTrigger("ShineSmall");
    }

    void UnsetSelect()
    {
        myCanvas.overrideSorting = false;
        isOperating = false;
        transform.parent.parent.parent.GetComponent<ScrollRect>().enabled = true;
    }

    void Update()
    {
        // Once the double-click window has passed since the first press, the pending click count
        // is cleared.
        if (Time.time - clicktime > clickdelay)
            clicked = 0;

        if (isMouseDown)
        {
            pressSeconds += Time.deltaTime;
            // A drag starts only when the press has lasted over 0.2 s and the list has moved less
            // than 1 unit since the press. A press that scrolls the list therefore never picks up
            // the card.
            if (pressSeconds > 0.2f && isOperating == false && Vector3.Distance(startScrollPos, parentTr.position) < 1f)
            {
                SetToSelect();
            }

            if (isOperating)
            {
                Vector2 localPoint;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform, Input.mousePosition, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
                transform.position = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);

                if (CheckInMyCardPanel())
                {
                    // On every frame over the deck area, the panel redraws its insertion preview
                    // and returns the target index.
                    IwantToGoTo = panelManager.AddNewCardPreview(Input.mousePosition, myIndex);
                }
                else
                    panelManager.HideLine();

                // The showLeft flag keeps the animation triggers from firing every frame; over
                // neither panel the current look is kept.
                if (CheckInMyCardPanel())
                {
                    if (showLeft)
                    {
                        ShowRight();
                    }
                }
                else if (CheckInAllCardPanel())
                {
                    if (!showLeft)
                    {
                        ShowLeft();
                    }
                }

                // This release check runs before the general one below clears isMouseDown, so
                // releasing during a drag reaches MouseUp.
                if (Input.GetMouseButtonUp(0))
                    MouseUp();
            }
        }
        else
        {
            isOperating = false;
            pressSeconds = 0f;
        }

        if (Input.GetMouseButtonUp(0))
            isMouseDown = false;
    }
    #endregion

    void ShowLeft()
    {
        showLeft = true;
        leftObj.SetActive(true);
        rightObj.SetActive(false);
        // The left look hides the background by setting its alpha to 0; ShowRight restores alpha
        // 1.
        bgImage.color = new Color(1f, 1f, 1f, 0f);
        anim.SetTrigger("ShineBig");
    }

    void ShowRight()
    {
        showLeft = false;
        leftObj.SetActive(false);
        rightObj.SetActive(true);
        bgImage.color = new Color(1f, 1f, 1f, 1f);
        anim.SetTrigger("ShineSmall");
    }
}
