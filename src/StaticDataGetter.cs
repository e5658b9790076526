/*
 * Builds Unity Resources paths by joining fixed folder prefixes with caller-supplied names, then
 * loads the matching prefabs, textures, sprites and animation clips; it also supplies a few fixed
 * UI colours. Most loaders go through LoadAsset, which logs and throws a PrefabNotFoundException
 * when a path does not resolve, so a bad name surfaces as an exception rather than a null asset.
 * LoadEffectObject and GetBattleControllerPrefab go further and instantiate what they load, and
 * GetAllDiceAnimationClip keeps its result in a static field after the first call. No other state
 * is shared, so the methods can be called in any order.
 */
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using UnityEngine;

public static class StaticDataGetter
{
    #region GAME RESOURCES PREFIX FUNCTION

    /// <summary>
    /// Each prefix is a path relative to a Resources folder, with no file extension. Those ending
    /// in '/' name a folder, and a loader appends an asset name to it, e.g. SLOT_IMAGE_PREFIX +
    /// "Grass" gives "Prefab/MapSlot/Grass".
    /// </summary>
    const string SLOT_IMAGE_PREFIX = "Prefab/MapSlot/";
    const string SLOT_MATERIAL_PREFIX = "Texture/Tile/";
    const string SLOT_SPRITE_PREFIX = "Sprite/Slot/";
    const string CHARACTER_PREFAB_PREFIX = "Prefab/Character/";
    const string UI_RESOURCE_PREFIX = "UI/";
    const string UI_SINGLE_RESOURCE_PREFIX = "UI/SingleObject/";
    const string WORLD_UI_RESOURCE_PREFIX = "WorldUI/";
    const string UI_CHEST_RESOURCE_PREFIX = "Sprite/ChestSprite/";
    const string UI_CHEST_TOPBOT_RESOURCE_PREFIX = "Sprite/ChestSprite/TopBotPartChest/";
    const string UI_CARD_RESOURCE_PREFIX = "Sprite/CardUISprite/";
    const string UI_ARENA_WONDER_CARD_RESOURCE_PREFIX = "Sprite/ArenaWonderCardSprite/";
    const string UI_CARD_ICON_RESOURCE_PREFIX = "Sprite/CardIcon/";
    const string UI_DECKTITLE_PORTRAIT_PREFIX = "Sprite/PortraitForDeckTitle/";
    const string UI_DECK_PORTRAIT_PREFIX = "Sprite/PortraitForDeck/";
    const string UI_CHARCARD_PORTRAIT_PREFIX = "Sprite/PortraitForCharCard/";
    const string UI_PROFILE_PORTRAIT_PREFIX = "Sprite/PortraitForPlayerProfile/";
    const string UI_VS_CHARACTER_PREFIX = "Sprite/VsChar/";
    const string BATTLE_NUMBER_GREEN = "Sprite/Number/Green/";
    const string BATTLE_NUMBER_RED = "Sprite/Number/Red/";
    const string BATTLE_NUMBER_YELLOW = "Sprite/Number/Yellow/";
    const string BATTLE_NUMBER_BLUE = "Sprite/Number/Blue/";
    const string BATTLE_DICE_SPRITE_PREFIX = "Sprite/Dice/";
    /// <summary>
    /// These three are file-name stems, not folders; the dice loaders put "Sprite/Dice/" in front
    /// of them and may append a number after them.
    /// </summary>
    const string DICE_NUM_STEP_PREFIX = "dice0";
    const string DICE_NUM_ROLL_PREFIX = "Roll-0";
    const string DICE_ROLL_PREFIX = "Roll";
    const string DICE_PREFAB = "Prefab/Dice/";
    const string BATTLE_NPC_PREFIX = "Prefab/NPC/";
    const string POSSESS_OBJECT_PREFIX = "Prefab/Possess/";
    const string BATTLE_SUNDRY_PREFIX = "Prefab/Sundry/";
    const string WONDER_TEXTURE_PREFIX = "Texture/Wonders/";
    const string WONDER_ICON_PREFIX = "Sprite/Wonder/";
    const string BUFF_TEXTURE_PREFIX = "Sprite/Buff/";
    const string LOADING_PREFIX = "Sprite/LoadingPage/";
    const string ACIIVESKILL_ICON_TEXTURE_PREFIX = "Sprite/Skills/Active/";
    const string PASSIVESKILL_ICON_TEXTURE_PREFIX = "Sprite/Skills/Passive/";
    const string EFFECT_PREFIX = "Prefab/Effect/";

