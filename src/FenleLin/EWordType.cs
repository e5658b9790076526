namespace FenleLin
{
    /// <summary>
    /// The kind of a value shown over a character (DisplayerHandler.ShowValue), which sets its colour.
    /// </summary>
    public enum EWordType
    {
        /// <summary>
        /// Other is 0, the kind of an unset field.
        /// </summary>
        Other,
        HP,
        HP_Add,
        HP_Minus,
        Heal,
        Hurt,
        Mana,
    }
}
