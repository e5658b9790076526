using ProtoBuf;

/// <summary>
/// The saved tutorial tree of one tutorial type (Resources "Tutorial/&lt;type&gt;/TutorialData", protobuf-net).
/// A container made in code holds an empty branch, in which no leaf is found.
/// </summary>
[ProtoContract(SkipConstructor = true)]
public class TutorialDataContainer
{
    [ProtoMember(10)]
    public TutorialDataNode treeRoot;

    public TutorialDataContainer()
    {
        // Deserialisation skips this constructor (SkipConstructor), so a loaded container holds
        // only the saved root.
        treeRoot = new TutorialDataInternalNode();
    }
}
