/*
 * Plays a text's fade-in animation. Init hides the text through the optional CanvasGroup, sets the
 * string and triggers Start. At the animation's end, AnimFinishCallBack raises callBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetReward_SingleFinal_TextAnim : MonoBehaviour
{
    public System.Action callBack;

    private Text myText;
    private Animator anim;
    private CanvasGroup cg;

    private void Awake()
    {
        myText = GetComponent<Text>();
        anim = GetComponent<Animator>();
        cg = GetComponent<CanvasGroup>();
    }

    public void Init(string inputStr)
    {
        if (cg!=null)
        {
            cg.alpha = 0;
        }
        gameObject.SetActive(true);
        myText.text = inputStr;
        anim.SetTrigger("Start");
    }

    private void AnimFinishCallBack()
    {
        callBack();
    }
}
