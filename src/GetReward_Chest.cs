/*
 * Drives the chest graphic through the reveal. Init sets its top and bottom sprites and keeps the
 * animator off during the map jump, and FinishMoving starts the idle shake. ShakeAndShowTotalSlot
 * plays the shake, whose animation event is relayed by GetReward_Chest_Anim to ShakeFinish and on
 * to shakeFinishCallback. Finish and Skip move the animator straight to a state for closing and
 * skipping.
 */
using System;
using UnityEngine;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class GetReward_Chest : MonoBehaviour
{
    public Action shakeFinishCallback;
    private Transform tr;
    public Transform topChest;
    public Transform botChest;
    public GameObject spinLight;
    public GetReward_Chest_Anim animWrapper;

    public Image topChestImage;
    public Image botChestImage;

    private GameObject go;

    public Animator anim;

	// Use this for initialization
	void Awake ()
    {
        tr = GetComponent<Transform>();
        go = gameObject;


	}
    /// <summary>
    /// Hooks the animation-event relay to ShakeFinish; the relay has no handler until this runs.
    /// </summary>
    private void Start()
    {
        InitAnimCallBack();
    }
    // Update is called once per frame
    void Update ()
    {
        
    }

    /// <summary>
    /// With null data the current sprites are kept; the spin light and animator are reset either
    /// way.
    /// </summary>
    public void Init(ChestDBEntity chestBaseData)
    {
        if(chestBaseData != null)
        {
            var chestID = chestBaseData.ChestTypeID;
            var excelData = ChestMainExcelManager.Instance.GetDataByID(chestID);
            var topName = excelData.topChestImageName;
            var botName = excelData.botChestImageName;

            topChestImage.sprite = StaticDataGetter.LoadUIChestTopBotSprite(topName);
            botChestImage.sprite = StaticDataGetter.LoadUIChestTopBotSprite(botName);
        }
        
        spinLight.SetActive(false);
        anim.enabled = false;
    }

    public void FinishMoving()
    {
        anim.enabled = true;
        anim.SetTrigger("StartShakeIdle");
    }

    public void ShakeAndShowTotalSlot()
    {
        anim.SetTrigger("StartShake");
        FenleLin.AudioManager.Instance.PlaySound(SoundEvent.ChestFirstOpen);
    }

    private void ShakeFinish()
    {
        Debug.Log("Bom");
        shakeFinishCallback();
        spinLight.SetActive(true);
    }

    private void InitAnimCallBack()
    {
        animWrapper.shakeFinish = ShakeFinish;
    }

    public void PopAnim()
    {
        anim.SetTrigger("PopReward");
    }

    /// <summary>
    /// A zero-length CrossFade plus Update(0) applies the Default pose at once, before the object
    /// is deactivated, so a reused chest starts from rest.
    /// </summary>
    public void Finish()
    {
        anim.CrossFade("Default",0);
        anim.Update(0);
        spinLight.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Skip()
    {
        anim.Play("PopReward");
    }


}
