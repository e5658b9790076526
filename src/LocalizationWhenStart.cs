/*
 * Sets the sibling Text to the localized string for Category and ID at Start. Init can be called
 * again to refresh it.
 */
using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationWhenStart : MonoBehaviour
{
    public string Category;

    public string ID;

    Text myText;

    void Awake()
    {
        myText = GetComponent<Text>();
    }

    void Start()
    {
        Init();
    }

	public void Init()
	{
	    myText.text = Localizer.GetLocalization(Category, ID, true);
	}
}
