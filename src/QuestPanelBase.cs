/*
 * Base for quest detail panels. Each subclass must implement ClearData and should override one
 * SetData overload; the overload it leaves alone logs an error naming the panel. OnShowAnimation
 * fires the Show trigger when an animator is assigned and does nothing otherwise.
 */
using Dorvimex.Game.EntityData;
using System.Collections.Generic;
using UnityEngine;

public abstract class QuestPanelBase : MonoBehaviour
{
    public GameObject container;
    public Animator animator;

    public abstract void ClearData();

    #region override

    /// <summary>
    /// 如果要使用多PlayerMission用的
    /// </summary>
    /// <param name="missionDic"></param>
    public virtual void SetData(SortedDictionary<int, PlayerMissionDBEntity> missionDic)
    {
        UnityEngine.Debug.LogError("SetData function not implement,you may try another overload function SetData( PlayerMissionDBEntity mission ) for " + this);
    }

    /// <summary>
    /// 如果要使用單PlayerMission用的
    /// </summary>
    /// <param name="mission"></param>
    public virtual void SetData(PlayerMissionDBEntity mission)
    {
        UnityEngine.Debug.LogError("SetData function not implement,you may try another overload function SetData( SortedDictionary<int, PlayerMissionDBEntity> missionDic ) for " + this);
    }

    public void OnShowAnimation()
    {
        if (animator != null)
        {
            animator.SetTrigger("Show");
        }
    }

    #endregion
}
