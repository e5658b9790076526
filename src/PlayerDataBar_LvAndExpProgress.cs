/*
 * Shows the account level and experience bar and animates experience gains. UpdateContent loads
 * the current level and experience from the server data and sets the requirement for the next
 * level. GetExp then plays StartMoving below max level, which can raise the level and pop up a
 * level-up panel, or LvMaxMoving at max level, which only counts up the number.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;
using UnityEngine.UI;

public class PlayerDataBar_LvAndExpProgress : MonoBehaviour
{

    public Image scrollImage;
    public Text expText;
    public Text levelText;
    private int nowExp = 0;
    private int nowLv = 1;
    private int increaseAmount = 0;
    float speed = 0.2f;
    public float DelayTime = 1f;
    private int RequireExp;
    bool hasShowUpdate = false;
    void Awake()
    {
        hasShowUpdate = false;
    }

    public void UpdateContent()
    {
        var p = ClientDataController.Instance.fromServerData.playerData;
        PlayerDBEntity playerDBEntity = p.playerDBEntity;
        nowLv = playerDBEntity.AccountLevel;
        levelText.text = playerDBEntity.AccountLevel.ToString();

        if (playerDBEntity.AccountLevel < PlayerLevelUpExcelManager.Instance.GetMaxLv())
        {
            int requireExp = PlayerLevelUpExcelManager.Instance.GetNextLevelDataByLv(playerDBEntity.AccountLevel).requireExp;
            expText.text = playerDBEntity.AccountExp.ToString() + "/" + requireExp.ToString();
            scrollImage.fillAmount = (float)playerDBEntity.AccountExp / (float)requireExp;
            RequireExp = requireExp;
        }
        else
        {
            scrollImage.fillAmount = 1f;
            expText.text = playerDBEntity.AccountExp.ToString();
            // At max level the requirement is int.MaxValue, so the level-up branch in StartMoving
            // never triggers.
            RequireExp = int.MaxValue;
        }

        nowExp = playerDBEntity.AccountExp;
    }

    public void GetExp(int increaseAmount)
    {
        this.increaseAmount = increaseAmount;

        if (ClientDataController.Instance.fromServerData.playerData.playerDBEntity.AccountLevel < PlayerLevelUpExcelManager.Instance.GetMaxLv())
        {
            // Starts from nowExp and RequireExp as last set, so UpdateContent must have run first.
            StartCoroutine(StartMoving(nowExp, nowExp + increaseAmount, RequireExp));
        }
        else
        {
            StartCoroutine(LvMaxMoving(nowExp, nowExp + increaseAmount));
        }
    }

    /// <summary>
    /// After DelayTime, adds speed (0.2) exp per physics step, so a gain of 10 takes about 50
    /// steps. Crossing the requirement subtracts it from both the running value and the target,
    /// raises the level and loads the next requirement; e.g. 80/100 gaining 50 wraps at 100 and
    /// continues to 30 of the new requirement. Reaching max level hands what is left to
    /// LvMaxMoving.
    /// </summary>
    IEnumerator StartMoving(int start, int end, int denominator)
    {
        yield return new WaitForSeconds(DelayTime);

        float nowValue = start;

        while (nowValue <= end)
        {
            nowValue += speed;

            scrollImage.fillAmount = Mathf.Clamp(nowValue / denominator, 0f, 1f);

            if (nowValue >= RequireExp)
            {
                nowValue -= RequireExp;
                end -= RequireExp;
                nowLv++;
                levelText.text = nowLv.ToString();
                if (nowLv < PlayerLevelUpExcelManager.Instance.GetMaxLv())
                {
                    OverlapUIManager.Instance.Popup<LevelUpPanel>();
                    scrollImage.fillAmount = 0;
                    RequireExp = PlayerLevelUpExcelManager.Instance.GetNextLevelDataByLv(nowLv).requireExp;
                    denominator = RequireExp;
                }
                else
                {
                    StartCoroutine(LvMaxMoving(0, end));
                    break;
                }
            }
            expText.text = string.Format("{0}/{1}", (int)nowValue, denominator);
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Counts the displayed number up at the same rate with no bar, then stores the end value as
    /// nowExp.
    /// </summary>
    IEnumerator LvMaxMoving(int start, int end)
    {
        float nowValue = start;

        while (nowValue <= end)
        {
            nowValue += speed;

            expText.text = string.Format("{0}", (int)nowValue);
            yield return new WaitForFixedUpdate();
        }

        nowExp = end;
    }
}
