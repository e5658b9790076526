/*
 * Turns parallel lists of card parameter names and values into CardAttributeText rows for display.
 * Names equal to the no-use marker are dropped. A trailing "{...}" on a name is split off into an
 * info key. GetCharCardAttributeList reads each value from a level entity by reflection, then
 * passes both lists through GetAttributeTextList, which does the trimming.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One display row; hasInfo is true only when the source name carried a brace-enclosed info key,
/// which infoIndex then holds.
/// </summary>
public struct CardAttributeText
{
    public string name;
    public string value;
    public bool hasInfo;
    public string infoIndex;
    
    public CardAttributeText(string name, string value, bool hasInfo = false, string infoIndex = "")
    {
        this.name = name;
        this.value = value;
        this.hasInfo = hasInfo;
        this.infoIndex = infoIndex;
    }
}

public static class AttributeTextHandler
{
    public static List<CardAttributeText> GetAttributeTextList(List<string> nameList, List<string> valueList)
    {
        List<CardAttributeText> attributeTextList = new List<CardAttributeText>();
        // Pairs stop at the shorter list, so extra names or values are ignored.
        int minLength = nameList.Count < valueList.Count ? nameList.Count : valueList.Count;
        for (int i = 0; i < minLength; ++i)
        {
            if (nameList[i] == GameDefinitions.Instance.CARD_PARAMETER_NO_USE)
            {
                continue;
            }
            string infoIndex;
            string attributeName = nameList[i];
            bool hasInfo = TryTrimParamName(ref attributeName, out infoIndex);
            attributeTextList.Add(new CardAttributeText(attributeName, valueList[i], hasInfo, infoIndex));
        }
        return attributeTextList;
    }
    
    /// <summary>
    /// Example: "attack{3}" becomes "attack" with info "3", and everything from the opening brace
    /// on is cut from the name. A name without both braces is left as is, with empty info.
    /// </summary>
    private static bool TryTrimParamName(ref string input, out string info)
    {
        var hasInfo = false;
        info = string.Empty;
        int startIndex = input.IndexOf('{');
        int endIndex = input.IndexOf('}');
        if (startIndex >= 0 && endIndex >= 0)
        {
            hasInfo = true;
            info = input.Substring(startIndex + 1, endIndex - startIndex - 1);
            input = input.Substring(0, startIndex);
        }
        return hasInfo;
    }

    public static List<CardAttributeText> GetCharCardAttributeList(BaseCardExcelEntity baseCardExcel, CharCardLevelExcelEntity levelExcel)
    {
        List<string> nameList = new List<string>();
        List<string> valueList = new List<string>();
        List<string> nameListN = baseCardExcel.paramNameListNoLocalization;
        for (int i = 0; i < nameListN.Count; ++i)
        {
            if (nameListN[i] == GameDefinitions.Instance.CARD_PARAMETER_NO_USE)
            {
                continue;
            }
            nameList.Add(nameListN[i]);
            string info;
            // After trimming, the name must match a public property of CharCardLevelExcelEntity,
            // since the value is read by reflection. nameList keeps the untrimmed name so the info
            // key still reaches GetAttributeTextList.
            string name = string.Copy(nameListN[i]);
            TryTrimParamName(ref name, out info);
            var value = typeof(CharCardLevelExcelEntity).GetProperty(name).GetValue(levelExcel, null);
            valueList.Add(value.ToString());
        }
        return GetAttributeTextList(nameList, valueList);
    }
}
