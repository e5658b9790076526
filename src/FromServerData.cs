/*
 * Holds data received from a server: player data and a first-in-first-out queue of unverified deck
 * entities.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;

public class FromServerData
{
	public Dorvimex.Game.Data.PlayerData playerData = new Dorvimex.Game.Data.PlayerData();

	public System.Collections.Generic.Queue<Dorvimex.Game.EntityData.DeckDBEntity> notVerifyDeck = new System.Collections.Generic.Queue<Dorvimex.Game.EntityData.DeckDBEntity>();
}
