/*
 * Turns the scene hierarchy into tutorial data. Each call rebuilds this node's child list from its
 * direct children in sibling order, recursing into child nodes.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialTreeNode : MonoBehaviour, ITutorialDataCreator
{
    [SerializeField]
    public TutorialDataInternalNode dataNode = new TutorialDataInternalNode();

    public TutorialDataNode CreateDataNode()
    {
        // A fresh list on each call keeps repeated builds from appending duplicate children.
        dataNode.childList = new List<TutorialDataNode>();

        for (int i = 0; i < this.transform.childCount; ++i)
        {
            var child = this.transform.GetChild(i);

            var leaf = child.GetComponent<TutorialTreeLeaf>();
            if (leaf != null)
            {
                dataNode.childList.Add(leaf.CreateDataNode());
            }

            // This is not an else, so a child carrying both components adds its leaf data first,
            // then its node data.
            var node = child.GetComponent<TutorialTreeNode>();
            if (node != null)
            {
                dataNode.childList.Add(node.CreateDataNode());
            }
        }

        return dataNode;
    }
}
