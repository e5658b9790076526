/*
 * Implements a grid button that holds its coordinates and slot effect, shows a sprite for that
 * effect from the slot table, and rotates a direction image. Clicks are passed to a callback the
 * owner sets in init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FenleLin;
using System.IO;
using Dorvimex.Game.Entity;

public class MapSlotButton : MonoBehaviour
{
    public int x;
    public int y;
    public MapSlotEffectBase slotType = null;

    public Button btn;
    public Image dirImage;

    public Action<MapSlotButton> onClickDelegate;

    public void init(int x, int y, MapSlotEffectBase slotType, Action<MapSlotButton> onClickDelegate)
    {
        this.x = x;
        this.y = y;
        this.slotType = slotType;
        this.onClickDelegate = onClickDelegate;
    }
    public void SetSlotType(MapSlotEffectBase slotType)
    {
        this.slotType = slotType;
        // The table row is looked up by the effect's class name, and its textureName picks the
        // sprite. slotType must not be null.
        MapSlotExcelEntity excelData = MapSlotExcelManager.Instance.GetDataByID((slotType.GetType()).Name);
        Sprite slotSprite = StaticDataGetter.LoadSlotSprite(excelData.textureName);
        btn.GetComponent<Image>().sprite = slotSprite; ;
    }
    public void DeleteMapSlot()
    {
        slotType = null;
        // Null effect means an empty slot, which shows the default "Roll-00" sprite from
        // Resources.
        Sprite slotSprite = Resources.Load<Sprite>(Path.Combine("MapEditor", "Roll-00"));
        btn.GetComponent<Image>().sprite = slotSprite;
    }
    public void ResetDirectionImage()
    {
        Unselect();
        dirImage.gameObject.SetActive(false);
    }
    public void SetDirectionImage(EDirection dir)
    {
        dirImage.gameObject.SetActive(true);
        // UI z rotation turns counter-clockwise, so Right uses 270 and Left uses 90. Any other
        // value leaves the image visible with its previous rotation.
        switch (dir)
        {
            case EDirection.Up:
                dirImage.gameObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
                break;
            case EDirection.Right:
                dirImage.gameObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 270);
                break;
            case EDirection.Down:
                dirImage.gameObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 180);
                break;
            case EDirection.Left:
                dirImage.gameObject.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 90);
                break;
            default:
                break;
        }
    }
    public void OnClick()
    {
        // The button passes itself to the owner's handler. Nothing happens if no handler was set.
        if (onClickDelegate != null)
        {
            onClickDelegate(this);
        }
    }
    public void Select()
    {
        dirImage.color = Color.white;
    }
    public void Unselect()
    {
        dirImage.color = Color.blue;
    }
}
