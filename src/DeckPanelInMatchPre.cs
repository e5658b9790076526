/*
 * Lets one deck entry on the matchmaking panel toggle its selection. Init binds it to the panel
 * and a deck and builds transparent and opaque versions of parentImage's color. Each click flips
 * the state and tells the panel either to select this deck's key or to cancel the deck.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using UnityEngine;
using UnityEngine.UI;

public class DeckPanelInMatchPre : DeckPanelPre
{
    #region private enum
    #endregion
    #region public enum
    #endregion
    #region private field
    private MatchMakingPanel matchMakingPanel;
    public Image parentImage;
    private Color notSelectColor;
    private Color SelectColor;
    private bool selected = false;
    #endregion
    #region public field
    #endregion
    #region public function
    public void Init( DeckDBEntity deckDB , MatchMakingPanel matchMakingPanel )
    {
        this.matchMakingPanel = matchMakingPanel;
        Set( deckDB );
        // Both colors keep the image's current RGB and differ only in alpha: 0 when unselected and
        // 1 when selected. Init therefore has to run before Select or CancelSelect gives a visible
        // result.
        notSelectColor = new Color( parentImage.color.r , parentImage.color.g , parentImage.color.b , 0f );
        SelectColor = new Color( parentImage.color.r , parentImage.color.g , parentImage.color.b , 1f );
        parentImage.color = notSelectColor;
        selected = false;
    }
    public void Onclick_Me()
    {
        if ( selected )
        {
            CancelSelect();
            matchMakingPanel.CancelDeck();
        }
        else
        {
            Select();
            matchMakingPanel.SelectNewDeck( deckDB.Key);
        }
    }
    /// <summary>
    /// CancelSelect and Select change only the flag and color; neither notifies the panel.
    /// </summary>
    public void CancelSelect()
    {
        selected = false;
        parentImage.color = notSelectColor;
    }
    public void Select()
    {
        selected = true;
        parentImage.color = SelectColor;
    }
    #endregion
    #region private function
    #endregion
}
