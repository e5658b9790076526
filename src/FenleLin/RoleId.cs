namespace FenleLin
{
    /// <summary>
    /// A character, by the id of its character card (the values are card ids, cast from int).
    /// </summary>
    public enum RoleId
    {
    }
}
