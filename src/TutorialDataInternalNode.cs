using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A branch of the tutorial tree: its children are tried in order.
/// </summary>
[Serializable]
[ProtoContract]
public class TutorialDataInternalNode : TutorialDataNode
{
    /// <summary>
    /// Order matters: the first child that yields a viable leaf wins.
    /// </summary>
    [ProtoMember(10)]
    public List<TutorialDataNode> childList = new List<TutorialDataNode>();
}