    const string BATTLE_CONTROLLER_NAME = "Prefab/Battle/BattleController";
    const string BATTLE_DEMO_CONTROLLER_NAME = "Prefab/Battle/BattleController";

    const string DICEANIMATION_NAME = "Animation/DiceAnimation";
    /// <summary>
    /// Cache for GetAllDiceAnimationClip. It stays null until the first call, then holds the same
    /// array for the life of the static class.
    /// </summary>
    private static AnimationClip[] allClip = null;
   
    #endregion

    /// <summary>
    /// Central loader that every path-based method below builds on. Resources.Load&lt;T&gt; yields
    /// null when nothing exists at the path or the asset there cannot be loaded as T. In that case
    /// the error is logged and the same exception is thrown, so a null is never returned and
    /// callers must catch the exception if a missing asset is acceptable.
    /// </summary>
    public static T LoadAsset<T> (string resourcePath) where T:UnityEngine.Object
    {
        T loadedObj = Resources.Load<T>(resourcePath);

        if (loadedObj == null)
        {
            // The exception carries the full requested path, so the log shows exactly which prefix
            // and name combination failed.
            PrefabNotFoundException exception = new PrefabNotFoundException(resourcePath);
            DorvimexLogger.LogError(exception.ToString());
            throw exception;
        }

        return loadedObj;
    }

