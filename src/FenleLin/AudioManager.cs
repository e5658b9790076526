/*
 * Records, for each of three channels, which music, sound or voice name was last asked for, and
 * decides whether a channel can be heard. A channel counts as muted only through SetMuteStaus, and
 * its volume comes from SetVolume if one was set. Otherwise the on/off switch and volume come from
 * the client's local options. Music requests are stored whatever the channel's state, while sound
 * and voice requests are dropped when IsAudible is false. Instance creates the component on
 * demand, and Awake registers it.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace FenleLin
{
    /// <summary>
    /// Plays the music, sound effects and voices of the game, by name, on three channels
    /// ("music", "soundFx", "voice"). A channel is heard when the player's options have it on
    /// (ClientLocalData music_on / soundFx_on / voice_on) and it is not muted; its volume starts
    /// from the stored option volume. It keeps what each channel plays last.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public const string MUSIC = "music";
        public const string SOUND_FX = "soundFx";
        public const string VOICE = "voice";

        private const string MAIN_MUSIC = "MainMusic";
        private const string BATTLE_MUSIC = "BattleMusic";
        private const string BATTLE_WIN_MUSIC = "BattleWin";
        private const string BATTLE_LOSE_MUSIC = "BattleLose";
        private const float OPTION_VOLUME_SCALE = 100f;

        private static AudioManager mInstance = null;

        public static AudioManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    // AddComponent runs Awake at once on the new active object, so mInstance is
                    // already set when the next line returns it.
                    new GameObject(typeof(AudioManager).Name).AddComponent<AudioManager>();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Holds only volumes set through SetVolume; a tag missing here falls back to the option
        /// volume.
        /// </summary>
        private Dictionary<string, float> volumes = new Dictionary<string, float>();
        /// <summary>
        /// A tag missing here counts as not muted.
        /// </summary>
        private Dictionary<string, bool> mutes = new Dictionary<string, bool>();
        /// <summary>
        /// Maps a channel tag to the name last played on it; an empty string marks silence or a
        /// stop.
        /// </summary>
        private Dictionary<string, string> playing = new Dictionary<string, string>();

        private void Awake()
        {
            // Whichever instance wakes last becomes the shared one.
            mInstance = this;
        }

        private void OnDestroy()
        {
            // Destroying an instance that is not the registered one leaves the registered one in
            // place.
            if (mInstance == this)
            {
                mInstance = null;
            }
        }

        #region Music
        public void PlayMainMusic()
        {
            PlayMusic(MAIN_MUSIC);
        }

        public void PlayBattleMusic()
        {
            PlayMusic(BATTLE_MUSIC);
        }

        /// <summary>
        /// Silence on the music channel (e.g. while a chest opens).
        /// </summary>
        public void PlayEmptyMusic()
        {
            // Stores the same empty name that StopAudio writes.
            PlayMusic(string.Empty);
        }

        public void PlayBattleOver(bool isWin)
        {
            PlayMusic(isWin ? BATTLE_WIN_MUSIC : BATTLE_LOSE_MUSIC);
        }

        public void PlayMusic(string musicName)
        {
            playing[MUSIC] = musicName;
        }
        #endregion

        #region Sound and voice
        public void PlaySound(TriggerEvent trigger)
        {
            // NONE records nothing and leaves the last sound in place.
            if (trigger == TriggerEvent.NONE)
            {
                return;
            }
            PlaySound(trigger.ToString());
        }

        public void PlaySound(CharacterEvent characterEvent)
        {
            PlaySound(characterEvent.ToString());
        }

        public void PlaySound(SoundEvent soundEvent)
        {
            PlaySound(soundEvent.ToString());
        }

        public void PlaySound(string soundName)
        {
            // A null or empty name, or a channel that can't be heard, is ignored and the previous
            // entry is kept.
            if (string.IsNullOrEmpty(soundName) || !IsAudible(SOUND_FX))
            {
                return;
            }
            playing[SOUND_FX] = soundName;
        }

        /// <summary>
        /// The line of a character (by card id) for one of its events.
        /// </summary>
        public void PlayVoice(int characterID, string trigger)
        {
            if (!IsAudible(VOICE))
            {
                return;
            }
            // The entry joins the id and trigger, so character 12 with "Win" is stored as
            // "12_Win".
            playing[VOICE] = characterID + "_" + trigger;
        }
        #endregion

        #region Channels
        public void StopAudio(string audioTag)
        {
            playing[audioTag] = string.Empty;
        }

        public void SetVolume(string audioTag, float volume)
        {
            // Clamped to 0..1, so 1.5 stores 1 and -0.2 stores 0; from then on this value hides
            // the option volume for the tag.
            volumes[audioTag] = Mathf.Clamp01(volume);
        }

        public float GetVolume(string audioTag)
        {
            float volume;
            // A value set through SetVolume takes precedence over the stored options.
            if (volumes.TryGetValue(audioTag, out volume))
            {
                return volume;
            }
            return GetOptionVolume(audioTag);
        }

        public void SetMuteStaus(string audioTag, bool isMute)
        {
            mutes[audioTag] = isMute;
        }

        /// <summary>
        /// Whether a channel is heard: on in the options, not muted, and not at volume 0.
        /// </summary>
        public bool IsAudible(string audioTag)
        {
            bool isMute;
            // An explicit mute wins before the options or volume are checked.
            if (mutes.TryGetValue(audioTag, out isMute) && isMute)
            {
                return false;
            }
            // A volume of 0, for example SetVolume(tag, 0), silences the channel even when the
            // option has it on.
            return IsOnInOptions(audioTag) && GetVolume(audioTag) > 0f;
        }

        private bool IsOnInOptions(string audioTag)
        {
            // With no controller or local data yet, every channel is treated as on.
            if (ClientDataController.Instance == null || ClientDataController.Instance.clientLocalData == null)
            {
                return true;
            }

            var localData = ClientDataController.Instance.clientLocalData;
            switch (audioTag)
            {
                case MUSIC:
                    return localData.music_on;
                case SOUND_FX:
                    return localData.soundFx_on;
                case VOICE:
                    return localData.voice_on;
                default:
                    // Tags other than the three channels are always on.
                    return true;
            }
        }

        private float GetOptionVolume(string audioTag)
        {
            // Without local data, every channel defaults to full volume.
            if (ClientDataController.Instance == null || ClientDataController.Instance.clientLocalData == null)
            {
                return 1f;
            }

            var localData = ClientDataController.Instance.clientLocalData;
            switch (audioTag)
            {
                case MUSIC:
                    // Stored volumes are on a 0..100 scale, so 75 gives 0.75 and 150 is clamped to
                    // 1.
                    return Mathf.Clamp01((float)localData.storeMusicVolume / OPTION_VOLUME_SCALE);
                case SOUND_FX:
                    return Mathf.Clamp01((float)localData.storeSEVolume / OPTION_VOLUME_SCALE);
                case VOICE:
                    return Mathf.Clamp01((float)localData.storeVoiceVolume / OPTION_VOLUME_SCALE);
                default:
                    return 1f;
            }
        }
        #endregion
    }
}
