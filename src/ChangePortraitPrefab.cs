/*
 * A selectable character portrait: SetData stores the character, loads its profile portrait sprite
 * and wires the button to the caller's click action. ShowSelectedImg toggles the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System;

public class ChangePortraitPrefab : MonoBehaviour
{
    public Image portraitImage;
    public Button portraitButton;
    public GameObject selectedImg;

    public CharCardExtendExcelEntity character;

    public void SetData(CharCardExtendExcelEntity character, Action OnClick)
    {
        this.character = character;

        // Loads variant "01" of the portrait, looked up by the character's model name.
        portraitImage.sprite = StaticDataGetter.LoadUIPortraitForPlayerProfile(character.modelName, "01");

        portraitButton.onClick.AddListener(() =>
        {
            OnClick();
        });
    }

    public void ShowSelectedImg(bool show)
    {
        this.selectedImg.SetActive(show);
    }
}
