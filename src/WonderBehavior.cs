/*
 * Renders a wonder on the board from WonderSundry data: an owner texture, a type icon, and a level
 * number with a star, each loaded by name through StaticDataGetter. SetData casts the sundry and
 * calls refresh, which picks the owner, type and level to show. The SetBlink methods change shader
 * properties on the base renderer to highlight the wonder.
 */
using UnityEngine;
using FenleLin;

public class WonderBehavior : SundryBehaviorBase
{
    public WonderSundry wonder;
    public Renderer baseRenderer;
    public MeshRenderer ownerRender, typeRender, levelRender, levelStarRender;

    public override void SetData(SundryObjectBase sundry)
    {
        base.SetData(sundry);
        // This is a direct cast, so a sundry of another type throws InvalidCastException; null
        // passes through, and refresh then shows the empty state.
        wonder = (WonderSundry)sundry;
        refresh();
    }

    private void refresh()
    {
        if (wonder == null)
        {
            SetOwner(-1);
            SetWonderType(EWonderType.Empty);
            SetWonderLevel(0);
        }
        else
        {
            // A level-0 wonder is shown as unowned, whatever ownerPlayer holds.
            if (wonder.level == 0)
            {
                SetOwner(-1);
            }
            else
            {
                SetOwner(wonder.ownerPlayer);
            }
            SetWonderType(wonder.wonderType);
            SetWonderLevel(wonder.level);
        }
    }

    /// <summary>
    /// The Online branch and the fallback branch choose by whether the owner's input belongs to the
    /// local player. Demo maps player 0 to the player texture and player 1 to the rival texture,
    /// and leaves the texture unchanged for other indices. Without a battle controller the neutral
    /// texture is used.
    /// </summary>
    private void SetOwner(int ownerIndex)
    {
        if (ClientBattleControllerBase.Instance != null)
        {
            if(wonder == null)
            {
                ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerX");
            }
            else if(ownerIndex == -1 || wonder?.ownerPlayer == -1 || wonder.wonderType == EWonderType.Empty)
            {
                ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerX");
            }
            else if (ClientBattleControllerBase.Instance.GetConnectionType() == Dorvimex.Game.Utilities.EBattleConnectionType.Online)
            {
                // playerInputs is indexed by owner, so ownerPlayer must be a valid index into it.
                if (ClientBattleControllerBase.Instance.playerInputs[wonder.ownerPlayer].isSelf)
                {
                    ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerPlayer");
                }
                else
                {
                    ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerRival");
                }
            }
            else if (ClientBattleControllerBase.Instance.GetConnectionType() == Dorvimex.Game.Utilities.EBattleConnectionType.Demo)
            {
                if (wonder.ownerPlayer == 0)
                {
                    ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerPlayer");
                }
                else if (wonder.ownerPlayer == 1)
                {
                    ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerRival");
                }
            }
            else
            {
                if (ClientBattleControllerBase.Instance.playerInputs[wonder.ownerPlayer].isSelf)
                {
                    ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerPlayer");
                }
                else
                {
                    ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerRival");
                }
            }
        }
        else//Just For Battle Test
        {
            ownerRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_OwnerX");
        }
    }

    private void SetWonderType(EWonderType wonderType)
    {
        if (wonderType == EWonderType.Empty)
        {
            typeRender.gameObject.SetActive(false);
        }
        else
        {
            typeRender.gameObject.SetActive(true);
            // Texture names follow the enum value's name.
            typeRender.material.mainTexture = StaticDataGetter.LoadWonderTexture(wonderType.ToString());
        }
    }

    private void SetWonderLevel(int level)
    {
        if (level == 0)
        {
            levelRender.gameObject.SetActive(false);
            levelStarRender.gameObject.SetActive(false);
        }
        else
        {
            levelRender.gameObject.SetActive(true);
            levelStarRender.gameObject.SetActive(true);
            // Level 2, for example, loads W_Level2 and W_LevelStar2.
            levelRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_Level" + level.ToString());
            levelStarRender.material.mainTexture = StaticDataGetter.LoadWonderTexture("W_LevelStar" + level.ToString());
        }
    }

    /// <summary>
    /// Zeroes the blink speed and strengths and resets the tint to white, turning off the effect
    /// set by SetBlink_01 or SetBlink_02.
    /// </summary>
    public void SetNotBlink()
    {
        baseRenderer.material.SetFloat("_BlinkSpeed", 0);
        baseRenderer.material.SetFloat("_BaseStrength", 0);
        baseRenderer.material.SetFloat("_BlinkStrength", 0);
        baseRenderer.material.SetColor("_Color", Color.white);
    }

    /// <summary>
    /// Uses the same blink settings as SetBlink_02; only the tint differs, with the distance colour
    /// here and the area colour there.
    /// </summary>
    public void SetBlink_01()
    {
        Color blinkColor = BattleDisplayUtilities.BATTLESLOT_DISTANCE;
        baseRenderer.material.SetFloat("_BlinkSpeed", 3);
        baseRenderer.material.SetFloat("_BaseStrength", 0.2f);
        baseRenderer.material.SetFloat("_BlinkStrength", 0.2f);
        baseRenderer.material.SetColor("_Color", blinkColor);
    }

    public void SetBlink_02()
    {
        Color blinkColor = BattleDisplayUtilities.BATTLESLOT_AREA;
        baseRenderer.material.SetFloat("_BlinkSpeed", 3);
        baseRenderer.material.SetFloat("_BaseStrength", 0.2f);
        baseRenderer.material.SetFloat("_BlinkStrength", 0.2f);
        baseRenderer.material.SetColor("_Color", blinkColor);
    }
}