    #region ASSET RESOURCE LOAD
    /// <summary>
    /// Loads the map slot prefab as a MapSlotBehavior, so the asset at the path must load as that
    /// type or LoadAsset throws. The result is the stored asset, not a scene instance.
    /// </summary>
    public static MapSlotBehavior LoadSlotPrefab (string prefabName)
    {
        MapSlotBehavior gameObject = LoadAsset<MapSlotBehavior>(SLOT_IMAGE_PREFIX + prefabName );
        return gameObject;
    }
    public static Texture LoadSlotTexture (string textureName) 
    {
        Texture texture = LoadAsset<Texture>(SLOT_MATERIAL_PREFIX + textureName);
        return texture;
    }
    /// <summary>
    /// Same folder and naming as LoadSlotTexture, but typed as Texture2D for callers that need
    /// pixel-level access or sprite creation.
    /// </summary>
    public static Texture2D LoadSlotTexture2D(string textureName)
    {
        Texture2D texture = LoadAsset<Texture2D>(SLOT_MATERIAL_PREFIX + textureName);
        return texture;
    }
    public static Sprite LoadSlotSprite (string textureName) 
    {
        Sprite sprite = LoadAsset<Sprite>(SLOT_SPRITE_PREFIX + textureName);
        return sprite;
    }
    /// <summary>
    /// The prefab sits in a subfolder with its own name, so the name appears twice: "Knight"
    /// resolves to "Prefab/Character/Knight/Knight".
    /// </summary>
    public static BattleCharacter LoadCharacterPrefab (string prefabName)
    {
        BattleCharacter character = LoadAsset<BattleCharacter>(CHARACTER_PREFAB_PREFIX + prefabName + "/" + prefabName);
        return character;
    }
    public static GameObject LoadUI (string prefabName)
    {
        GameObject ui = LoadAsset<GameObject>(UI_RESOURCE_PREFIX + prefabName);
        return ui;
    }
    public static GameObject LoadUISingleObject (string prefabName)
    {
        GameObject ui = LoadAsset<GameObject>(UI_SINGLE_RESOURCE_PREFIX + prefabName);
        return ui;
    }
    public static GameObject LoadWorldUI (string prefabName) 
    {
        GameObject worldUI = LoadAsset<GameObject>(WORLD_UI_RESOURCE_PREFIX + prefabName);
        return worldUI;
    }
    public static Sprite LoadUIChestSprite (string prefabName)
    {
        Sprite chestSprite = LoadAsset<Sprite>(UI_CHEST_RESOURCE_PREFIX + prefabName);
        return chestSprite;
    }
    public static Sprite LoadUIChestTopBotSprite (string prefabName)
    {
        Sprite chestTopBotSprite = LoadAsset<Sprite>(UI_CHEST_TOPBOT_RESOURCE_PREFIX + prefabName);
        return chestTopBotSprite;
    }
    public static Sprite LoadUICardSprite (string prefabName)
    {
        Sprite cardSprite = LoadAsset<Sprite>(UI_CARD_RESOURCE_PREFIX + prefabName);
        return cardSprite;
    }
    public static Sprite LoadArenaWonderCardSprite(string prefabName)
    {
        Sprite cardSprite = LoadAsset<Sprite>(UI_ARENA_WONDER_CARD_RESOURCE_PREFIX + prefabName);
        return cardSprite;
    }
    public static Sprite LoadUICardIcon (string prefabName)
    {
        Sprite cardIcon = LoadAsset<Sprite>(UI_CARD_ICON_RESOURCE_PREFIX + prefabName);
        return cardIcon;
    }
    /// <summary>
    /// The name and number are joined with no separator, so ("Hero", "01") resolves to
    /// "Sprite/PortraitForDeckTitle/Hero01". The number is taken as text, so callers control any
    /// zero padding. The three portrait loaders that follow build their paths the same way.
    /// </summary>
    public static Sprite LoadUIPortraitForDeckTitle (string prefabName, string number)
    {
        Sprite cardPortrait = LoadAsset<Sprite>(UI_DECKTITLE_PORTRAIT_PREFIX + prefabName + number);
        return cardPortrait;
    }
    public static Sprite LoadUIPortraitForDeck(string prefabName, string number)
    {
        Sprite cardPortrait = LoadAsset<Sprite>(UI_DECK_PORTRAIT_PREFIX + prefabName+ number);
        return cardPortrait;
    }
    public static Sprite LoadUIPortraitCharCard(string prefabName, string number)
    {
        Sprite cardPortrait = LoadAsset<Sprite>(UI_CHARCARD_PORTRAIT_PREFIX + prefabName + number);
        return cardPortrait;
    }
    public static Sprite LoadUIPortraitForPlayerProfile(string prefabName, string number)
    {
        Sprite cardPortrait = LoadAsset<Sprite>(UI_PROFILE_PORTRAIT_PREFIX + prefabName + number);
        return cardPortrait;
    }
    public static Sprite LoadUIVSChar(string prefabName)
    {
        Sprite cardVsChar = LoadAsset<Sprite>(UI_VS_CHARACTER_PREFIX + prefabName);
        return cardVsChar;
    }
    /// <summary>
    /// Loads the sprite whose file name is the decimal value, e.g. 12 gives
    /// "Sprite/Number/Green/12". A negative value is logged and the "0" sprite is returned instead
    /// of throwing. A value with no sprite of its own still throws through LoadAsset. The Red,
    /// Yellow and Blue variants below follow the same rule.
    /// </summary>
    public static Sprite LoadNumber_Green (int buffNum) 
    {
        if (buffNum < 0)
        {
            // Literal path equal to BATTLE_NUMBER_GREEN + "0", used as the fallback image for
            // negative input.
            Sprite sprite = LoadAsset<Sprite>("Sprite/Number/Green/0");
            DorvimexLogger.LogError("Buff num less than zero");
            return sprite;
        }
        Sprite numberGreen = LoadAsset<Sprite>(BATTLE_NUMBER_GREEN + buffNum.ToString());
        return numberGreen;
    }
    public static Sprite LoadNumber_Red (int buffNum)
    {
        if (buffNum < 0)
        {
            DorvimexLogger.LogError("Buff num less than zero");
            Sprite sprite = LoadAsset<Sprite>("Sprite/Number/Red/0");
            return sprite;
        }
        Sprite numberRed = LoadAsset<Sprite>(BATTLE_NUMBER_RED + buffNum.ToString());
        return numberRed;
    }
    public static Sprite LoadNumber_Yellow (int buffNum)
    {
        if (buffNum < 0)
        {
            DorvimexLogger.LogError("Buff num less than zero");
            Sprite sprite = LoadAsset<Sprite>("Sprite/Number/Yellow/0");
            return sprite;
        }
        Sprite numberYellow = LoadAsset<Sprite>(BATTLE_NUMBER_YELLOW + buffNum.ToString());
        return numberYellow;
    }
    public static Sprite LoadNumber_Blue (int buffNum)
    {
        if (buffNum < 0)
        {
            DorvimexLogger.LogError("Buff num less than zero");

            Sprite sprite = LoadAsset<Sprite>("Sprite/Number/Blue/0");
            return sprite;
        }
        Sprite numberBlue = LoadAsset<Sprite>(BATTLE_NUMBER_BLUE + buffNum.ToString());
        return numberBlue;
    }
    /// <summary>
    /// The number follows "dice0" directly, so 3 resolves to "Sprite/Dice/dice03" and 10 to
    /// "Sprite/Dice/dice010".
    /// </summary>
    public static Sprite LoadDiceNum_Step(int stepNum)
    {
        Sprite diceNum = LoadAsset<Sprite>("Sprite/Dice/" + DICE_NUM_STEP_PREFIX + stepNum);

        return diceNum;
    }
    /// <summary>
    /// Same pattern with the "Roll-0" stem: 2 resolves to "Sprite/Dice/Roll-02".
    /// </summary>
    public static Sprite LoadDiceNum_Roll(int stepNum)
    {
        Sprite diceStatus = LoadAsset<Sprite>("Sprite/Dice/" + DICE_NUM_ROLL_PREFIX + stepNum);
        
        return diceStatus;
    }
    /// <summary>
    /// Takes no number, so the path is just "Sprite/Dice/Roll".
    /// </summary>
    public static Sprite LoadDiceRoll()
    {
        Sprite diceNum = LoadAsset<Sprite>("Sprite/Dice/" + DICE_ROLL_PREFIX);
        return diceNum;
    }
    public static Sprite LoadDiceStatus (string name)
    {
        Sprite diceStatus = LoadAsset<Sprite>(BATTLE_DICE_SPRITE_PREFIX + name);
        return diceStatus;
    }
    public static GameObject LoadDicePrefab (string name)
    {
        GameObject diceStatus = LoadAsset<GameObject>(DICE_PREFAB + name);
        return diceStatus;
    }
    public static GameObject LoadBattleNPC(string prefabName)
    {
        GameObject battleNPC = LoadAsset<GameObject>(BATTLE_NPC_PREFIX + prefabName);
        return battleNPC;
    }
    public static GameObject LoadPossessObj(string prefabName)
    {
        GameObject battleNPC = LoadAsset<GameObject>(POSSESS_OBJECT_PREFIX + prefabName);
        return battleNPC;
    }
    public static GameObject LoadBattleSundry (string prefabName)
    {
        GameObject battleSundry = LoadAsset<GameObject>(BATTLE_SUNDRY_PREFIX + prefabName);
        return battleSundry;
    }
    public static Texture LoadWonderTexture (string textureName)
    {
        Texture wonderTexture = LoadAsset<Texture>(WONDER_TEXTURE_PREFIX + textureName);
        return wonderTexture;
    }
    public static Sprite LoadWonderIcon (string iconName)
    {
        Sprite wonderIcon = LoadAsset<Sprite>(WONDER_ICON_PREFIX + iconName);
        return wonderIcon;
    }
    public static Sprite LoadBuffIcon (string textureName)
    {
        Sprite buffIcon = LoadAsset<Sprite>(BUFF_TEXTURE_PREFIX + textureName);
        return buffIcon;
    }
    public static Sprite LoadLoadingPage (string iconName)
    {
        Sprite loadingPageSprite = LoadAsset<Sprite>(LOADING_PREFIX + iconName);
        return loadingPageSprite;
    }
    public static Sprite LoadActiveSkillIcon (string textureName)
    {
        Sprite skillIcon = LoadAsset<Sprite>(ACIIVESKILL_ICON_TEXTURE_PREFIX + textureName);
        return skillIcon;
    }
    public static Sprite LoadPassiveSkillIcon (string textureName)
    {
        Sprite skillIcon = LoadAsset<Sprite>(PASSIVESKILL_ICON_TEXTURE_PREFIX + textureName);
        return skillIcon;
    }

