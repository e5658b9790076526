namespace FenleLin
{
    /// <summary>
    /// The kind of a wonder; the arena table lists the allowed ones by value (allowWonderType),
    /// and the wonder table uses the names as ids.
    /// </summary>
    public enum EWonderType
    {
        /// <summary>
        /// The arena table refers to wonders by value, so renumbering changes which wonders it
        /// allows.
        /// </summary>
        Empty = 0,
        MissileBase = 1,
        TacticCenter = 2,
        FinancialCenter = 3,
        ResearchCenter = 4,
        Athens = 5,
    }
}
