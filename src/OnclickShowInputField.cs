/*
 * Swaps a deck title for an input field when clicked and writes the typed name back through
 * DeckTitlePanel.SetDeckName. Until the first accepted rename, the field opens empty and the name
 * at click time is kept as the baseline. After that it opens prefilled, until ReSetFirsyChangeFlag
 * re-arms the first-change state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnclickShowInputField : MonoBehaviour, IPointerClickHandler
{
    public InputField    inputField;
    public DeckTitlePanel deckTitle;

    private bool isShowInput;
    private bool isFirstChangeName;
    private string originDeckName;
    // Use this for initialization
    void Start ()
    {
        inputField.gameObject.SetActive(false);
        isShowInput = false;
        isFirstChangeName = true;
    }

    // Update is called once per frame
    void Update() {}

    public void ReSetFirsyChangeFlag()
    {
        isFirstChangeName = true;
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (isFirstChangeName == true)
        {
            originDeckName = deckTitle.DeckName;
        }

        if (isShowInput == false)
        {
            ShowInputField();
        }
    }

    private void ShowInputField()
    {
        isShowInput = true;
        inputField.gameObject.SetActive(true);

        if (isFirstChangeName == true)
        {
            inputField.text = string.Empty;
        }
        else
        {
            inputField.text = deckTitle.DeckName;
        }
        inputField.ActivateInputField();
    }

    public void FinishEdit()
    {
        isShowInput = false;
        inputField.gameObject.SetActive(false);

        // Empty text and text equal to the baseline are ignored. The baseline is only captured
        // while the first-change flag is set, so later edits still compare against that earlier
        // name.
        if (inputField.text != originDeckName &&
            inputField.text != string.Empty)
        {
            deckTitle.SetDeckName(inputField.text);

            if (isFirstChangeName == true)
            {
                isFirstChangeName = false;
            }
        }
    }
}
