/// <summary>
/// A short cut-in shown over everything during battle.
/// </summary>
public class UICutInBase : UIBase {
}
