/*
 * Shows one card's cost, image and name from a NewCardController that Awake creates. SetUI reads
 * that controller's card data, so the data has to be set before SetUI runs.
 */
using Dorvimex.Core.Libraries;
using UnityEngine;
using UnityEngine.UI;

public class CardInMatchmakingPanelPre : MonoBehaviour
{
	public Text nameText;
	public Text costText;
	public Image image;
	public NewCardController myController;

	// Use this for initialization
	private void Awake()
	{
		myController = new NewCardController();
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void SetUI()
	{
		costText.text = myController.cardLevelExcel.manaCost.ToString();
		// A failed sprite load is only logged with this object's name, so the name text below is
		// still filled.
		try
		{
			image.sprite = StaticDataGetter.LoadUICardSprite(myController.cardExcel.imageName);
		}
		catch
		{
			DorvimexLogger.LogError("No Image : " + this.name);
		}
		nameText.text = myController.cardExcel.cardName;
	}
}
