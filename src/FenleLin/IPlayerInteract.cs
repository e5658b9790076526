namespace FenleLin
{
    //
    // Marks what a player can meet on the map (a slot, its effect, an NPC):
    // each reacts to the player moving through, staying and the turn start.
    //
    public interface IPlayerInteract
    {
    }
}
