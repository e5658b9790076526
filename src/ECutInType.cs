/// <summary>
/// The kind of a cut-in (CutInDA): what its dataId names and how it is shown.
/// </summary>
public enum ECutInType
{
    Card,
    SecretCard,
    God,
    Reaction,
    Ultimate,
    Wonder,
    Reminder,
}
