/*
 * Shows a dice roll, first resetting the fat-finger camera if it is active. When the controller
 * shows UI and the value is positive, it spawns a dice prefab, starts its animation for that value
 * and plays the dice effect. It waits until rolling stops plus fixed pauses, then destroys the
 * dice and finishes.
 */
namespace FenleLin.DisplayActionHandler
{
    public class RollDiceDAHandler : ClientDAHandlerBase<RollDiceDA>
    {
        private const float DICE_ANIM_TIME = 1f;

        protected override System.Collections.IEnumerator ExecuteDAInternal(RollDiceDA cmd, ClientBattleControllerBase controller)
        {
            if (UnityEngine.Camera.main.GetComponent<FatFingerCamera>().isFatFingerWorking)
            {
                UnityEngine.Camera.main.GetComponent<FatFingerCamera>().ResetCamera();
            }

            // 骰骰子
            if(controller.ShouldShowUI() && cmd.diceValue > 0)
            {
                UnityEngine.GameObject prefab = StaticDataGetter.LoadDicePrefab("DicePreTest");
                UnityEngine.GameObject diceGameObject = UnityEngine.GameObject.Instantiate(prefab);
                diceGameObject.transform.localScale = UnityEngine.Vector3.one;

                CreateDiceFromValue_FlipVer diceScript = diceGameObject.transform.Find("DiceAnimWrapper").GetComponent<CreateDiceFromValue_FlipVer>();
                diceScript.Init(cmd.diceValue, DICE_ANIM_TIME);

                DisplayerHandler.Instance.SetEffect(Dorvimex.Game.Utilities.TriggerEvent.Dice);
                yield return new UnityEngine.WaitForSeconds(.2f);

                while (diceScript.Rolling())
                {
                    yield return null;
                }
                yield return new UnityEngine.WaitForSeconds(.8f);

                // 刪除骰子物件
                UnityEngine.GameObject.Destroy(diceGameObject);
            }

            FinishHandler(cmd);
        }
    }
}
