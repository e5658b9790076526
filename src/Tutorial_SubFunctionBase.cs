/*
 * Base for tutorial steps that take three string parameters. Finishing a step asks the tutorial
 * runtime manager to recheck the tutorial.
 */
using System.Xml.Schema;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial함수에 들어가는 Base함수들을 처리하는 스크립트
/// </summary>
public class Tutorial_SubFunctionBase : MonoBehaviour
{
    public virtual void RunFunctions(string param1, string param2, string param3)
    {

    }

    public virtual void FinishThisSubFunction()
    {
        TutorialRuntimeManager.instance.RecheckTutorial();
    }
}
