using UnityEngine;
using UnityEngine.UI;
using FenleLin;

/// <summary>
/// Shared helpers that draw static card information on lobby card widgets.
/// </summary>
public static class StaticCardDisplayer
{
    /// <summary>
    /// Shows the icon of the card's function type (Sprite/CardType/{type}), e.g. the mark of a secret card.
    /// A normal card has no mark: the icon is hidden, as it is when the type has no sprite.
    /// </summary>
    public static void DisplayCardType(Image image, ECardFuncType cardFuncType)
    {
        // A missing image is ignored.
        if (image == null)
            return;

        Sprite sprite = null;
        // A normal card skips the sprite load entirely.
        if (cardFuncType != ECardFuncType.Normal)
        {
            sprite = StaticDataGetter.LoadCardTypeSprite(cardFuncType.ToString());
        }

        // Assigned even when null, so a widget reused for a normal card drops the previous card's
        // mark.
        image.sprite = sprite;
        image.gameObject.SetActive(sprite != null);
    }
}
