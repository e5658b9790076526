public class BattlePlayerInputAction
{
    
}
