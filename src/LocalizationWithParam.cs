using Dorvimex.SevenSouls.Utilities.Localization;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationWithParam : MonoBehaviour
{
    public string Category;

    public string ID;

    Text myText;

    void Awake()
    {
        myText = GetComponent<Text>();
    }

	/// <summary>
	/// 현지화 언어로 변환
	/// </summary>
	/// <param name="args">텍스트에 조합할 글자, This value sets into param</param>
	public void Init(params string[] args)
	{
		string text = Localizer.GetLocalization(Category, ID, true);

	    // Init may be called before Awake has run, so the Text is fetched here.
	    if (myText == null)
	    {
	        myText = GetComponent<Text>();
	    }

	    // Throws FormatException if a placeholder index exceeds args.
	    myText.text = string.Format(text, args);
	}
}