    /// <summary>
    /// Returns the prefab asset itself, not a copy. Changes made to it apply to the stored asset
    /// and to anything instantiated from it afterwards.
    /// </summary>
    public static GameObject LoadEffectPrefab (string name)
    {
        return LoadAsset<GameObject>(EFFECT_PREFIX + name);
    }
    /// <summary>
    /// Each call creates a new scene object from the effect prefab, and the caller owns it and is
    /// responsible for destroying it. A missing prefab raises the exception from LoadAsset.
    /// </summary>
    public static GameObject LoadEffectObject (string name)
    {
        GameObject effectPrefab = LoadEffectPrefab(name);
        if (effectPrefab != null)
        {
            GameObject effectObject = Object.Instantiate<GameObject>(effectPrefab);
            return effectObject;
        }
        else
        {
            
            return null;
        }

    }

    /// <summary>
    /// 載入戰鬥控制器
    /// </summary>
    public static BattleControllerPrefabSetting GetBattleControllerPrefab(EBattleConnectionType type) {

        // Both branches load the same BATTLE_CONTROLLER_NAME prefab and instantiate it the same
        // way, so every connection type currently gets the same controller.
        if (type == EBattleConnectionType.Demo) {
            GameObject entryTemplate = LoadAsset<GameObject>(BATTLE_CONTROLLER_NAME);
            if (entryTemplate != null) {
                GameObject obj = Object.Instantiate<GameObject>(entryTemplate);
                // The new instance stays in the scene even though only its component is returned.
                // GetComponent returns null if the prefab root lacks a
                // BattleControllerPrefabSetting, and in that case the instantiated object is still
                // left behind.
                return obj.GetComponent<BattleControllerPrefabSetting>();
            }
            else {
                return null;
            }
        }
        else {
            GameObject entryTemplate = LoadAsset<GameObject>(BATTLE_CONTROLLER_NAME);
            if (entryTemplate != null) {
                GameObject obj = Object.Instantiate<GameObject>(entryTemplate);
                return obj.GetComponent<BattleControllerPrefabSetting>();
            }
            else {
                return null;
            }
        }

    }

