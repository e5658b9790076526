using System;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// The constants of the game: battle rules, card ids, display switches, lobby limits and start-up settings.
    /// </summary>
    public class GameDefinitions
    {
        /// <summary>
        /// The only instance, since the constructor is private. Every value is a readonly field set
        /// here.
        /// </summary>
        public static readonly GameDefinitions Instance = new GameDefinitions();

        private GameDefinitions()
        {
        }

        #region Start
        public readonly string CONNECTION_TYPE = "TCP";             // "TCP", else UDP
        public readonly string DEFAULT_LANGUAGE = "en";
        public readonly bool UI_NEW_LOGIN_BART_VERSION = false;     // false: LoginPanelNew is the login panel
        public readonly bool UI_NEW_LOGIN_DALTAVIA_VERSION = false;
        public readonly bool TUTORIAL_IS_ON = true;
        public readonly int TUTORIAL_OPPONENT_CHAR_ID = 1061;       // character card of the tutorial's opponent
        public readonly bool AI_TEST_IS_ON = true;                  // the test button of the main panel
        public readonly bool GOLD_FINGER_IS_ON = false;             // the developer bar of local battles
        #endregion

        #region Battle: players, mana and turns
        public readonly int BATTLE_STARTING_LIFE = 100;
        public readonly int BATTLE_STARTING_MANA = 5;
        /// <summary>
        /// With these values the second player starts with 5 + 1 = 6 mana.
        /// </summary>
        public readonly int BATTLE_SECOND_PLAYER_GAIN_MANA = 1;     // extra starting mana of the second player
        public readonly int BATTLE_GAIN_MANA_AT_TURN_START = 2;
        public readonly int BATTLE_LATE_GAME_START_TURN = 20;
        /// <summary>
        /// With these values, from turn 20 a player gains 4 mana every 2 turns instead of 2 every
        /// turn.
        /// </summary>
        public readonly int BATTLE_LATE_GAME_GAIN_MANA = 4;         // gained instead, every ..._COUNT turns of the late game
        public readonly int BATTLE_LATE_GAME_GAIN_MANA_COUNT = 2;
        public readonly int GAME_MAX_ROUND = 40;                    // turns; the battle ends by time up then
        /// <summary>
        /// With 40 turns, the reminder starts at turn 35 (40 - 5).
        /// </summary>
        public readonly int REMINDER1_DISPLAY_TURN_COUNTDOWN = 5;   // the "turns left" reminder shows this many turns before the end
        public readonly int BATTLE_DICE_MINVALUE = 1;
        public readonly int BATTLE_DICE_MAXVALUE = 6;
        public readonly bool IS_CLOCKWISEMOVE = true;               // players walk the closed road clockwise or counterclockwise
        public readonly bool IS_TEAMKILL = false;
        public readonly float PLAYER_ACTION_TIME_SERVER = 30f;      // turn time when the arena table has none
        public readonly float ServerForceMoveTime_SelectBuildWonderState = 10f;
        public readonly bool ActiveSkill_COOL_DOWN_BY_TURN = false;
        public readonly int PLAYER_ACTIVE_SKILL_COOL_DOWN_TURN = 3;
        public readonly int BATTLE_META_VERSION = 1;                // version of the battle records
        #endregion

        #region Battle: cards
        public readonly int STARTING_DRAW_CARDS_COUNT = 4;          // also the places of the hand
        /// <summary>
        /// This equals STARTING_DRAW_CARDS_COUNT, so the starting hand is already full.
        /// </summary>
        public readonly int BATTLE_MAX_HAND_CARDS = 4;
        /// <summary>
        /// This is twice the hand size of 4.
        /// </summary>
        public readonly int BATTLE_CARDS_OBJECT_COUNT = 8;          // pooled hand card objects
        public readonly int BATTLE_DECK_MIN_DISPLAY_CARDS = 1;      // the deck is refilled below this
        public readonly int SLOT_DECK_MAX_COUNT = 3;
        public readonly bool SHUFFLE_DECK_WHEN_INITIALIZING_PLAYER = true;
        public readonly bool IS_DECK_SHUFFLE_LIKE_CR = true;        // a discarded deck card goes back under the deck
        public readonly bool DRAW_ONE_CARD_AFTER_PLAY_ONE = true;
        public readonly bool MANA_COST_AT_PLAY_CARD = true;
        public readonly bool MANA_COST_AT_DRAW_CARD = false;
        /// <summary>
        /// A card that costs 4 sells for 2.
        /// </summary>
        public readonly float BATTLE_CARD_SELL_RATIO = 50f;         // percent of the cost a sold card gives back
        public readonly string CARD_PARAMETER_NO_USE = "NoUse";     // card parameter name that is not shown
        #endregion

        #region Battle: card ids (must be in the card table)
        public readonly int CARD_ID_BasicBomb = 101;
        public readonly int CARD_ID_Missile = 2;
        public readonly int CARD_ID_FireTrap = 103;
        public readonly int CARD_ID_Poison = 104;
        public readonly int CARD_ID_TakeMoneyCard = 24;
        public readonly int CARD_ID_TimeBomb = 106;
        public readonly int CARD_ID_CallUpGod = 107;
        public readonly int CARD_ID_Helmet = 111;
        public readonly int CARD_ID_Revenge = 112;
        public readonly int CARD_ID_Awake = 113;
        public readonly int CARD_ID_AntiRobbery = 114;
        public readonly int CARD_ID_AllayGod = 115;
        public readonly int CARD_ID_GodAngel = 121;
        public readonly int CARD_ID_GodDemon = 122;
        public readonly int CARD_ID_GodWealth = 123;
        public readonly int CARD_ID_GodFortune = 124;
        public readonly int CARD_ID_GodPoor = 125;
        #endregion

        #region Battle: gods and wonders
        public readonly bool DO_GODS_APPEAR = true;
        /// <summary>
        /// With these values a god stays 3 of every 6 turns.
        /// </summary>
        public readonly int GOD_APPEARENCE_TURN_COUNT = 6;          // a god appears every this many turns
        public readonly int GOD_EXIST_COUNT = 3;                    // turns a god stays on the map
        public readonly int GOD_NPC_COUNT = 5;
        public readonly float ADVANCED_ANGEL_ADDITIONAL_HEAL_RATE = 0.5f;
        public readonly float ADVANCED_DEMON_ADDITIONAL_DAMAGE_RATE = 0.5f;
        public readonly int ADVANCED_GOD_ADDITIONAL_BUFF_VALUE = 1;

        public readonly int BATTLE_WONDER_NEW_COST = 4;
        public readonly int BATTLE_MAX_WONDER_LEVEL = 3;
        public readonly bool DOES_WONDER_EFFECT_BY_OWNER_CC = true; // a wonder does nothing while its owner is frozen or sleepwalking
        public readonly bool DOES_WONDER_EXIST_LINKAGE = true;      // more wonders of a player make each stronger
        public readonly float Wonder_MissileBase_AdjustmentFactor = 0.1f;
        public readonly float Wonder_TacticCenter_AdjustmentFactor = 0.1f;
        public readonly float Wonder_FinancialCenter_AdjustmentFactor = 0.1f;
        public readonly int Wonder_TacticCenter_Debuff_RoundCount = 2;
        #endregion

        #region Battle display
        public readonly bool SHOW_CUTIN = true;
        public readonly bool SHOW_CAMERA_SHAKE = true;
        public readonly bool SHOW_EMOJI_BUBBLE = true;
        public readonly bool SHOW_SPEAK_BUBBLE = true;
        public readonly bool SHOW_MOTION_ICON = true;
        public readonly bool SHOW_POSSESS_BUFF = true;
        public readonly bool SHOW_POSSESS_DICESTEP = true;
        public readonly bool SHOW_POSSESS_HPBAR = true;
        public readonly string CUTIN_DATAID_PLAYERSTARTTURN = "PlayerStartTurn";   // keys of the localization category BattleUIText
        public readonly string CUTIN_DATAID_ROUNDCOUNTDOWN = "RoundCountDown";
        public readonly float CUTIN_ULTIMATE_SHOW_TIME = 2f;
        /// <summary>
        /// With 10 and 30, a damage of 9 uses the small effect, 10 to 29 the middle one, and 30 or
        /// more the big one.
        /// </summary>
        public readonly int DAMAGE_EFFECT_SMALL = 10;               // damages below use the small effect
        public readonly int DAMAGE_EFFECT_MIDDLE = 30;              // damages below use the middle effect, others the big one
        public readonly float DIALOG_CLOSE_TIME = 2f;               // speech and emoji bubbles
        public readonly float BATTLE_HOLD_THRESHOLD = 0.5f;         // seconds of pressing that open the info popup
        public readonly float GET_INTO_BATTLE_WAIT_TIME = 1f;
        public readonly float PLAYER_ICON_SIZE = 2f;                // orthographic size of the portrait cameras
        /// <summary>
        /// A 16:9 reference resolution of 1920 by 1080.
        /// </summary>
        public readonly int TARGET_SCREEN_WIDTH = 1920;
        public readonly int TARGET_SCREEN_HEIGHT = 1080;
        public readonly string Ally_Name_Color = "#3399FF";
        public readonly string Enemy_Name_Color = "#FF3333";
        public readonly string CARD_INCREASE_COLOR = "#33CC33";
        public readonly string CARD_DECREASE_COLOR = "#FF3333";
        /// <summary>
        /// Each value must match its prefab's name exactly. The field name is only the C# name.
        /// </summary>
        public readonly string WuMhiLion = "WuMhiLion";             // walking animations (effect prefabs)
        public readonly string Robot = "Robot";
        #endregion

        #region Lobby
        public readonly int MAX_DECK = 5;
        public readonly int MAX_CHEST = 4;
        public readonly int MAX_MAIL_CAPACITY = 50;
        public readonly int MAX_DAILY_REWARD = 3;
        public readonly TimeSpan DAILY_REWARD_OBTAIN_TIME = TimeSpan.FromHours(4);  // between two daily free rewards
        /// <summary>
        /// A chest with 180 minutes left costs 18 diamonds.
        /// </summary>
        public readonly int ONE_DIAMOND_FOR_MINUTE = 10;            // a diamond opens this many minutes of a chest
        public readonly int RECENT_USE_CARD_COUNT_TIME = 10;        // battles after which card use counts start to fade
        #endregion

        #region Notification ids (must be in the notification table)
        public readonly int NOTIFICATION_ID_MISSIONREFRESHED = 1;
        public readonly int NOTIFICATION_ID_CALLINGBACK = 2;
        public readonly int NOTIFICATION_ID_CHESTUNLOCKED = 3;
        public readonly int NOTIFICATION_ID_FORGETTOOPENCHEST = 4;
        public readonly int NOTIFICATION_ID_DAILYFREEAVAILABLE = 5;
        #endregion
    }
}
