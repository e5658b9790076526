/*
 * Builds the end summary. Init clears old tiles and plays the heading text. The heading's finish
 * callback, PopulateAllSlots, adds one GetReward_FinalSingle_Pre tile per reward and then raises
 * FinishShowing.
 */
using UnityEngine;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;

public class GetReward_TotalFinalPanel : MonoBehaviour
{
    public System.Action FinishShowing;

    public Transform populateAllSlotsPlace;

    public GameObject finalSingePre;
    public GetReward_SingleFinal_TextAnim fadeInText;

    ChestEssentialRewardData reward;

    private void Awake()
    {
        fadeInText.callBack = PopulateAllSlots;
    }

    public void Init(ChestEssentialRewardData reward)
    {
        // Destroy takes effect at the end of the frame, so old tiles remain as children until
        // then; new ones are added only after the heading animation.
        foreach(Transform child in populateAllSlotsPlace)
        {
            Destroy(child.gameObject);
        }

        this.reward = reward;
        gameObject.SetActive(true);
        fadeInText.Init("YOU Got");
    }

    private void PopulateAllSlots()
    {
        foreach(SingleChestEssentialReward singleReward in reward.chestRewardDBTable.Values)
        {
            var singleFinalObject = Instantiate(finalSingePre, populateAllSlotsPlace).GetComponent<GetReward_FinalSingle_Pre>();
            singleFinalObject.Init(singleReward);
        }

        FinishShowing();
    }
}
