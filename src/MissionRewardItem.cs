/*
 * Shows one reward row as a small icon and a quantity text.
 */
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class MissionRewardItem : MonoBehaviour
{
    public Image icon;
    public Text numText;

    /// <summary>
    /// 設定畫面
    /// </summary>
    /// <param name="rewardType"></param>
    /// <param name="num"></param>
    /// <param name="cardRarityType"></param>
    public void Set(RewardType rewardType, int num, CardRarityType cardRarityType)
    {
        string rewardType_path;

        /// 優化讀取路徑，盡量將都為同個圖片的獎勵其都讀取為同個名稱圖片，且讀取該編號圖片
        if (cardRarityType != CardRarityType.None)
        {
            rewardType_path = cardRarityType.ToString();
        }
        else
        {
            rewardType_path = rewardType.ToString();
        }

        icon.sprite = StaticDataGetter.LoadRewardIconSmall(rewardType_path);
        numText.text = num.ToString();
    }
}
