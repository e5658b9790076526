/*
 * Turns a child hierarchy into tutorial data. DFSTreeToFindLeafs numbers every leaf below this
 * object into its prefab name. CreateDataNode builds an internal node from direct children, each
 * of which builds its own subtree recursively.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialEditManager : MonoBehaviour, ITutorialDataCreator
{
    public List<TutorialTreeLeaf> leafList = new List<TutorialTreeLeaf>();

    public void DFSTreeToFindLeafs()
    {
        leafList = new List<TutorialTreeLeaf>(GetComponentsInChildren<TutorialTreeLeaf>(true));

        for (int i = 0; i < leafList.Count; i++)
        {
            // The index comes from hierarchy order, inactive leaves included. Index 7 on an object
            // named Intro gives "007_Intro.prefab".
            leafList[i].dataLeaf.prefabName = i.ToString("000") + "_" + leafList[i].gameObject.name + ".prefab";
        }
    }

    public TutorialDataNode CreateDataNode()
    {
        TutorialDataInternalNode newData = new TutorialDataInternalNode();

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // A child with both components adds two entries; a child with neither is skipped.
            TutorialTreeLeaf leafenode = child.GetComponent<TutorialTreeLeaf>();
            if (leafenode != null)
            {
                newData.childList.Add(leafenode.CreateDataNode());
            }

            TutorialTreeNode branch = child.GetComponent<TutorialTreeNode>();
            if (branch != null)
            {
                newData.childList.Add(branch.CreateDataNode() );
            }
        }

        return newData;
    }
}
