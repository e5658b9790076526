/*
 * Shows the player's arena level in a UI text through a localized format pattern. Start and Update
 * are empty, so the text changes only when SetArenaLevelText is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArenaInfo : MonoBehaviour
{
    public Text arenaLevel;

    public void SetArenaLevelText()
    {
        Dictionary<string, string> dictionary = Dorvimex.SevenSouls.Utilities.Localization.Localizer.getLocalizationInCategory("UIMatchMaking");
        // Indexing the dictionary throws if the category has no "ArenaLevel" key.
        string fortmat = dictionary["ArenaLevel"];
        int lv = ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ArenaLV;
        arenaLevel.text = string.Format(fortmat, lv);
    }

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