    /// <summary>
    /// 載入所有骰子動畫
    /// </summary>
    public static AnimationClip[] GetAllDiceAnimationClip() {
        // Only the first call hits Resources; later calls return the same array, so any change a
        // caller makes to its elements is seen by every other caller.
        if (allClip == null) {
            allClip = Resources.LoadAll<AnimationClip>(DICEANIMATION_NAME);
        }
        return allClip;
    }

    #endregion

    #region  Directory	Sprite/CardBack

    const string UI_DECK_EDIT_CARDBACK_PREFIX = "Sprite/CardBack/";

    public static Sprite LoadCardBack(string textureName)
    {
        Sprite texture = LoadAsset<Sprite>(UI_DECK_EDIT_CARDBACK_PREFIX + textureName);
        return texture;
    }

    /// <summary>
    /// Color32 values are 0–255 per channel and convert implicitly to Color's 0–1 range; for
    /// example, 255 becomes 1.0 and 74 becomes about 0.29. Every case has full alpha, and any
    /// rarity not listed falls through to opaque white.
    /// </summary>
    public static Color LoadColorForRarity(CardRarityType rarityType)
    {
        switch (rarityType)
        {
            case CardRarityType.normal:
                return new Color32(74, 255, 133, 255);
            case CardRarityType.rare:
                return new Color32(135, 228, 255, 255);
            case CardRarityType.epic:
                return new Color32(219, 149, 255, 255);
            case CardRarityType.legendary:
                return new Color32(254, 255, 152, 255);
            default:
                return new Color32(255, 255, 255, 255);
        }
        
    }

    /// <summary>
    /// Active tabs are plain white, and inactive tabs use the fixed opaque RGB (59, 199, 218).
    /// </summary>
    public static Color LoadColorForActiveOrDisactiveTab (bool active)
    {
        if (active)
        {
            return Color.white;
        }
        else
            return new Color32(59, 199, 218, 255);

    }


    #endregion  //Sprite/CardBack

    #region  Directory	Sprite/DeckUI
    const string UI_CARDDECK_BAR_PREFIX = "Sprite/DeckUI/";
    public static Sprite LoadScrollBarImage(string color)
    {
        // The "Bar" stem comes before the caller's text, so "Red" resolves to
        // "Sprite/DeckUI/BarRed".
        Sprite bar = LoadAsset<Sprite>(UI_CARDDECK_BAR_PREFIX + "Bar" + color);
        return bar;
    }

    #endregion  //Sprite/DeckUI

    #region Share image
    const string UI_SHARE_PREFIX = "Sprite/Share/";
    public static Sprite LoadUIShareImage(string name)
    {
        Sprite cardskillicon = LoadAsset<Sprite>(UI_SHARE_PREFIX + name);
        return cardskillicon;
    }

    #endregion  

