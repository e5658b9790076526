using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A node of the tutorial tree. A node is viable when all its viable conditions hold (a node
/// without conditions always is); TutorialRuntimeManager walks the tree depth first through the
/// viable nodes to find the leaf to run.
/// The tree is saved with protobuf-net (Resources "Tutorial/&lt;type&gt;/TutorialData").
/// </summary>
[Serializable]
[ProtoContract]
[ProtoInclude(100, typeof(TutorialDataLeaf))]
[ProtoInclude(200, typeof(TutorialDataInternalNode))]
public class TutorialDataNode
{
    /// <summary>
    /// Member 10 and the ProtoInclude numbers 100 and 200 are in the saved data. Changing them
    /// breaks loading of saved trees.
    /// </summary>
    [ProtoMember(10)]
    public List<TutorialCondition> viableConditions = new List<TutorialCondition>();

    public bool isViableCondition()
    {
        return TutorialConditionChecker.CheckAllConditions(viableConditions);
    }
}
