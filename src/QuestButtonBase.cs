/*
 * Base for quest list buttons. Each subclass overrides the SetData overload that fits its data,
 * and the overload it leaves alone only logs an error. The base swaps the background between
 * collectable and normal sprites. It also keeps a marker, created from notCheckImagePrefab on
 * first use, whose visibility follows a check flag.
 */
using Dorvimex.Game.EntityData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class QuestButtonBase : MonoBehaviour
{
    public Sprite canCollectBG;
    public Sprite normalBG;
    public Image bgImage;
    public GameObject notCheckImagePrefab;
    protected GameObject notCheckImage;
    #region override
    /// <summary>
    /// 如果要使用多PlayerMission用的
    /// </summary>
    /// <param name="missionDic"></param>
    /// <param name="buttonAction"></param>
    public virtual void SetData(SortedDictionary<int, PlayerMissionDBEntity> missionDic, System.Action buttonAction = null)
    {
        UnityEngine.Debug.LogError("Please use another overload function SetData( PlayerMissionDBEntity mission, Action buttonAction = null) for " + this);
    }

    /// <summary>
    /// 如果要使用單PlayerMission用的
    /// </summary>
    /// <param name="mission"></param>
    /// <param name="buttonAction"></param>
    public virtual void SetData(PlayerMissionDBEntity mission, System.Action buttonAction = null)
    {
        UnityEngine.Debug.LogError("Please use another overload function SetData( SortedDictionary<int, PlayerMissionDBEntity> missionDic, Action buttonAction = null) for " + this);
    }

    public virtual void SetBgImage(bool canCollect)
    {
        if (canCollect)
        {
            bgImage.sprite = canCollectBG;
        }
        else
        {
            bgImage.sprite = normalBG;
        }
        // The marker is shown exactly when canCollect is true, because SetNotCheckImage hides it
        // for a true argument.
        SetNotCheckImage(!canCollect);
    }
    public virtual void SetNotCheckImage(bool isCheck)
    {
        // The marker is instantiated once under this button and reused on later calls.
        if(notCheckImage == null)
        {
            notCheckImage = Instantiate(notCheckImagePrefab, transform);
        }
        // A true isCheck hides the marker and a false one shows it.
        notCheckImage.SetActive(!isCheck);
    }

    #endregion
}
