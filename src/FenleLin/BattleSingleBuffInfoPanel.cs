/*
 * Shows one buff's icon and filled-in description in a battle info list, and keeps the panel's
 * height matched to the text. SetData routes by buff kind: secret buffs, spirit-card buffs and all
 * other buffs each fetch a row from the buff table by a key. The row's description template then
 * goes through the buff's GetRealDesc. Dice buffs have their own overload. LateUpdate resizes the
 * panel every frame from the description's height.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Linq;

namespace FenleLin
{
    public class BattleSingleBuffInfoPanel : MonoBehaviour
    {
        private void Awake()
        {
            // Cached here; LateUpdate fetches it again if it is still null.
            rectTrans = GetComponent<RectTransform>();
        }

        private void LateUpdate()
        {
            if (rectTrans == null)
            {
                rectTrans = GetComponent<RectTransform>();
            }
            var maxHeight = Mathf.Max(descText.GetComponent<RectTransform>().sizeDelta.y);
            // The height is the description height plus 40, so 120 becomes 160. An x of 0 keeps
            // the width equal to the span of the anchors.
            rectTrans.sizeDelta = new Vector2(0, maxHeight + 40);
        }

        public void SetData(AbilityBuffBase buff, PlayerBase player)
        {
            buffIcon.SetData(buff, player);
            // Any BuffType from SecretBuff_1 through SecretBuff_15 inclusive takes the secret
            // path, and that check runs before the SpiritCard check.
            if (buff.BuffType >= EBuffType.SecretBuff_1 && buff.BuffType <= EBuffType.SecretBuff_15)
            {
                SetData_SecretBuff(buff, player);
                return;
            }
            if (buff.BuffType == EBuffType.SpiritCard)
            {
                // The SpiritCard type is cast to GodBuffBase, so such a buff has to derive from
                // it.
                SetData_GodBuff((GodBuffBase)buff, player);
                return;
            }
            SetData_General(buff, player);
        }

        public void SetData(DiceBuff diceBuff, PlayerBase player)
        {
            buffIcon.SetData(diceBuff, player);
            var buffData = BuffExcelManager.Instance.GetDataByID(diceBuff.name);
            descText.text = diceBuff.GetRealDesc(buffData.buffDesc, player);
        }

        private void SetData_GodBuff(GodBuffBase buff, PlayerBase player)
        {
            var buffData = BuffExcelManager.Instance.GetDataByID(buff.name);
            descText.text = buff.GetRealDesc(buffData.buffDesc, player);
        }

        private void SetData_SecretBuff(AbilityBuffBase buff, PlayerBase player)
        {
            var name = string.Empty;

            // Online, only the player who owns the buff sees the row for its class name; opponents
            // get the row keyed "Secret", which hides the real buff. Offline, the class name is
            // used every time.
            if (ClientBattleControllerBase.Instance.GetConnectionType() == EBattleConnectionType.Online)
            {
                var playerIndex = player.playerIndex;
                var input = ClientBattleControllerBase.Instance.playerInputs[playerIndex];
                if (input.isSelf)
                {
                    name = buff.GetType().Name;
                }
                else
                {
                    name = Secret;
                }
            }
            else
            {
                name = buff.GetType().Name;
            }

            // The key here is a class name or "Secret", not buff.name as in the other paths, and
            // the table needs a row for it.
            var buffData = BuffExcelManager.Instance.GetDataByID(name);
            descText.text = buff.GetRealDesc(buffData.buffDesc, player);
        }

        private void SetData_General(AbilityBuffBase buff, PlayerBase player)
        {
            var buffData = BuffExcelManager.Instance.GetDataByID(buff.name);
            descText.text = buff.GetRealDesc(buffData.buffDesc, player);
        }

        public BattleSingleBuffIcon buffIcon;

        public Text titleText;

        public Text descText;

        private RectTransform rectTrans;

        private const string Secret = "Secret";
    }
}
