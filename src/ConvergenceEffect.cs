/*
 * Places a particle emitter at the canvas position matching a world point, aims it at a target
 * point, and sets its start speed, emission rate and icon material before scheduling its
 * destruction after five seconds. The two Initial overloads share these steps. They differ in the
 * camera used for the first projection and in how the icon is chosen, from an int code or from a
 * FinalRewardType. Both read the canvas from OverlapUIManager.Instance, so that instance must
 * exist before either is called.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class ConvergenceEffect : MonoBehaviour
{
    public ParticleSystem PS;

    public Material manaIcon;
    public Material HPIcon;
    public Material CashIcon;
    public Material DiamondIcon;
    public Material ExpIcon;

    public void Initial(int particleNum, Vector3 startPoint, Vector3 endPoint, int type)
    {
        // Projects with Camera.main, while the other overload uses the canvas world camera.
        var tempStart = Camera.main.WorldToScreenPoint(startPoint);
        tempStart.z = 10; //canvas与camera之间的距离

        //▼ 上面的tempStart是屏幕坐标，以下将屏幕坐标转换为canvas坐标
        Vector2 tempStart_vec2 = new Vector2(tempStart.x, tempStart.y);
        Vector2 localPoint;
        // Converts the screen point into the canvas rectangle's local space, and TransformPoint
        // then turns that into a world position on the canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform, tempStart_vec2, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
        tempStart = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);

        transform.position = tempStart;
        transform.LookAt(endPoint);

        ParticleSystem.MainModule main = PS.main;
        //根据终点与起点的距离 来设置速度
        main.startSpeed = new ParticleSystem.MinMaxCurve(Vector3.Distance(tempStart, endPoint) * 1.56f);

        ParticleSystem.EmissionModule em = PS.emission;
        float temp = Mathf.Sqrt(particleNum) * 1f;
        // The rate grows with the square root of the count: 4 gives 2, clamped up to 5; 100 gives
        // 10; 900 gives 30, clamped down to 20.
        em.rateOverTime = new ParticleSystem.MinMaxCurve(Mathf.Clamp(temp, 5f, 20f));

        Material currentIcon = null;
        // Only codes 0 and 2 pick a material; any other code leaves it null.
        switch (type)
        {
            case 0:
                currentIcon = HPIcon;
                break;
            case 2:
                currentIcon = manaIcon;
                break;
        }

        PS.GetComponent<Renderer>().material = currentIcon;

        Destroy(gameObject, 5); //五秒后销毁 防止内存泄漏
    }

    public void Initial(int particleNum, Vector3 startPoint, Vector3 endPoint, FinalRewardType type)
    {
        var tempStart = OverlapUIManager.Instance.myCanvas.worldCamera.WorldToScreenPoint(startPoint);
        tempStart.z = 10; //canvas与camera之间的距离

        //▼ 上面的tempStart是屏幕坐标，以下将屏幕坐标转换为canvas坐标
        Vector2 tempStart_vec2 = new Vector2(tempStart.x, tempStart.y);
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform, tempStart_vec2, OverlapUIManager.Instance.myCanvas.worldCamera, out localPoint);
        tempStart = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPoint);

        transform.position = tempStart;
        transform.LookAt(endPoint);

        ParticleSystem.MainModule main = PS.main;
        //根据终点与起点的距离 来设置速度
        main.startSpeed = new ParticleSystem.MinMaxCurve(Vector3.Distance(tempStart, endPoint) * 1.56f);

        ParticleSystem.EmissionModule em = PS.emission;
        float temp = Mathf.Sqrt(particleNum) * 1f;
        em.rateOverTime = new ParticleSystem.MinMaxCurve(Mathf.Clamp(temp, 5f, 20f));

        Material currentIcon = null;
        // Reward types other than these three leave the material null.
        switch (type)
        {
            case FinalRewardType.Money:
                currentIcon = CashIcon;
                break;
            case FinalRewardType.Diamond:
                currentIcon = DiamondIcon;
                break;
            case FinalRewardType.Experience:
                currentIcon = ExpIcon;
                break;
        }

        PS.GetComponent<Renderer>().material = currentIcon;

        Destroy(gameObject, 5); //五秒后销毁 防止内存泄漏
    }
}
