/*
 * Drives the tutorial at runtime. Init loads a protobuf tree chosen by the player's tutorialType.
 * RecheckTutorial finishes the active leaf when its finish condition holds and then searches the
 * tree from the root for the next viable leaf. It instantiates that leaf's prefab, caches it by
 * name and runs its start actions. Update rechecks one frame after each mouse-button release and
 * ticks the active leaf every frame. The static accessor points at the most recently awakened
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries;

public class TutorialRuntimeManager : MonoBehaviour
{
    static TutorialRuntimeManager mInstance = null;
    public static void StaticRecheckTutorial()
    {
        if (TutorialRuntimeManager.instance != null)
        {
            TutorialRuntimeManager.instance.RecheckTutorial();
        }
    }
    public static TutorialRuntimeManager instance
    {
        get
        {
            return mInstance;
        }
    }

    //-------------------------------------------------------

    private bool shouldUpdate = false;
    private bool isInit = false;

    public TutorialTreeLeaf currentLeaf;
    public int tutorialType = 0;
    private TutorialDataContainer treeData = new TutorialDataContainer();
    private Stack<TutorialDataNode> stack = new Stack<TutorialDataNode>();

    private Dictionary<string, TutorialTreeLeaf> leafTable = new Dictionary<string, TutorialTreeLeaf>();

    public bool isTutorialActive = true;

    //-------------------------
    void Awake()
    {
        // Set in Awake, so StaticRecheckTutorial works before Init but does nothing until Init
        // sets isInit.
        mInstance = this;

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isInit == false)
        {
            return;
        }

        if (shouldUpdate == true)
        {
            RecheckTutorial();
            shouldUpdate = false;
        }

        // The release only sets a flag; the recheck runs in the next Update.
        if (Input.GetMouseButtonUp(0))
        {
            shouldUpdate = true;
        }

        if (currentLeaf != null)
        {
            currentLeaf.SyncUpdate(Time.deltaTime);
        }
    }

    private void LateUpdate()
    {

    }

    public void Init()
    {
        // Both switches must be on; otherwise isInit stays false and Update, RecheckTutorial and
        // the static recheck do nothing.
        if (isTutorialActive && GameDefinitions.Instance.TUTORIAL_IS_ON)
        {
            isInit = true;
            LoadTreeData();
            ResetTreeStack();
            RecheckTutorial();
        }
    }

    public void ShutDown()
    {
        // leafTable is not cleared. Its entries become destroyed objects, and GetLeafObject drops
        // them because a destroyed Unity object compares equal to null.
        treeData = new TutorialDataContainer();
        stack.Clear();

        if (currentLeaf != null)
        {
            Destroy(currentLeaf.gameObject);
        }
        currentLeaf = null;
        isInit = false;
    }

    public void LoadTreeData()
    {
        tutorialType = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.tutorialType;
        string binaryName = ("TutorialData");
        TextAsset textAsset = StaticDataGetter.LoadTutorialObjct<TextAsset>(tutorialType, binaryName);
        MemoryStream stream = new MemoryStream(textAsset.bytes);
        // Fails with an exception if no TutorialData asset exists for this tutorialType, since
        // textAsset.bytes is read unchecked.
        treeData = ProtoBuf.Serializer.Deserialize<TutorialDataContainer>(stream);
    }

    public void RecheckTutorial()
    {
        if (isInit == false)
        {
            return;
        }

        if (currentLeaf != null)
        {
            // The leaf is destroyed once finished, but the next search starts from the root again.
            // It finds the same leaf unless its conditions now evaluate differently, so progress
            // comes from the state those conditions read.
            bool isFinished = currentLeaf.dataLeaf.isFinishConditionMet();
            if (isFinished)
            {
                DorvimexLogger.LogError("Finish " + currentLeaf.gameObject.name);
                currentLeaf.Run_FinishActions();
                Destroy(currentLeaf.gameObject);
                currentLeaf = null;
            }
        }

        if (currentLeaf == null)
        {
            currentLeaf = GetNextLeaf();

            if (currentLeaf != null)
            {
                // currentLeaf already holds the new leaf here, so RunLeafFunction deactivates and
                // then reactivates that same object before running its start actions.
                RunLeafFunction(currentLeaf);
            }
        }
    }

    public void ResetTreeStack()
    {
        stack.Clear();
    }

    private void RunLeafFunction(TutorialTreeLeaf leaf)
    {
        if (currentLeaf != null)
        {
            currentLeaf.gameObject.SetActive(false);
        }

        if (leaf != null)
        {
            currentLeaf = leaf;
            currentLeaf.gameObject.SetActive(true);

            currentLeaf.Run_StartActions();
        }
    }

    private TutorialTreeLeaf GetNextLeaf()
    {
        TutorialDataLeaf dataLeaf = DFS_GetNextViableLeaf();
        if (dataLeaf != null)
        {
            TutorialTreeLeaf leaf = GetLeafObject(dataLeaf);
            return leaf;
        }

        return null;
    }

    protected TutorialDataLeaf DFS_GetNextViableLeaf()
    {
        stack.Clear();
        // Pre-order depth-first search. A non-viable node prunes its whole subtree, and the first
        // viable leaf found wins.
        stack.Push(treeData.treeRoot);

        while (stack.Count > 0)
        {
            TutorialDataNode branch = stack.Pop();

            if (branch.isViableCondition() == true)
            {
                // Exact type comparison, so subclasses of either node type are neither returned
                // nor expanded.
                if (branch.GetType() == typeof(TutorialDataLeaf))
                {
                    DorvimexLogger.LogWarning("prefabName => " + ((TutorialDataLeaf)branch).prefabName);
                    return (TutorialDataLeaf)branch;
                }
                else if (branch.GetType() == typeof(TutorialDataInternalNode))
                {
                    TutorialDataInternalNode internalNode = (TutorialDataInternalNode)branch;
                    // Children are pushed in reverse so the first child is popped first. For
                    // children A, B, C, A is examined before B and C.
                    for (int i = internalNode.childList.Count - 1; i >= 0; i--)
                    {
                        stack.Push(internalNode.childList[i]);
                    }
                }
            }
        }

        return null;
    }

    protected TutorialTreeLeaf GetLeafObject(TutorialDataLeaf leafData)
    {
        if (leafData == null)
        {
            return null;
        }

        string key = leafData.GetPrefabName_WithoutSuffix();

        // A cached entry that was destroyed compares equal to null and is removed, so the leaf is
        // instantiated again from its prefab.
        if (leafTable.ContainsKey(key) == true)
        {
            if (leafTable[key] != null)
            {
                return leafTable[key];
            }
            else
            {
                leafTable.Remove(key);
            }
        }

        string binaryName = (key);
        TutorialTreeLeaf leafPrefab = StaticDataGetter.LoadTutorialObjct<TutorialTreeLeaf>(tutorialType, binaryName);
        if (leafPrefab != null)
        {
            GameObject obj = Instantiate(leafPrefab.gameObject) as GameObject;
            if (obj != null)
            {
                TutorialTreeLeaf leaf = obj.GetComponent<TutorialTreeLeaf>();
                if (leaf != null)
                {
                    // The leaf is placed under this manager with a reset local transform and
                    // renamed to the cache key.
                    leaf.gameObject.transform.SetParent(this.transform);
                    leaf.gameObject.transform.localPosition = Vector3.zero;
                    leaf.gameObject.transform.localScale = Vector3.one;
                    leaf.gameObject.transform.localRotation = Quaternion.identity;

                    leaf.gameObject.name = leafData.GetPrefabName_WithoutSuffix();

                    if (leafTable.ContainsKey(key) == false)
                    {
                        leafTable.Add(key, leaf);
                    }

                    return leaf;
                }
                else
                {
                    Destroy(obj);
                    DorvimexLogger.LogError("TutorialRuntimeManager>CreateLeaf>ErrorA");
                    return null;
                }
            }
            else
            {
                DorvimexLogger.LogError("TutorialRuntimeManager>CreateLeaf>ErrorB");
                return null;
            }
        }
        else
        {
            // Reached only when the prefab failed to load, so this returns null.
            return leafPrefab;
        }
    }

    public void DestroyLeaf()
    {

    }

}
