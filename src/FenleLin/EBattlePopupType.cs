namespace FenleLin
{
	/// <summary>
	/// Which part of BattlePopupInfoPanel is shown.
	/// </summary>
	public enum EBattlePopupType
	{
		/// <summary>
		/// Card is 0, the value of an unset field of this type.
		/// </summary>
		Card,
		Slot,
	}
}
