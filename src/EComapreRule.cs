/// <summary>
/// How the two values of a tutorial condition are compared.
/// </summary>
public enum EComapreRule
{
    Equal,
    NotEqual,
    Greater,
    GreaterOrEqual,
    Less,
    LessOrEqual,
}
