/// <summary>
/// The sounds of the lobby screens (AudioManager.PlaySound).
/// </summary>
public enum SoundEvent
{
    /// <summary>
    /// Members take the values 0 to 7 in order. Adding new ones at the end keeps the existing
    /// values.
    /// </summary>
    ButtonClick,
    TabClick,
    PageClick,
    ChestEnter,
    ChestFirstOpen,
    ChestSingleGet,
    ChestFinish,
    LevelUpOneValue,
}
