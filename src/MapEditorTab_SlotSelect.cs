/*
 * Editor tab that inspects the map grid slot most recently clicked. It shows the slot's
 * coordinates and opens the wonder or portal settings when the slot's effect is exactly one of
 * those types. It also manages the map's start points. While the tab is open, one
 * Editor_StartPointBeha is instantiated for each entry in MapEditor.Instance.mapData.startPoints
 * and kept in startPointsList; closing the tab destroys them all. Clicking a slot rebuilds the
 * dropdown from the start points on that slot. OnDropDown_StartPointChange then selects one,
 * highlights it and feeds the slot's neighbour directions to the direction panel, whose callback
 * writes the chosen direction back into the map data.
 */
using FenleLin;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapEditorTab_SlotSelect : MapEditorTabBase
{
    [SerializeField]
    private List<Button> directionButtons;

    [SerializeField]
    private Dropdown startPointsDropdown;
    [SerializeField]
    private Editor_StartPointBeha StartPointPrefab;

    /// <summary>
    /// The key is the start point's position in mapData.startPoints. refreshStartPoints rebuilds
    /// keys 0..n-1 in list order, and an added point is appended to the list and gets the last key
    /// plus one, so the two stay aligned. The direction and delete handlers rely on this when they
    /// index the list.
    /// </summary>
    [SerializeField]
    private SortedDictionary<int, Editor_StartPointBeha> startPointsList = new SortedDictionary<int, Editor_StartPointBeha>();
    [SerializeField]
    private Editor_DirectionPanel directionPanel;
    /// <summary>
    /// The start point that is highlighted and edited by the direction panel; it is null when the
    /// clicked slot has no selectable start point.
    /// </summary>
    private Editor_StartPointBeha currentSelect_StartPoint;

    [SerializeField]
    private Text slotInfo;

    [SerializeField]
    private GameObject WonderSettingPanel;
    [SerializeField]
    private InputField inputWonderIndex;

    [SerializeField]
    private GameObject PortalSettingPanel;
    [SerializeField]
    private InputField inputPortalXpos;
    [SerializeField]
    private InputField inputPortalYpos;



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    protected override void init()
    {
        base.init();
        // Wired here because init runs only on the first tab open; every later direction pick on
        // the panel goes to OnClick_DirectionPanel_Direction.
        directionPanel.onChangeDirectionDelegate = OnClick_DirectionPanel_Direction;
    }

    public override void OnClick_MapGridSlot(MapSlotBehavior slot, bool shouldExecuteFunction = true)
    {
        base.OnClick_MapGridSlot(slot, shouldExecuteFunction);

        slotInfo.text = "(" + slot.x + ", " + slot.y + ")";


        // The exact type comparison means only an effect whose runtime type is
        // MapSlotEffect_Wonder opens the panel; the portal check below works the same way.
        if (slot.SlotData != null && slot.SlotData.slotEffect != null && slot.SlotData.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
        {
            WonderSettingPanel.gameObject.SetActive(true);
            inputWonderIndex.text = ((MapSlotEffect_Wonder)slot.SlotData.slotEffect).linkWonderId.ToString();
        }
        else
        {
            WonderSettingPanel.gameObject.SetActive(false);
        }
        if (slot.SlotData != null && slot.SlotData.slotEffect != null && slot.SlotData.slotEffect.GetType() == typeof(MapSlotEffect_Portal))
        {
            PortalSettingPanel.gameObject.SetActive(true);
            inputPortalXpos.text = ((MapSlotEffect_Portal)slot.SlotData.slotEffect).targetSlotX.ToString();
            inputPortalYpos.text = ((MapSlotEffect_Portal)slot.SlotData.slotEffect).targetSlotY.ToString();
        }
        else
        {
            PortalSettingPanel.gameObject.SetActive(false);
        }



        //Start point part
        startPointsDropdown.ClearOptions();
        // The options are the keys of the start points located on this slot, in ascending order
        // because the dictionary is sorted; OnDropDown_StartPointChange parses their text back
        // into a key.
        List<Dropdown.OptionData> options_string = new List<Dropdown.OptionData>();
        foreach (var sp in startPointsList.Values)
        {
            if (sp.data.x == slot.x && sp.data.y == slot.y)
            {
                Dropdown.OptionData option_data = new Dropdown.OptionData(sp.index.ToString());
                options_string.Add(option_data);
            }
        }
        // The previous selection is unhighlighted before the dropdown is refilled, since the newly
        // clicked slot may not contain it.
        if (currentSelect_StartPoint != null)
        {
            currentSelect_StartPoint.SetHighlight(false);
        }


        startPointsDropdown.AddOptions(options_string);

        // Picks the selection from the rebuilt options; with no options the selection is cleared.
        OnDropDown_StartPointChange();



    }


    public override void OnTabOpen()
    {
        base.OnTabOpen();
        refreshStartPoints();
    }

    public override void OnTabClose()
    {
        base.OnTabClose();
        CleanAllStartPoints();
    }


    private void CleanAllStartPoints()
    {
        foreach (FenleLinObject gameObject in startPointsList.Values)
        {
            Destroy(gameObject.gameObject);
        }
        startPointsList.Clear();
    }


    private void refreshStartPoints()
    {
        CleanAllStartPoints();
        if (MapEditor.Instance.mapData.startPoints == null)
        {
            return;
        }
        foreach (FenleLin.StartPointData data in MapEditor.Instance.mapData.startPoints)
        {
            CreateOneStartPointBeha(data);
        }
    }

    private void CreateOneStartPointBeha(FenleLin.StartPointData data)
    {
        int index = 0;
        if (startPointsList.Count > 0)
        {
            index = startPointsList.Keys.Last() + 1;
        }
        Editor_StartPointBeha beha = Instantiate(StartPointPrefab);
        startPointsList.Add(index, beha);
        beha.SetData(index, data);
        beha.SetColor(Color.black);
    }


    /// <summary>
    /// Keeps currentSelect_StartPoint in step with the dropdown. The value is reset to 0 when it
    /// points past the options, for example value 2 after the list shrank to two entries. With no
    /// options, or with a key no longer in startPointsList, the selection is cleared and the
    /// direction panel shows no directions and highlights Middle.
    /// </summary>
    public void OnDropDown_StartPointChange()
    {
        if (startPointsDropdown.value >= startPointsDropdown.options.Count)
        {
            startPointsDropdown.value = 0;
        }
        if (startPointsDropdown.options.Count == 0)
        {
            currentSelect_StartPoint = null;
            directionPanel.ShowDirections(null);
            directionPanel.highlightDirection(EDirection.Middle);
            return;
        }


        string text = startPointsDropdown.options[startPointsDropdown.value].text;
        int index = int.Parse(text);
        if (startPointsList.ContainsKey(index) == false)
        {
            currentSelect_StartPoint = null;
            directionPanel.ShowDirections(null);
            directionPanel.highlightDirection(EDirection.Middle);
            return;
        }

        if (currentSelect_StartPoint != null)
        {
            currentSelect_StartPoint.SetHighlight(false);
        }
        currentSelect_StartPoint = startPointsList[index];
        currentSelect_StartPoint.SetHighlight(true);


        // The offered directions are those of the current slot's neighbours, and the start point's
        // stored direction is the one highlighted.
        MapGridSlot curslot = MapEditor.Instance.currentSlot.SlotData;
        if (curslot != null)
        {
            Dictionary<EDirection, MapGridSlot> dic = MapEditor.Instance.mapData.GetSlotNeighbors(curslot);

            directionPanel.ShowDirections(new List<EDirection>(dic.Keys));
            directionPanel.highlightDirection(currentSelect_StartPoint.data.startDirection);
        }



    }



    //StartPoint
    public void OnClick_AddNewStartPoint()
    {
        int index = 0;
        if (startPointsList.Count > 0)
        {
            index = startPointsList.Keys.Last() + 1;
        }

        // A start point is only created when the slot has data and at least one neighbour, and its
        // initial direction is the first neighbour direction returned. It is appended to
        // mapData.startPoints and given the next key, so existing keys 0, 1 and 2 give key 3,
        // which matches its list position.
        if (MapEditor.Instance.currentSlot.SlotData != null)
        {
            Dictionary<EDirection, MapGridSlot> dic = MapEditor.Instance.mapData.GetSlotNeighbors(MapEditor.Instance.currentSlot.SlotData);

            if (dic.Count > 0)
            {
                StartPointData data = new StartPointData(MapEditor.Instance.currentSlot.SlotData.x, MapEditor.Instance.currentSlot.SlotData.y, dic.Keys.First());

                MapEditor.Instance.mapData.startPoints.Add(data);
                CreateOneStartPointBeha(data);

            }
        }

        // Re-running the slot click rebuilds the dropdown. Selecting the last option then picks
        // the highest key on this slot, which is the new point when one was created.
        OnClick_MapGridSlot(MapEditor.Instance.currentSlot);
        startPointsDropdown.value = startPointsDropdown.options.Count - 1;
        OnDropDown_StartPointChange();
    }

    public void OnClick_DeleteStartPoint()
    {
        if (currentSelect_StartPoint != null)
        {
            // The key equals the list position, so this removes the matching map entry. The full
            // refresh then renumbers the remaining behaviours 0..n-1, keeping the keys aligned
            // with the shifted list.
            MapEditor.Instance.mapData.startPoints.RemoveAt(currentSelect_StartPoint.index);
            refreshStartPoints();
        }

        OnClick_MapGridSlot(MapEditor.Instance.currentSlot);
        startPointsDropdown.value = startPointsDropdown.options.Count - 1;
        OnDropDown_StartPointChange();
    }

    /// <summary>
    /// Writes the direction both to the behaviour's data and to the map entry at its key, then
    /// rotates the marker to match.
    /// </summary>
    public void OnClick_DirectionPanel_Direction(EDirection direction)
    {
        if (currentSelect_StartPoint != null)
        {
            currentSelect_StartPoint.data.startDirection = direction;
            MapEditor.Instance.mapData.startPoints[currentSelect_StartPoint.index].startDirection = direction;
            currentSelect_StartPoint.SetRotation(direction);
        }
    }



    //Wonder
    public void OnValueChange_WonderPanelIndex()
    {
        MapGridSlot slot = MapEditor.Instance.currentSlot.SlotData;
        if (slot != null && slot.slotEffect != null && slot.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
        {
            MapSlotEffect_Wonder effect = (MapSlotEffect_Wonder)slot.slotEffect;
            // int.Parse throws a FormatException on empty or non-numeric text, so the effect only
            // changes while the field holds a whole number.
            effect.linkWonderId = int.Parse(inputWonderIndex.text);
        }
        else
        {
            Debug.LogError("Slot is not MapSlotEffect_Wonder");
        }

    }

    //Portal
    public void OnValueChange_PortalXPos()
    {
        MapGridSlot slot = MapEditor.Instance.currentSlot.SlotData;
        if (slot != null && slot.slotEffect != null && slot.slotEffect.GetType() == typeof(MapSlotEffect_Portal))
        {
            MapSlotEffect_Portal effect = (MapSlotEffect_Portal)slot.slotEffect;
            // Uses the same parsing as the wonder field; the Y handler below mirrors this for
            // targetSlotY.
            effect.targetSlotX = int.Parse(inputPortalXpos.text);
        }
        else
        {
            Debug.LogError("Slot is not MapSlotEffect_Portal");
        }

    }
    public void OnValueChange_PortalYPos()
    {
        MapGridSlot slot = MapEditor.Instance.currentSlot.SlotData;
        if (slot != null && slot.slotEffect != null && slot.slotEffect.GetType() == typeof(MapSlotEffect_Portal))
        {
            MapSlotEffect_Portal effect = (MapSlotEffect_Portal)slot.slotEffect;
            effect.targetSlotY = int.Parse(inputPortalYpos.text);
        }
        else
        {
            Debug.LogError("Slot is not MapSlotEffect_Portal");
        }

    }
}
