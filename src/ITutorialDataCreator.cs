/// <summary>
/// A scene object of the tutorial tree (TutorialEditManager, TutorialTreeNode, TutorialTreeLeaf)
/// that gives its node of the tutorial data.
/// </summary>
public interface ITutorialDataCreator
{
    /// <summary>
    /// Called on each object of the tree to build the tutorial data.
    /// </summary>
    TutorialDataNode CreateDataNode();
}
