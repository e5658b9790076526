/*
 * Builds a character arrow from a loaded prefab and gives it one of two sprites: one for the local
 * player and one for everyone else.
 */
using UnityEngine;

/// <summary>
/// 角色指標，用來辨別玩家自己，與其他玩家，顯示在玩家的腳底。
/// </summary>
public class CharacterArrow : FenleLinObject
{
    public SpriteRenderer arrowSprite;

    public static CharacterArrow CreateNewInstance(bool isSelf)
    {
        CharacterArrow prefab;
        prefab = StaticDataGetter.LoadCharacterArrow();
        // Returns null when the prefab cannot be loaded; otherwise the copy's sprite is chosen by
        // isSelf.
        if (prefab != null)
        {
            GameObject newGameObject = GameObject.Instantiate<GameObject>(prefab.gameObject);
            if (newGameObject != null)
            {
                CharacterArrow arrow = newGameObject.GetComponent<CharacterArrow>();

                arrow.arrowSprite.sprite = StaticDataGetter.LoadCharacterArrowSprite(isSelf);
                return newGameObject.GetComponent<CharacterArrow>();
            }
        }
        return null;
    }
}
