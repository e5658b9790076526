using System.Collections.Generic;
using System.Globalization;
using Dorvimex.Game.EntityData;

/// <summary>
/// Evaluates tutorial conditions: each side of a condition is read (the index itself, or the value of
/// the flag named by the index) and the two are compared by the condition's rule.
/// A flag that is not set reads as an empty string. Two values that are both numbers are compared as
/// numbers, any other values as text (ordinal).
/// </summary>
public static class TutorialConditionChecker
{
    /// <summary>
    /// A missing condition counts as met.
    /// </summary>
    public static bool CheckCondition(TutorialCondition condition)
    {
        if (condition == null)
        {
            return true;
        }

        // Both sides are read on every check, so a flag change takes effect at the next recheck.
        string value1 = GetValue(condition.value1_Type, condition.value1_Index);
        string value2 = GetValue(condition.value2_Type, condition.value2_Index);

        return Compare(value1, value2, condition.compareRule);
    }

    /// <summary>
    /// True when every condition holds (so also for no condition at all).
    /// </summary>
    public static bool CheckAllConditions(List<TutorialCondition> conditions)
    {
        if (conditions == null)
        {
            return true;
        }

        for (int i = 0; i < conditions.Count; i++)
        {
            if (!CheckCondition(conditions[i]))
            {
                return false;
            }
        }
        return true;
    }

    static string GetValue(ETutorialConditionType type, string index)
    {
        // Dictionary lookups throw on a null key, so a null index is read as the empty key.
        string key = index ?? string.Empty;

        switch (type)
        {
            case ETutorialConditionType.FixedValue:
                return key;

            case ETutorialConditionType.ServerFlag:
                {
                    Dictionary<string, PlayerFlagDBEntity> flags = ClientDataController.Instance.fromServerData.playerData.playerFlag;
                    PlayerFlagDBEntity flag;
                    if (flags != null && flags.TryGetValue(key, out flag) && flag != null)
                    {
                        return flag.flagValue ?? string.Empty;
                    }
                    return string.Empty;
                }

            case ETutorialConditionType.ClientFlag:
                return ReadTable(ClientDataController.Instance.clientLocalData.clientFlagTable, key);

            case ETutorialConditionType.TempFlag:
                return ReadTable(ClientDataController.Instance.clientLocalData.tempFlagTable, key);

            // ServerMultiFlag and any unknown type both read as an empty string.
            case ETutorialConditionType.ServerMultiFlag:
            default:
                // multi flags are kept by the server only; the client has no copy to read
                return string.Empty;
        }
    }

    static string ReadTable(Dictionary<string, string> table, string key)
    {
        string value;
        if (table != null && table.TryGetValue(key, out value) && value != null)
        {
            return value;
        }
        return string.Empty;
    }

    static bool Compare(string value1, string value2, EComapreRule rule)
    {
        int result;
        double number1;
        double number2;
        // Example: "10" against "9" is greater as numbers but would be less as text. An unset flag
        // never parses, so any comparison with it is made as text.
        if (double.TryParse(value1, NumberStyles.Float, CultureInfo.InvariantCulture, out number1)
            && double.TryParse(value2, NumberStyles.Float, CultureInfo.InvariantCulture, out number2))
        {
            result = number1.CompareTo(number2);
        }
        else
        {
            result = string.CompareOrdinal(value1, value2);
        }

        switch (rule)
        {
            case EComapreRule.Equal:
                return result == 0;
            case EComapreRule.NotEqual:
                return result != 0;
            case EComapreRule.Greater:
                return result > 0;
            case EComapreRule.GreaterOrEqual:
                return result >= 0;
            case EComapreRule.Less:
                return result < 0;
            case EComapreRule.LessOrEqual:
                return result <= 0;
            // An unknown rule is never met.
            default:
                return false;
        }
    }
}
