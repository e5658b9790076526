#if UNITY_EDITOR


public partial class ClientBattleControllerBase
{
	
}
#endif
