/*
 * Writes, every frame, the long-format time left until the next normal daily mission; once that
 * time is zero or less, the text keeps its last value.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyNormalWaitButton : QuestButtonBase
{
    public Text timeCounting;

    private System.TimeSpan difTime;
    #region override

    #endregion

    private void SetRemainTime()
    {
        this.difTime = MainQuestPanel.Instance.GetDailyNormalLeftTime();

        if (difTime > System.TimeSpan.Zero)
        {
            timeCounting.text = Dorvimex.Core.TimeControl.GetTimeFormatLong(this.difTime,enableFinishTimeCornerText:true);
        }
    }

    void Update()
    {
        SetRemainTime();
    }
}
