/*
 * Fills one player's row in a replay view: it looks up the character card by the record's id and
 * loads its token sprite by image name. It also shows the player name and "Lv." followed by the
 * level.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;

public class PlayerDataInReplay : MonoBehaviour {

    public Image imgCharacter;
    public Text txtPlayerName;
    public Text txtPlayerSecondData;

	public void SetData(BattleRecordPlayerDBEntity playerRecord )
    {
        BaseCardExcelEntity baseCardEntity =  BaseCardExcelManager.Instance.GetDataByID(playerRecord.characterCardId);
        Sprite tokenSprite = StaticDataGetter.LoadRoleToken(baseCardEntity.imageName);
        imgCharacter.sprite = tokenSprite;
        txtPlayerName.text = playerRecord.playerName;
        txtPlayerSecondData.text ="Lv."+ playerRecord.level;
    }
}
