/*
 * Runs a Unity map editor that builds a grid of clickable slot objects and sundry (decoration)
 * objects from a FullMapData, lets the active tab edit whichever slot is clicked, and reads and
 * writes maps as protobuf files. Loading fills the size fields, the preview camera and the scene.
 * Saving first copies the sundries' scene positions back into the data, then rebuilds the slot
 * list from the scene and writes the file. mapSlots, sundryBehaTable and mapData form the shared
 * state. Tabs reach that state through the static Instance, so Awake must run before any tab uses
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using Dorvimex.Game.Utilities;
using System;
using FenleLin;
using ProtoBuf;
using System.Linq;

public class MapEditor : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened editor is the one tabs see.
    /// </summary>
    private static MapEditor mInstance;

    /// <summary>
    /// A tab's position in this list is the index that OnClick_ChangeTab and the tab buttons use.
    /// Init opens index 0.
    /// </summary>
    [SerializeField]
    private List<MapEditorTabBase> tabs = new List<MapEditorTabBase>();
    private MapEditorTabBase currentTab;

    [SerializeField]
    private InputField mapSizeXInputField;
    [SerializeField]
    private InputField mapSizeYInputField;
    [SerializeField]
    private Transform slotTransform;
    [SerializeField]
    private GameObject slotSelectMark;
    [SerializeField]
    private Transform sundryTransform;

    [SerializeField]
    private InputField saveFileNameInputField;
    [SerializeField]
    private Dropdown fileNameDropdown;
    [SerializeField]
    private MapPreviewPanel mapPreviewPanel;

    /// <summary>
    /// Set by Update_StateText and cleared by Update after stateTextStr is copied into stateText.
    /// </summary>
    private bool stateTextSet = false;
    [SerializeField]
    private Text stateText;
    private string stateTextStr = string.Empty;

    //map slot object
    private Dictionary<int, Dictionary<int, MapSlotBehavior>> mapSlots
        = new Dictionary<int, Dictionary<int, MapSlotBehavior>>();
    //map slot data
    public FullMapData mapData;

    public const string MAPSLOTBTN_PATH = "MapEditor/MapSlotBtn";
    private MapSlotBehavior mCurrentSlot;
    /// <summary>
    /// Guards LoadExcel so the tables and the localization load once per editor instance.
    /// </summary>
    private bool isExcelLoaded = false;

    // for fast editing
    KeyCode[] KB_Num = new KeyCode[] {
        KeyCode.Alpha1,KeyCode.Alpha2,KeyCode.Alpha3,KeyCode.Alpha4,KeyCode.Alpha5,
        KeyCode.Alpha6,KeyCode.Alpha7,KeyCode.Alpha8,KeyCode.Alpha9,KeyCode.Alpha0
    };

    public string SAVE_PATH_SERVER
    {
        get
        {
            // the game server runs in this program and keeps no map folder of its own: the maps are the program's
            return SAVE_PATH_CLIENT;
        }
    }

    public string SAVE_PATH_CLIENT
    {
        get
        {
            // In the Unity Editor, Application.dataPath is the project's Assets folder, so maps
            // sit under Assets/Resources/MapData/.
            return Path.Combine(Application.dataPath, "Resources/MapData/");
        }
    }

    public MapSlotBehavior currentSlot
    {
        get
        {
            return this.mCurrentSlot;
        }
    }

    public static MapEditor Instance
    {
        get
        {
            return MapEditor.mInstance;
        }
    }

    /// <summary>
    /// The instance is assigned before Init so that tab code running during Init can already reach
    /// MapEditor.Instance.
    /// </summary>
    private void Awake()
    {
        mInstance = this;
        Init();
    }

    private void Update()
    {
        // A pending status message is applied here on the next frame. If several Update_StateText
        // calls come in one frame, only the last one is shown.
        if (stateTextSet == true)
        {
            stateText.text = stateTextStr;
            stateTextSet = false;
        }
        UpdateMouseDown();
    }

    private void UpdateMouseDown()
    {
        // Reacts only on the frame the left button goes down, so holding the button does not
        // repaint or clear slot after slot.
        if (Input.GetMouseButtonDown(0))
        {
            int bgLayerMask;

            // z = 10 is the distance from the camera at which the screen point is turned into a
            // world point.
            Vector3 mpos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10); //with screen pos, z=0

            Vector3 rayPos = Camera.main.ScreenToWorldPoint(mpos);

            // The point is raised 100 units and the ray is cast straight down, so the hit depends
            // on x and z only. It still works when the point falls below the slot surface.
            Vector3 rayPos2 = rayPos + (Vector3.up * 100);


            RaycastHit hit;

            {
                // Both layers are included so empty slots can be clicked too. Without the empty
                // layer, the paint tab could never reach an unpainted slot.
                List<LayerIndex> md = new List<LayerIndex>();
                md.Add(LayerIndex.BattleMapSlot);
                md.Add(LayerIndex.BattleMapSlotEmpty);

                bgLayerMask = GameobjectLayer.GetMultiLayerIndex(md);
            }

            bool isHit = Physics.Raycast(new Ray(rayPos2, Vector3.down), out hit, 100000, bgLayerMask);

            if (isHit)
            {
                MapSlotBehavior ms = hit.collider.gameObject.GetComponent<MapSlotBehavior>();
                this.OnClick_MapSlot(ms, true);
            }
        }
    }

    /// <summary>
    /// A null behavior is ignored. isExecuteTabFunction is true only for real mouse clicks. The
    /// tab-change and rebuild paths pass false, so the tab refreshes its selection without changing
    /// the slot.
    /// </summary>
    private void OnClick_MapSlot(MapSlotBehavior behavior, bool isExecuteTabFunction)
    {
        if (behavior == null)
            return;
        if (slotSelectMark != null)
            slotSelectMark.transform.position = behavior.transform.position;
        mCurrentSlot = behavior;
        if (currentTab != null)
            currentTab.OnClick_MapGridSlot(behavior, isExecuteTabFunction);
    }

    private void Init()
    {
        // The table load runs as a coroutine with LoadExcel as its callback, so it may finish
        // after the lines below.
        StartCoroutine(ClientWebDataLoader.Instance.LoadFile(LoadExcel));
        // The preview camera is set up before LoadFile(0), because LoadFile hands the loaded
        // camera data to the preview panel.
        InitPreviewCamera();
        // The dropdown has to be filled first, because LoadFile(0) reads the file name from
        // options[0].
        OnClick_RefreshFiles();
        LoadFile(0);
        // refresh all tabs
        foreach (var tab in tabs)
        {
            tab.gameObject.SetActive(false);
        }
        // currentTab is still null here, so no tab gets an OnTabClose call. Only tab 0 is opened.
        OnClick_ChangeTab(0);
    }

    private void LoadExcel()
    {
        if (isExcelLoaded == false)
        {
            Dorvimex.Core.Libraries.DorvimexLogger.Log("Start load excel");

            // Builds the table managers from the CSV folder twice, once for int keys and once for
            // string keys.
            Dorvimex.Game.Utilities.GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");
            Dorvimex.Game.Utilities.GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");

            isExcelLoaded = true;

            // Clears the converter, loads the "en" language bytes from the asset bundle into it,
            // then resets and re-initializes the Localizer with that language.
            Dorvimex.SevenSouls.Utilities.Localization.LocalizationConverter.Clear();


            string key = "en";

            TextAsset bytes = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_" + key, "Assets/Resources/CSVData/{0}.bytes", "CSVData.unity3d");

            Dorvimex.SevenSouls.Utilities.Localization.LocalizationConverter.abosrbOneLang(
                key,
                new MemoryStream(bytes.bytes));


            Dorvimex.SevenSouls.Utilities.Localization.Localizer.LanguageName = "en";
            Dorvimex.SevenSouls.Utilities.Localization.Localizer.Clear();
            Dorvimex.SevenSouls.Utilities.Localization.Localizer.Initialize();

            Dorvimex.Core.Libraries.DorvimexLogger.Log(Dorvimex.Game.GameOP.GOPResultCodeExtension.getDisplayString(GameOPResultCode.Success));

        }
    }
    private void InitPreviewCamera()
    {
        mapPreviewPanel.InitPreviewCamera();
    }

    // ui callback methods
    public void OnClick_ChangeTab(int tabIdx)
    {
        if (currentTab != null)
        {
            currentTab.OnTabClose();
            currentTab.gameObject.SetActive(false);
        }
        // The previous tab is closed and hidden before the new one opens. An index outside tabs
        // throws before any of the new tab's code runs.
        currentTab = tabs[tabIdx];
        currentTab.gameObject.SetActive(true);
        currentTab.OnTabOpen();
        // Re-sends the current slot to the newly opened tab without applying the tab's action.
        OnClick_MapSlot(currentSlot, false);
    }

    public void OnClick_SetButton()
    {
        // int.Parse throws on empty or non-numeric text. A fresh FullMapData then replaces the
        // loaded map, so unsaved edits are lost.
        int xSize = int.Parse(mapSizeXInputField.text);
        int ySize = int.Parse(mapSizeYInputField.text);
        mapData = new FullMapData();
        mapData.xSize = xSize;
        mapData.ySize = ySize;

        SetEditorCameraPosition();

        ShowMap();
    }

    public void OnClick_PreviewButton()
    {
        ShowMap();
    }

    public void LoadFile(int index)
    {
        Update_StateText("讀檔中...");


        // index must be inside the dropdown options. The name carries no ".txt", because
        // OnClick_RefreshFiles strips it.
        string fileName = fileNameDropdown.options[index].text;

        string filePath = Path.Combine(SAVE_PATH_SERVER, fileName);
        // A null result is treated as a failed load. In that case the old scene and the size
        // fields are left as they were.
        mapData = MapLoader.Instance.LoadMap(fileName);

        if (mapData != null)
        {
            // The slot, sundry and size data are prepared before ShowMap reads them.
            mapData.initAllSlot();
            mapData.initSundries();
            mapData.renewSize();

            mapSizeXInputField.text = mapData.xSize.ToString();
            mapSizeYInputField.text = mapData.ySize.ToString();

            mapPreviewPanel.SetPreviewCamera(mapData.cameraData);

            ShowMap();

            Update_StateText("讀檔成功 " + fileName);
        }
        else
        {
            Update_StateText("讀檔失敗 " + fileName);
        }
    }

    private void ShowMap()
    {
        // Slots are built over several frames by the coroutine, while the sundries are rebuilt
        // right away in this frame.
        StartCoroutine(CreateMapSlots());
        CreateSundrys();
    }

    private void SetEditorCameraPosition()
    {
        // Pads the grid's corner positions by 5 units on x and z. For example, if the corners are
        // 20 apart on x and 12 apart on z, the padded spans are 30 and 22, so orthographicSize is
        // 30 / 2 = 15.
        Vector3 leftFront = BattleDisplayUtilities.getPositionByGridSlot(0, 0);
        leftFront += new Vector3(-5, 0, -5);
        Vector3 rightBack = BattleDisplayUtilities.getPositionByGridSlot(mapData.xSize - 1, mapData.ySize - 1);
        rightBack += new Vector3(5, 0, 5);
        Vector3 centerPos = (leftFront + rightBack) * 0.5f;

        float xDis = Mathf.Abs(leftFront.x - rightBack.x);
        float zDis = Mathf.Abs(leftFront.z - rightBack.z);
        float finallDis = Mathf.Max(xDis, zDis);
        Camera.main.orthographicSize = finallDis / 2;

        float height = mapData.ySize * 2.5f;
        height += (mapData.ySize / 2) * 2.5f;
        // The camera is placed 10 units above the centre and shifted 0.7 × orthographicSize along
        // x, which is 10.5 in the example above.
        Camera.main.transform.position = centerPos + new Vector3(0, 10, 0) + (new Vector3(Camera.main.orthographicSize * 0.7f, 0, 0));
    }

    private IEnumerator CreateMapSlots()
    {
        // renewSize runs before the loops, which read xSize and ySize.
        mapData.renewSize();
        SetEditorCameraPosition();
        // destroy first
        foreach (var rowSlots in mapSlots.Values)
        {
            foreach (var slot in rowSlots.Values)
            {
                Destroy(slot.gameObject);
            }
        }
        // The old slot objects have been destroyed above. Clearing the table keeps addOneSlot from
        // keeping stale entries.
        mapSlots.Clear();

        // create
        for (int x = 0; x < mapData.xSize; x++)
        {
            for (int y = 0; y < mapData.ySize; y++)
            {
                FenleLin.MapGridSlot slot = mapData.getSlot(x, y);
                // Cells with no data still get an object, on the empty layer, so they can be
                // clicked and painted.
                if (slot == null)
                {
                    {
                        string path = "MapSlot";

                        MapSlotBehavior prefab = StaticDataGetter.LoadSlotPrefab(path);

                        if (prefab != null)
                        {
                            MapSlotBehavior beha_Obj =  Instantiate(prefab) as MapSlotBehavior;
                            beha_Obj.transform.SetParent(slotTransform, false);
                            beha_Obj.transform.localScale = Vector3.one;
                            beha_Obj.SetRotation(EDirection.Up);
                            beha_Obj.SetToFenleLinPosition(x, y);

                            beha_Obj.gameObject.SetLayerRecursively_Dorvimex(GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlotEmpty));

                            beha_Obj.SetRichCoordinate(x, y);
                            // Null data marks the object as empty, and SaveFile skips any slot
                            // whose SlotData is null.
                            beha_Obj.SetData(null, null);
                            beha_Obj.gameObject.name = "MapSlotEmpty_" + x + "_" + y;
                            addOneSlot(x, y, beha_Obj);
                        }
                    }
                }
                else
                {
                    {
                        string path = "MapSlot";

                        MapSlotBehavior prefab = StaticDataGetter.LoadSlotPrefab(path);

                        if (prefab != null)
                        {
                            MapSlotBehavior beha_Obj = Instantiate(prefab) as MapSlotBehavior;
                            beha_Obj.transform.SetParent(slotTransform, false);
                            beha_Obj.transform.localScale = Vector3.one;
                            beha_Obj.SetRotation(EDirection.Up);
                            beha_Obj.SetToFenleLinPosition(x, y);

                            beha_Obj.SetData(slot, null);
                            beha_Obj.SetRichCoordinate(x, y);

                            beha_Obj.gameObject.SetLayerRecursively_Dorvimex(GameobjectLayer.GetLayerIndex(LayerIndex.BattleMapSlot));

                            addOneSlot(x, y, beha_Obj);
                        }
                    }
                }
            }

            // Waits after each column, so a map with xSize 10 is spread over 10 frames.
            yield return new WaitForEndOfFrame();
        }
        // Selects slot (0, 0) without applying the tab action. This needs xSize and ySize of at
        // least 1, and a prefab that loaded.
        OnClick_MapSlot(mapSlots[0][0], false);

    }

    /// <summary>
    /// Lookup is by column x, then row y. If (x, y) already holds an object, that entry is kept and
    /// the new one is not stored.
    /// </summary>
    private void addOneSlot(int x, int y, MapSlotBehavior beha)
    {
        if (mapSlots.ContainsKey(x) == false)
            mapSlots.Add(x, new Dictionary<int, MapSlotBehavior>());
        if (mapSlots[x].ContainsKey(y) == false)
            mapSlots[x].Add(y, beha);
    }

    public void OnClick_RefreshFiles()
    {
        fileNameDropdown.ClearOptions();
        // Lists the .txt files in the map folder. The folder must exist, or DirectoryInfo.GetFiles
        // throws.
        DirectoryInfo di = new DirectoryInfo(SAVE_PATH_SERVER);
        var fileArray = di.GetFiles("*.txt");

        List<string> options = new List<string>();
        foreach (var file in fileArray)
        {
            string word = file.Name;
            // Replace removes every ".txt" in the name, not only the final one: "a.txt.txt"
            // becomes "a".
            word = word.Replace(".txt", string.Empty);
            options.Add(word);
        }
        fileNameDropdown.AddOptions(options);
    }

    private void SaveFile(string savePath)
    {
        // Runs first, so sundries moved in the scene are saved at their current positions.
        renewAllSundryPos_FromWorldToData();

        // FileMode.Create truncates any existing file with this name.
        using (FileStream fileStream = new FileStream(savePath, FileMode.Create, FileAccess.ReadWrite))
        {
            // The slot list is rebuilt from the scene objects in dictionary order. Cells cleared
            // to null data are left out.
            mapData.originListData = new List<MapGridSlot>();
            var matrix = mapSlots;
            foreach (var row in matrix.Values)
            {
                foreach (var slot in row.Values)
                {
                    if (slot.SlotData != null)
                    {
                        mapData.originListData.Add(slot.SlotData);
                    }
                }
            }

            mapData.cameraData = mapPreviewPanel.GetCameraData();

            // protobuf-net writes the whole mapData, including the slot list and camera data set
            // just above.
            Serializer.Serialize(fileStream, mapData);
        }

        Update_StateText("存檔成功 " + savePath);
    }

    public void OnClick_SaveFile()
    {
        Update_StateText("存檔中...");

        // Input is trimmed first, so a name of only spaces counts as empty and nothing is written.
        string fileName = saveFileNameInputField.text.Trim();
        if (string.IsNullOrEmpty(fileName))
        {
            Update_StateText("檔案名稱不能空白!");
            return;
        }

        fileName = fileName + ".txt";

        string savePath = Path.Combine(SAVE_PATH_SERVER,fileName);
        SaveFile(savePath);

        // SAVE_PATH_CLIENT returns the same folder as SAVE_PATH_SERVER, so this call writes the
        // same file a second time.
        string savePathClient = Path.Combine(SAVE_PATH_CLIENT, fileName);
        SaveFile(savePathClient);
    }

    public void OnValueChaged_FileNameDropdown()
    {
        LoadFile(fileNameDropdown.value);
    }

    private void Update_StateText(string txt)
    {
        // Only records the text. Update shows it on the next frame, and Debug.Log echoes it at
        // once.
        stateTextStr = txt;
        stateTextSet = true;
        Debug.Log(txt);
    }

    /// <summary>
    /// Alpha1 through Alpha9 select options 0 to 8, and Alpha0 selects option 9. A key is ignored
    /// when the dropdown has too few options, for example Alpha0 with fewer than 10.
    /// </summary>
    private void KBInput_Num(Dropdown dropdown)
    {
        for (int i = 0; i < KB_Num.Length; i++)
        {
            if (Input.GetKeyDown(KB_Num[i]))
            {
                if (i < dropdown.options.Count)
                    dropdown.value = i;
            }
        }
    }
    /// <summary>
    /// Scans column by column (x outer, y inner) and returns the coordinates stored on the first
    /// slot with data. It returns (-1, -1) when every cell is empty.
    /// </summary>
    Tuple<int, int> FindFirstMapSlot()
    {
        for (int x = 0; x < mapData.xSize; x++)
        {
            for (int y = 0; y < mapData.ySize; y++)
            {
                MapGridSlot slot = mapData.getSlot(x, y);
                if (slot != null)
                {
                    return new Tuple<int, int>(slot.x, slot.y);
                }

            }
        }

        return new Tuple<int, int>(-1, -1);
    }

    #region 地圖上添加物件(裝飾物的建立、移除與位置同步)
    /// <summary>
    /// Holds the scene object for each sundry, keyed by the same index as mapData.originSundryData.
    /// </summary>
    private Dictionary<int, SundryBehaviorBase> sundryBehaTable = new Dictionary<int, SundryBehaviorBase>() { };
    public void ClearSundrys()
    {
        foreach (var sundry in sundryBehaTable.Values)
        {
            Destroy(sundry.gameObject);
        }
        sundryBehaTable.Clear();
    }
    public void CreateSundrys()
    {
        // Clears every existing sundry object first, so a rebuild leaves no leftovers from the
        // previous map.
        ClearSundrys();

        foreach (var key in mapData.originSundryData.Keys)
        {
            GameObject_AddSundry(key);
        }
    }
    // add sundry in map
    public void GameObject_AddSundry(int index)
    {
        // An index that is missing from the data is ignored. The data is read through
        // Instance.mapData.
        if (!Instance.mapData.originSundryData.ContainsKey(index)) return;
        SundryObjectBase sundryData = Instance.mapData.originSundryData[index];

        if (sundryData != null)
        {
            GameObject prefab = StaticDataGetter.LoadBattleSundry(sundryData.GetPrefabName());
            if (prefab == null)
                Debug.LogError("prefab is null type=" + sundryData.GetPrefabName());

            GameObject go = Instantiate(prefab);
            // The stored x, y, z are used as a local position under sundryTransform, the same
            // space that renewSundry_GameObjectToData reads back.
            go.transform.SetParent(sundryTransform);
            go.transform.localPosition = new Vector3(sundryData.x, sundryData.y, sundryData.z);
            go.name = "Sundry_" + index.ToString();

            SundryBehaviorBase behavior = go.GetComponent<SundryBehaviorBase>();
            if (behavior == null)
                Debug.LogError("prefab has no behavior type=" + sundryData.GetPrefabName());
            behavior.SetRotation(sundryData.direction);

            // Adding an index that is already shown destroys the older object, so each index keeps
            // a single scene object.
            if (sundryBehaTable.ContainsKey(index))
            {
                Destroy(sundryBehaTable[index].gameObject);
                sundryBehaTable.Remove(index);
            }
            sundryBehaTable.Add(index, behavior);
        }
    }
    /// <summary>
    /// Removes only the scene object. Data_RemoveSundry removes the data, and a full delete needs
    /// both calls.
    /// </summary>
    public void GameObject_RemoveSundry(int index)
    {
        if (sundryBehaTable.ContainsKey(index))
        {
            Destroy(sundryBehaTable[index].gameObject);
            sundryBehaTable.Remove(index);
        }
    }
    public void Data_RemoveSundry(int index)
    {
        if (mapData.originSundryData.ContainsKey(index))
        {
            mapData.originSundryData.Remove(index);
        }
    }
    /// <summary>
    /// Copies the scene positions into the data for every sundry that has both an object and a data
    /// entry.
    /// </summary>
    private void renewAllSundryPos_FromWorldToData()
    {
        // save all gameobjects.position to data.position
        foreach (KeyValuePair<int, SundryBehaviorBase> kvp in sundryBehaTable)
        {
            renewSundry_GameObjectToData(kvp.Key);  //kvp.Key = index
        }
    }
    public void renewSundry_GameObjectToData(int index)
    {
        // 檢查資訊
        if (!sundryBehaTable.ContainsKey(index)) return;
        if (!mapData.originSundryData.ContainsKey(index)) return;

        // Uses localPosition under sundryTransform, matching how GameObject_AddSundry places the
        // object.
        mapData.originSundryData[index].x = sundryBehaTable[index].transform.localPosition.x;
        mapData.originSundryData[index].y = sundryBehaTable[index].transform.localPosition.y;
        mapData.originSundryData[index].z = sundryBehaTable[index].transform.localPosition.z;
    }
    #endregion
}