    #region CardInfoIcon path
    const string UI_CARDINFO_ICON_PREFIX = "Sprite/CardInfoIcon/";
    public static Sprite LoadCardInfoIconImage(string name)
    {
        Sprite cardskillicon = LoadAsset<Sprite>(UI_CARDINFO_ICON_PREFIX + name);

        return cardskillicon;
    }

    #endregion //CardInfoIcon path

    #region DeckCardTab path
    const string UI_DECKCARD_TAB_PREFIX = "Sprite/CardDeckTab/";

    /// <summary>
    /// Both paths are written out in full under the same folder as UI_DECKCARD_TAB_PREFIX: open
    /// picks "BtnTab" and closed picks "BtnTabx".
    /// </summary>
    public static Sprite LoadTabSprite(bool open)
    {
        Sprite tab;
        if (open)
        {
            tab = LoadAsset<Sprite>("Sprite/CardDeckTab/BtnTab");
        }
        else
        {
            tab = LoadAsset<Sprite>("Sprite/CardDeckTab/BtnTabx");
        }



        return tab;
    }


    #endregion //DeckCardTab path

    #region AttrIcon path
    const string UI_ATTRIBUTE_ICON_PREFIX = "Sprite/AttrIcon/";

    public static Sprite LoadAttrIconSprite(string name)
    {
        Sprite cardskillicon = LoadAsset<Sprite>(UI_ATTRIBUTE_ICON_PREFIX + name);

        return cardskillicon;
    }

    #endregion //AttrIcon path

    #region CardInfoPanel path
    const string UI_CARDINFO_PANEL_PREFIX = "Sprite/CardInfoPanel/";
    public static Sprite LoadCardInfoPanelSprite(string name)
    {
        Sprite spr = LoadAsset<Sprite>(UI_CARDINFO_PANEL_PREFIX + name);
        return spr;
    }

    #endregion //CardInfoPanel path

    #region RoleTokenQuest path
    const string UI_ROLETOKEN_PREFIX = "Sprite/roleToken/";
    public static Sprite LoadRoleToken(string imageName)
    {
        Sprite sprite = LoadAsset<Sprite>(UI_ROLETOKEN_PREFIX + imageName);

        return sprite;
    }
    #endregion

    #region RewardQuest path
    const string UI_QUEST_PREFIX = "Sprite/Quest/";
    const string UI_QUEST_REWARD_ICON_BIG_PREFIX = "Sprite/Quest/RewardIconBig/";
    const string UI_QUEST_REWARD_ICON_SMALL_PREFIX = "Sprite/Quest/RewardIconSmall/";
    const string UI_QUEST_BUTTON_PREFIX = "Prefab/Quest/";

    public static Sprite LoadQuestImage(string imageName)
    {
        Sprite sprite = LoadAsset<Sprite>(UI_QUEST_PREFIX + imageName);

        return sprite;
    }

    public static Sprite LoadRewardIconBig(string imageName)
    {
        Sprite sprite = LoadAsset<Sprite>(UI_QUEST_REWARD_ICON_BIG_PREFIX + imageName);
        return sprite;
    }

    public static Sprite LoadRewardIconSmall(string imageName)
    {
        Sprite sprite = LoadAsset<Sprite>(UI_QUEST_REWARD_ICON_SMALL_PREFIX + imageName);

        return sprite;
    }


    public static GameObject LoadQuestButton(string name)
    {
        return LoadAsset<GameObject>(UI_QUEST_BUTTON_PREFIX + name);
    }
    #endregion

    #region ReceivePortrait path
    const string UI_PORTRAIT_PREFIX = "Sprite/Portrait/";

    public static Sprite LoadPortraitSprite(string name)
    {
        return LoadAsset<Sprite>(UI_PORTRAIT_PREFIX + name);
    }
    #endregion
    #region  Tutorial path
    const string TUTORIAL_PREFIX = "Tutorial/";

    /// <summary>
    /// Formats the folder for one tutorial number; for example, 2 gives "Tutorial/Version2/".
    /// </summary>
    public static string GetTutorialPath(int tutorialType)
    {
        var prefixPath = string.Format("Tutorial/Version{0}/", tutorialType);
        return prefixPath;
    }

    public static T LoadTutorialObjct<T>(int tutorialType, string name) where T : UnityEngine.Object
    {
        string prefix = GetTutorialPath(tutorialType);
        // The path actually loaded is TUTORIAL_PREFIX, the number, a slash and the name, so (2,
        // "Intro") resolves to "Tutorial/2/Intro". The string from GetTutorialPath is stored in
        // prefix but not used in that path.
        return LoadAsset<T>(TUTORIAL_PREFIX + tutorialType + "/" + name);
    }
    #endregion
    #region  Emoji path
    const string EMOJI_PREFIX = "Sprite/Emoji";

