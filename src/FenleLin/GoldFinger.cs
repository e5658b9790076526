namespace FenleLin
{
	/// <summary>
	/// The developer bar shown over local battles when GameDefinitions.GOLD_FINGER_IS_ON is set
	/// (BattleBridgeController shows it with the battle and hides it when the battle finishes).
	/// </summary>
	public class GoldFinger : UIBarBase
	{
	}
}
