/*
 * Renders one map grid slot. SetData picks a texture key from the slot's effect and, for wonder
 * slots, from who owns the wonder. It then gives the face renderer its own material with that
 * texture and names the object by its coordinates. The other methods tint the face through shader
 * properties for two kinds of highlight, play a step-on animation, and add or remove a digit
 * sprite that shows a step count.
 */
using FenleLin;
using UnityEngine;

public class MapSlotBehavior : FenleLinObject
{
    public MapGridSlot SlotData { get { return mSlotData; } }
    MapGridSlot mSlotData;

    public Renderer rendererSlotFace;
    public Animator animator;
    public int x;
    public int y;
    public SpriteRenderer stepNumber;
    /// <summary>
    /// Local placement of the step digit child, applied in CreateStepNumber.
    /// </summary>
    static Vector3 STEP_NUMBER_POSITION = new Vector3(6, 5, -6);
    static Vector3 STEP_NUMBER_ROTATION = new Vector3(0, 315, 0);
    static Vector3 STEP_NUMBER_SIZE = new Vector3(3, 3, 3);

    public void SetData(MapGridSlot slotData, WonderSundry wonder = null)
    {
        mSlotData = slotData;

        // Texture key; it stays Empty for a null slot, and for a demo wonder owned by neither
        // player 0 nor player 1.
        string actModeltype = "Empty";

        //Null Slot
        if (SlotData == null)
        {
            //Use clone one to share material data
            rendererSlotFace.material = new Material(rendererSlotFace.material);

            Texture slotTexture = StaticDataGetter.LoadSlotTexture(actModeltype);
            rendererSlotFace.material.SetTexture("_MainTex", slotTexture);

            // A null slot returns before the coordinates are set, so its name and its x and y keep
            // their previous values.
            return;
        }

        //Slot Effect
        if (SlotData.slotEffect == null) slotData.slotEffect = new MapSlotEffect_None();

        //specific slot texture
        if (SlotData.slotEffect.GetType() == typeof(MapSlotEffect_Wonder))
        {
            // Without a battle controller a wonder slot shows the plain road; with a controller, a
            // missing wonder, an unowned one (owner -1) or an Empty one also shows the road.
            if (ClientBattleControllerBase.Instance != null)
            {
                if (wonder == null)
                {
                    actModeltype = "WonderRoad";
                }
                else if (wonder?.ownerPlayer == -1 || wonder.wonderType == EWonderType.Empty)
                {
                    actModeltype = "WonderRoad";
                }
                else
                {
                    //online
                    if (ClientBattleControllerBase.Instance.GetConnectionType() == Dorvimex.Game.Utilities.EBattleConnectionType.Online)
                    {
                        // Online mode reads the owner from the controller's wonder table by the
                        // slot's linked wonder ID, not from the wonder passed in; that owner's
                        // input says whether it is the local player.
                        int ownerPlayer = ClientBattleControllerBase.Instance.wonderBehaTable[((MapSlotEffect_Wonder)SlotData.slotEffect).linkWonderId].wonder.ownerPlayer;
                        if (ClientBattleControllerBase.Instance.playerInputs[ownerPlayer].isSelf)
                        {
                            actModeltype = "WonderPlayer";
                        }
                        else
                        {
                            actModeltype = "WonderRival";
                        }
                    }
                    else if (ClientBattleControllerBase.Instance.GetConnectionType() == Dorvimex.Game.Utilities.EBattleConnectionType.Demo)
                    {
                        // Demo mode treats player 0 as the local side and player 1 as the rival.
                        if (wonder.ownerPlayer == 0)
                        {
                            actModeltype = "WonderPlayer";
                        }
                        else if (wonder.ownerPlayer == 1)
                        {
                            actModeltype = "WonderRival";
                        }
                    }
                    else
                    {
                        // Other connection types look up the passed wonder's owner in the
                        // controller's player inputs.
                        if (ClientBattleControllerBase.Instance.playerInputs[wonder.ownerPlayer].isSelf)
                        {
                            actModeltype = "WonderPlayer";
                        }
                        else
                        {
                            actModeltype = "WonderRival";
                        }
                    }
                }

            }
            else
            {
                actModeltype = "WonderRoad";
            }
        }
        else
        {
            // Non-wonder slots take their texture name from the table row keyed by the effect's
            // class name, for example MapSlotEffect_None.
            var slotExcel = Dorvimex.Game.Entity.MapSlotExcelManager.Instance.GetDataByID(SlotData.slotEffect.GetType().Name);
            actModeltype = slotExcel.textureName;
        }

        if (rendererSlotFace != null)
        {
            //Use clone one to share material data
            rendererSlotFace.material = new Material(rendererSlotFace.material);

            Texture slotTexture = StaticDataGetter.LoadSlotTexture(actModeltype);
            rendererSlotFace.material.SetTexture("_MainTex", slotTexture);
        }

        SetRichCoordinate(slotData.x, slotData.y);
    }