    public static Sprite LoadEmojiSprite(string name, string emoji)
    {   
        // Set name and emoji are joined with a slash, so ("Cat", "Smile") resolves to
        // "Sprite/Emoji/Cat/Smile".
        return LoadAsset<Sprite>("Sprite/Emoji/" + name + "/" + emoji);
    }
    public static Sprite LoadEmojiSprite(string combineName)
    {
        // Takes an already joined relative path such as "Cat/Smile", so it loads the same asset as
        // the two-argument overload.
        return LoadAsset<Sprite>("Sprite/Emoji/" + combineName);
    }

    #endregion


    #region  Option
    const string OPTION_PREFIX = "Sprite/Option/";

    /// <summary>
    /// On maps to "BtnGreen" and off to "BtnRed" in the Option folder.
    /// </summary>
    public static Sprite LoadBinarySwitchButtonSprite(bool isOn)
    {
        if (isOn)
        {
            return LoadAsset<Sprite>(OPTION_PREFIX + "BtnGreen");
        }
        else
        {
            return LoadAsset<Sprite>(OPTION_PREFIX + "BtnRed");
        }

    }

    #endregion

    #region  Atlas

    const string SLOT_ATLAS = "Atlas/SquareAtlas";
    public static Sprite[] LoadSquareAtlas ()
    {
        // Calls Resources directly rather than going through LoadAsset, so nothing is logged or
        // thrown when the atlas holds no sprites. The result is not cached, so each call reloads.
        return Resources.LoadAll<Sprite>(SLOT_ATLAS);
    }

    #endregion

    #region  Battle UI
    const string BATTLE_UI_PREFIX = "Sprite/Battle/";
    const string BATTLE_ISLAND_OR_BG_POS = "Sprite/Map/";

    public static Sprite LoadBattleUISprite (string name)
    {
        return LoadAsset<Sprite>(BATTLE_UI_PREFIX +name);
    }  
    public static Sprite GetBattleIslandOrBG (string name)
    {
        return LoadAsset<Sprite>(BATTLE_ISLAND_OR_BG_POS + name);
    }
    #endregion


    #region 主畫面
    const string MAIN_UI_CHESTICON = "Sprite/MainPanelChestIcon/";
    /// <summary>
    ///傳入寶箱圖示名稱加載圖示。 
    /// </summary>
    /// <param name="name">寶箱圖示檔名</param>
    public static Sprite LoadMainChestIconSprite(string name)
    {
        return LoadAsset<Sprite>(MAIN_UI_CHESTICON + name);
    }

    const string MAIN_UI_CARD_TYPE = "Sprite/CardType/";
    /// <summary>
    ///傳入卡牌型態名稱加載圖示。 
    /// </summary>
    /// <param name="name">卡牌型態圖示檔名</param>
    public static Sprite LoadCardTypeSprite(string name)
    {
        return LoadAsset<Sprite>(MAIN_UI_CARD_TYPE + name);
    }
    #endregion 主畫面


    #region  CharacterArrow 
    /// <summary>
    /// The path starts with "Play/" instead of the "Prefab/" folder used by the other prefab
    /// prefixes.
    /// </summary>
    const string CHARACTER_ARROW_PREFAB = "Play/CharacterArrow/CharacterArrow";
    public static CharacterArrow LoadCharacterArrow()
    {
     // Loaded as the CharacterArrow type, so the asset must load as that type or LoadAsset throws.
     // The caller receives the stored prefab, not an instance.
     return LoadAsset<CharacterArrow>(CHARACTER_ARROW_PREFAB);
    }

    /// <summary>
    /// The local player's side gets "PlayerArrow" and the other side gets "RivalArrow", both from
    /// the Battle sprite folder used by BATTLE_UI_PREFIX.
    /// </summary>
    public static Sprite LoadCharacterArrowSprite(bool isSelf)
    {
        if (isSelf)
        {
            return LoadAsset<Sprite>("Sprite/Battle/PlayerArrow");
        }
        else
            return LoadAsset<Sprite>("Sprite/Battle/RivalArrow");
    }

    #endregion

}
