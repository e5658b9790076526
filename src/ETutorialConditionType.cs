/// <summary>
/// Where a value of a tutorial condition comes from: the index itself (FixedValue), or the flag of that
/// name in one of the flag tables the tutorial actions set.
/// </summary>
public enum ETutorialConditionType
{
    FixedValue,
    ServerFlag,
    ServerMultiFlag,
    ClientFlag,
    TempFlag,
}
