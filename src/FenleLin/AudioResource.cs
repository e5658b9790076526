using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace FenleLin
{
    /// <summary>
    /// Names of the sounds and effects of the battle events, and the reactions of each character.
    /// </summary>
    public static class AudioResource
    {
        /// <summary>
        /// Localization category that the voice line ids are looked up in.
        /// </summary>
        private const string VOICE_TEXT_CATEGORY = "CharVoiceTextCategory";

        /// <summary>
        /// The animator state a character shows for an event; events not listed use DEFAULT_STATE.
        /// </summary>
        private static readonly Dictionary<string, string> eventStateNames = new Dictionary<string, string>()
        {
            { "Win", "Happy" },
            { "Lose", "Hurt" },
            { "GodGood", "Happy" },
            { "GodBad", "Hurt" },
            { "NewsGood", "Happy" },
            { "NewsBad", "Hurt" },
            { "OnSelfTeamWonder", "Happy" },
            { "OnEnemyTeamWonder", "Hurt" },
            { "StepOnBanana", "Hurt" },
            { "SecretCounter", "Hurt" },
            { "GetFreeze", "FREEZE" },
            { "SleepWalk", "Hurt" },
        };
        private const string DEFAULT_STATE = "Happy";

        private static Dictionary<RoleId, RoleAudioFaceParam> roleParams = new Dictionary<RoleId, RoleAudioFaceParam>();

        /// <summary>
        /// The effect prefab (Prefab/Effect/) of a trigger event; empty for none.
        /// </summary>
        public static string GetEffectName(TriggerEvent trigger)
        {
            if (trigger == TriggerEvent.NONE)
            {
                return string.Empty;
            }
            return trigger.ToString();
        }

        /// <summary>
        /// The trigger event of the same name as a character event, NONE when there is none.
        /// </summary>
        public static TriggerEvent GetTriggerEvent(CharacterEvent characterEvent)
        {
            TriggerEvent trigger;
            // Matches by name, so a character event with no trigger event of the same name gives
            // NONE.
            if (Enum.TryParse(characterEvent.ToString(), out trigger))
            {
                return trigger;
            }
            return TriggerEvent.NONE;
        }

        /// <summary>
        /// The reactions of a character (by its card id) to every character event.
        /// </summary>
        public static RoleAudioFaceParam RoleAudioParam(RoleId role)
        {
            RoleAudioFaceParam param;
            // Each role is built once and cached, so localization is read only on its first
            // request.
            if (roleParams.TryGetValue(role, out param))
            {
                return param;
            }

            param = new RoleAudioFaceParam(role);
            Array events = Enum.GetValues(typeof(CharacterEvent));
            // The event number is the position in Enum.GetValues, which is ordered by value.
            // Adding or reordering CharacterEvent values shifts every text id after it.
            for (int i = 0; i < events.Length; i++)
            {
                string eventName = events.GetValue(i).ToString();
                param.Datas.Add(new RoleAudioFaceParam.FaceData()
                {
                    EventName = eventName,
                    TextId = GetVoiceTextId(role, i),
                    State = GetState(eventName),
                });
            }

            roleParams.Add(role, param);
            return param;
        }

        /// <summary>
        /// Line ids are (card id * 100 + event number + 1); a line exists when the localization has it.
        /// </summary>
        private static int GetVoiceTextId(RoleId role, int eventNumber)
        {
            // Example: role 12, event number 3 gives 1204. Each role owns a block of 100 ids, so
            // event numbers above 98 run into the next role's block.
            int textId = (int)role * 100 + eventNumber + 1;
            string text = Localizer.GetLocalization(VOICE_TEXT_CATEGORY, textId.ToString(), false);
            // 0 means the role has no line for this event.
            return string.IsNullOrEmpty(text) ? 0 : textId;
        }

        private static PlayerState GetState(string eventName)
        {
            string stateName;
            if (!eventStateNames.TryGetValue(eventName, out stateName))
            {
                stateName = DEFAULT_STATE;
            }

            PlayerState state;
            // The state name must match a PlayerState name exactly, for instance "FREEZE". If it
            // doesn't, the state falls back to Happy.
            if (Enum.TryParse(stateName, out state))
            {
                return state;
            }
            return PlayerState.Happy;
        }
    }
}
