/*
 * Shows one unlockable card, character or wonder with a lock that depends on an arena level, and
 * can open that lock with or without animation. Both setters load the image and keep the title and
 * description for the click popup. They then call SetLock, which compares the required level with
 * the given level or the stored one. ShowUnlockAnimation runs OpenLock, which shrinks the lock
 * over unlockTime seconds and then hides it. SkipUnlock stops that coroutine and hides the lock at
 * once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using FenleLin;

/// <summary>
/// A card, character or wonder that an arena unlocks (ArenaInfoPanel, ArenaLevelUpInfoPanel).
/// It is drawn locked when its arena is above the given level (the player's arena level by default);
/// ShowUnlockAnimation opens the lock, SkipUnlock opens it at once.
/// When clickable, a click shows its name and description.
/// </summary>
public class CardInUnlockCardPanelPrefab : MonoBehaviour
{
    public Image cardImage;
    public Image cardBackImage;
    public Text nameText;
    public GameObject lockObject;
    public Text lockLevelText;
    public Animator anim;

    /// <summary>
    /// These are the seconds over which OpenLock shrinks the lock. At zero or below, the loop is
    /// skipped and the lock hides on the first step.
    /// </summary>
    public float unlockTime = 0.4f;

    private bool canClick;
    private bool isLocked;
    private string title = string.Empty;
    private string description = string.Empty;
    private Coroutine unlockCoroutine = null;

    public void SetCardData(BaseCardExcelEntity excel, bool canClick, int originLv = -1)
    {
        this.canClick = canClick;

        // Characters use their portrait and no card back; other cards also get a back chosen by
        // rarity.
        if (excel.cardType == ECardType.Character)
        {
            cardImage.sprite = StaticDataGetter.LoadUIPortraitCharCard(excel.imageName, "01");
        }
        else
        {
            cardImage.sprite = StaticDataGetter.LoadUICardSprite(excel.imageName);
            if (cardBackImage != null)
            {
                cardBackImage.sprite = StaticDataGetter.LoadCardBack(excel.rarityType.ToString());
            }
        }

        title = excel.cardName;
        description = excel.GetDescWithoutLevel();
        nameText.text = title;

        SetLock(excel.requiredArenaLevel, originLv);
    }

    public void SetWonderData(EWonderType wonderType, bool canClick, int originLv = -1)
    {
        this.canClick = canClick;

        WonderExcelEntity excel = WonderExcelManager.Instance.GetDataByID(wonderType.ToString());
        if (excel != null)
        {
            cardImage.sprite = StaticDataGetter.LoadArenaWonderCardSprite(excel.iconName);
            title = excel.wonderName;
            description = excel.GetDescWithoutLevel();
        }
        else
        {
            title = wonderType.ToString();
            description = string.Empty;
        }
        nameText.text = title;

        SetLock(ArenaExcelManager.Instance.GetWonderUnlockLevel(wonderType), originLv);
    }

    public void ShowUnlockAnimation()
    {
        // Only a locked item animates, so a second call, or a call on an unlocked item, does
        // nothing.
        if (!isLocked)
            return;

        isLocked = false;
        if (anim != null)
        {
            anim.SetTrigger("Unlock");
        }

        if (unlockCoroutine != null)
        {
            StopCoroutine(unlockCoroutine);
        }
        unlockCoroutine = StartCoroutine(OpenLock());
    }

    public void SkipUnlock()
    {
        if (unlockCoroutine != null)
        {
            StopCoroutine(unlockCoroutine);
            unlockCoroutine = null;
        }

        isLocked = false;
        // The scale is reset because a stopped OpenLock may have left the lock shrunk.
        lockObject.transform.localScale = Vector3.one;
        lockObject.SetActive(false);
    }

    public void OnClick_Card()
    {
        if (!canClick)
            return;

        DescriptionPopup popup = OverlapUIManager.Instance.GetPanel<DescriptionPopup>(EUIPanelType.Popup);
        string text = string.IsNullOrEmpty(description) ? title : title + "\n" + description;
        popup.Init(transform as RectTransform, text);
        OverlapUIManager.Instance.PopupDirectly<DescriptionPopup>(null, true);
    }

    void SetLock(int requiredArenaLevel, int originLv)
    {
        // A negative originLv means the player's own arena level from the server data is used.
        int reachedLevel = originLv >= 0
            ? originLv
            : ClientDataController.Instance.fromServerData.playerData.playerDBEntity.ArenaLV;

        // For example, a required level of 5 with reached level 5 shows unlocked, and 6 shows
        // locked.
        isLocked = requiredArenaLevel > reachedLevel;
        lockObject.transform.localScale = Vector3.one;
        lockObject.SetActive(isLocked);
        lockLevelText.text = requiredArenaLevel.ToString();
    }

    IEnumerator OpenLock()
    {
        float elapsed = 0f;
        while (elapsed < unlockTime)
        {
            elapsed += Time.deltaTime;
            // For example, with unlockTime 0.4, after 0.1 s t is 0.25 and the lock is at scale
            // 0.75.
            float t = Mathf.Clamp01(elapsed / unlockTime);
            lockObject.transform.localScale = Vector3.one * (1f - t);
            yield return null;
        }

        // The full scale is restored before hiding, so the lock appears whole if SetLock shows it
        // again.
        lockObject.transform.localScale = Vector3.one;
        lockObject.SetActive(false);
        unlockCoroutine = null;
    }
}
