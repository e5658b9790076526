using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

/// <summary>
/// A step of the tutorial. Its prefab (Resources "Tutorial/&lt;type&gt;/&lt;prefab name without suffix&gt;")
/// holds a TutorialTreeLeaf whose start actions run when the step begins; the step ends when all its
/// finish conditions hold, and then its finish actions run.
/// The actions point at scene objects, so they live in the prefab only and are not saved in the tree data.
/// </summary>
[Serializable]
[ProtoContract]
public class TutorialDataLeaf : TutorialDataNode
{
    [ProtoMember(10)]
    public string prefabName = string.Empty;

    /// <summary>
    /// Member numbers 10 and 20 are in the saved data. Changing them breaks reading of saved trees.
    /// </summary>
    [ProtoMember(20)]
    public List<TutorialCondition> finishConditions = new List<TutorialCondition>();

    public List<TutorialActionData> startActions = new List<TutorialActionData>();

    public List<TutorialActionData> finishActions = new List<TutorialActionData>();

    /// <summary>
    /// With no finish conditions, a step ends at the first recheck after it starts.
    /// </summary>
    public bool isFinishConditionMet()
    {
        return TutorialConditionChecker.CheckAllConditions(finishConditions);
    }

    /// <summary>
    /// "012_ChooseDeck.prefab" gives "012_ChooseDeck".
    /// </summary>
    public string GetPrefabName_WithoutSuffix()
    {
        // A leaf with no name gives an empty key, under which GetLeafObject still looks for a
        // prefab.
        if (string.IsNullOrEmpty(prefabName))
        {
            return string.Empty;
        }
        return Path.GetFileNameWithoutExtension(prefabName);
    }
}
