/*
 * Editor tab that lists the map's sundry objects, with one Editor_SundryObjectUI row per key in
 * mapData.originSundryData, placed under gridTrans. Opening the tab rebuilds every row from the
 * data. Each row reports refresh and delete clicks through delegates that edit the data and the
 * matching scene object via MapEditor. A new sundry gets the lowest free key and is added to the
 * data, and then a scene object and a row are created for it.
 */
using FenleLin;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapEditorTab_SundrySetting : MapEditorTabBase
{

    [SerializeField]
    private Dropdown newSundryDropDown;

    [SerializeField]
    private Editor_SundryObjectUI sundryUIPrefab;

    [SerializeField]
    private Transform gridTrans;

    /// <summary>
    /// Rows use the same int key as originSundryData, and AddSundryUI refuses a key that already
    /// has a row.
    /// </summary>
    private Dictionary<int, Editor_SundryObjectUI> sundryUITable = new Dictionary<int, Editor_SundryObjectUI>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public override void OnTabOpen()
    {
        base.OnTabOpen();

        refreshAllSundryUI();
    }

    private void ClearSundryUI()
    {
        foreach (KeyValuePair<int, Editor_SundryObjectUI> kvp in sundryUITable)
        {
            GameObject.Destroy(kvp.Value.gameObject);
        }
        sundryUITable.Clear();

    }

    private void refreshAllSundryUI()
    {
        ClearSundryUI();
        foreach (int id in MapEditor.Instance.mapData.originSundryData.Keys)
        {
            AddSundryUI(id);
        }

    }

    private void AddSundryUI(int index)
    {
        if (MapEditor.Instance.mapData.originSundryData.ContainsKey(index) == false)
        {
            return;
        }

        if (sundryUITable.ContainsKey(index))
        {
            return;
        }

        Editor_SundryObjectUI ui = Instantiate(sundryUIPrefab);
        SundryObjectBase data = MapEditor.Instance.mapData.originSundryData[index];
        // The key is copied into the data so that the row callbacks can find the entry through
        // ui.data.index.
        data.index = index;
        ui.SetData(data);
        ui.transform.SetParent(gridTrans);
        // Scale is reset after parenting so the row keeps unit scale under the grid.
        ui.transform.localScale = Vector3.one;

        ui.OnClickRefreshDelegate = OnClick_SingleSundryRefresh;
        ui.OnClickDeleteDelegate = OnClick_SingleSundryDelete;

        sundryUITable.Add(index, ui);
    }

    /// <summary>
    /// Removes the row if one exists, and in every case asks MapEditor to remove the data and the
    /// scene object for the key.
    /// </summary>
    private void DeleteSundryUI(int index)
    {
        if (sundryUITable.ContainsKey(index))
        {
            GameObject.Destroy(sundryUITable[index].gameObject);
            sundryUITable.Remove(index);

        }

        MapEditor.Instance.Data_RemoveSundry(index);
        MapEditor.Instance.GameObject_RemoveSundry(index);
    }


    /// <summary>
    /// The scene object is removed, the row's model name and direction are written into the data,
    /// and the object is added again so it reflects the edited data.
    /// </summary>
    private void OnClick_SingleSundryRefresh(Editor_SundryObjectUI ui)
    {
        MapEditor.Instance.renewSundry_GameObjectToData(ui.data.index);
        MapEditor.Instance.GameObject_RemoveSundry(ui.data.index);

        if (MapEditor.Instance.mapData.originSundryData.ContainsKey(ui.data.index))
        {
            SundryObjectBase data = MapEditor.Instance.mapData.originSundryData[ui.data.index];

            //Modify the data
            data.SetPrefabName(ui.inpModelname.text);
            data.direction = ui.GetCurDirection();
            ui.SetData(data);
        }

        MapEditor.Instance.GameObject_AddSundry(ui.data.index);
    }

    private void OnClick_SingleSundryDelete(Editor_SundryObjectUI ui)
    {
        DeleteSundryUI(ui.data.index);
    }

    public void OnClick_NewSundry()
    {
        int newIndex = GetAvalibleSundryIndex();

        // Dropdown value 0 creates a UselessSundryObject and value 1 a WonderSundry. With any
        // other value no data is added, and AddSundryUI then returns without creating a row.
        if (newSundryDropDown.value == 0)
        {
            //Add data
            MapEditor.Instance.mapData.originSundryData.Add(newIndex, new UselessSundryObject());
        }
        if (newSundryDropDown.value == 1)
        {
            //Add data
            MapEditor.Instance.mapData.originSundryData.Add(newIndex, new WonderSundry());
        }

        //Add Gameobject
        MapEditor.Instance.GameObject_AddSundry(newIndex);

        //Add UI
        AddSundryUI(newIndex);
    }

    /// <summary>
    /// Returns the smallest non-negative key not yet in use, so keys 0, 1 and 3 give 2 and an empty
    /// table gives 0.
    /// </summary>
    public int GetAvalibleSundryIndex()
    {
        int curIndex = 0;
        while (true)
        {
            if (MapEditor.Instance.mapData.originSundryData.ContainsKey(curIndex) == false)
            {
                return curIndex;
            }
            curIndex++;
        }

    }



}