    public void SetRichCoordinate(int x, int y)
    {
        this.x = x;
        this.y = y;
        // Example: x 3 and y 7 give the name MapSlot_3_7.
        this.name = "MapSlot_" + x.ToString() + "_" + y.ToString();
    }

    public void animation_PlayerStepOn()
    {
        if (animator != null)
        {
            animator.SetTrigger("StepOn");
        }
    }

    public void SetNotBlink()
    {
        // Clears the highlight: blink speed, base strength and blink strength go to zero and the
        // tint goes to white.
        rendererSlotFace.material.SetFloat("_BlinkSpeed", 0);
        rendererSlotFace.material.SetFloat("_BaseStrength", 0);
        rendererSlotFace.material.SetFloat("_BlinkStrength", 0);
        rendererSlotFace.material.SetColor("_Color", Color.white);
    }

    public void SetBlink_01()
    {
        // Only this color differs from SetBlink_02; both set base strength 0.5 with blink speed
        // and blink strength at zero.
        Color color = BattleDisplayUtilities.BATTLESLOT_DISTANCE;
        rendererSlotFace.material.SetFloat("_BlinkSpeed", 0f);
        rendererSlotFace.material.SetFloat("_BaseStrength", 0.5f);
        rendererSlotFace.material.SetFloat("_BlinkStrength", 0);
        rendererSlotFace.material.SetColor("_Color", color);
    }

    public void SetBlink_02()
    {
        Color color = BattleDisplayUtilities.BATTLESLOT_AREA;
        rendererSlotFace.material.SetFloat("_BlinkSpeed", 0f);
        rendererSlotFace.material.SetFloat("_BaseStrength", 0.5f);
        rendererSlotFace.material.SetFloat("_BlinkStrength", 0);
        rendererSlotFace.material.SetColor("_Color", color);
    }

    public void CreateStepNumber(int step)
    {
        // Only digits 1 to 9 get a sprite; 0, negative values and 10 or more remove the current
        // digit instead.
        if (step > 0 && step <= 9)
        {
            Sprite stepSprite = StaticDataGetter.LoadNumber_Green(step);
            // Each valid call creates a new child object, parented to the slot and placed with the
            // fixed offsets.
            GameObject newGO = new GameObject();
            stepNumber = newGO.AddComponent<SpriteRenderer>();
            stepNumber.transform.SetParent(transform);

            stepNumber.transform.localPosition = STEP_NUMBER_POSITION;
            stepNumber.transform.localRotation = Quaternion.Euler(STEP_NUMBER_ROTATION);
            stepNumber.transform.localScale = STEP_NUMBER_SIZE;
            stepNumber.sprite = stepSprite;
        }
        else
        {
            DestoryStepNumber();
        }
    }

    public void DestoryStepNumber()
    {
        if (stepNumber != null)
        {
            GameObject.Destroy(stepNumber.gameObject);
        }
    }
}
