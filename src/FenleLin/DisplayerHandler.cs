/*
 * Drives a battle scene's visual feedback: floating value text, effect animations, possess
 * objects, per-player head UI (HP bars, speak and emoji bubbles), special effects, cut-ins, player
 * icon cameras and camera shake. A single instance, published through Instance in Awake, keeps
 * per-player dictionaries keyed by playerIndex. The Init methods reuse an existing entry instead
 * of creating a second one, and the Set methods shown check for the key first, so players who were
 * never initialized are skipped. World-space effects go under displayerParent and UI objects under
 * UI_Parent. Many calls are gated by GameDefinitions flags, ShouldShowUI or the Demo connection
 * type, and several skip paths still invoke the caller's finish callback so sequencing continues.
 */
using System;
using Dorvimex.Game;
using Dorvimex.Game.Utilities;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace FenleLin
{
    public class DisplayerHandler : MonoBehaviour
    {

        #region Component & attribute

        /// <summary>
        /// Assigned in Awake, so Instance is null until this component has awoken; if several
        /// instances exist, the last one to awake wins.
        /// </summary>
        private static DisplayerHandler instance;
        public static DisplayerHandler Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// World-space parent for effect animations, the downward arrow and special effects;
        /// RemoveAll destroys all of its children.
        /// </summary>
        public Transform displayerParent;
        /// <summary>
        /// Canvas-side parent for value text, HP bars, bubbles and convergence effects; RemoveAll
        /// destroys all of its children as well.
        /// </summary>
        public Transform UI_Parent;
        /// <summary>
        /// Supplies the keys for uiDictionary; uniqueness of those keys rests on Counter, because
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        private Counter counter = new Counter();
        private GameObject currentPlayerDisplayer;
        /// <summary>
        /// Short-lived value displays keyed by the counter value, so ShowValue's coroutine can
        /// remove exactly the object it created.
        /// </summary>
        private Dictionary<int, GameObject> uiDictionary = new Dictionary<int, GameObject>();
        private Dictionary<int, PossessUI_HeadHPBar> HPBar_dic = new Dictionary<int, PossessUI_HeadHPBar>() { };
        private Dictionary<int, UI_HPBar> newHPBar_dic = new Dictionary<int, UI_HPBar>() { };
        private Dictionary<int, UI_SpeakBubble> speakBubble_dic = new Dictionary<int, UI_SpeakBubble>() { };
        private Dictionary<int, UI_EmojiBubble> emojiBubble_dic = new Dictionary<int, UI_EmojiBubble>() { };
        /// <summary>
        /// Info panels registered through InitialInfoPanel; CreateShowValueUI indexes this
        /// directly, so positive Mana or HP values need an entry for that player.
        /// </summary>
        private Dictionary<int, BattlePlayerInfoPanel> infoPanel_dic = new Dictionary<int, BattlePlayerInfoPanel>();
        /// <summary>
        /// Per-player map from special effect kind to the live object, so an effect can later be
        /// switched off and destroyed.
        /// </summary>
        private Dictionary<int, Dictionary<ESpecialEffect, GameObject>> dic_specialEffect = new Dictionary<int, Dictionary<ESpecialEffect, GameObject>>();
        /// <summary>
        /// Public so other UI can show each player's icon; each texture is the target of the
        /// matching camera in dic_playerIconCamera.
        /// </summary>
        public Dictionary<int, RenderTexture> dic_playerIcon = new Dictionary<int, RenderTexture>();
        private Dictionary<int, Camera> dic_playerIconCamera = new Dictionary<int, Camera>();
        private readonly string valueDisplayer = "ValueDisplayer";
        private readonly string downwardArrow = "DownwardArrow";
        private readonly string hpBar = "HPBar";
        private readonly string speakBubble = "SpeakBubble";
        private readonly string emojiBubble = "EmojiBubble";
        private readonly string ConvergenceEffect = "ConvergenceEffect";
        /// <summary>
        /// Names allowed as walking animations; filled in Start, so the walking-animation methods
        /// need Start to have run first.
        /// </summary>
        private List<string> animationCollection;
        /// <summary>
        /// One shared slot for all walking animations; creating another one overwrites this
        /// reference.
        /// </summary>
        private GameObject walkingAnimation;
        CameraShake cameraShake;
        #endregion

        #region System event

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            // Built in Start rather than Awake so GameDefinitions.Instance is read after its own
            // initialization.
            animationCollection = new List<string>() { GameDefinitions.Instance.WuMhiLion, GameDefinitions.Instance.Robot };
        }

        #endregion

        #region method

        /// <summary>
        /// A missing id is ignored, so a second removal of the same display is harmless.
        /// </summary>
        public void RemoveUI(int id)
        {
            if (uiDictionary.ContainsKey(id))
            {
                Destroy(uiDictionary[id]);
                uiDictionary.Remove(id);
            }
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so iterating the parents while destroying
        /// their children is fine. infoPanel_dic, dic_specialEffect and walkingAnimation are not
        /// cleared here, so their entries outlive this call.
        /// </summary>
        public void RemoveAll()
        {
            foreach (Transform item in displayerParent)
            {
                Destroy(item.gameObject);
            }
            foreach (Transform item in UI_Parent)
            {
                Destroy(item.gameObject);
            }
            currentPlayerDisplayer = null;
            uiDictionary.Clear();
            HPBar_dic.Clear();
            newHPBar_dic.Clear();
            speakBubble_dic.Clear();
            emojiBubble_dic.Clear();
            dic_playerIconCamera.Clear();
            dic_playerIcon.Clear();
        }

        /// <summary>
        /// Nothing happens when no battle controller exists or it reports that UI should not show,
        /// and in those cases OnFinishUICallback is not invoked.
        /// </summary>
        public void ShowValue(int playerIndex, string value, float uiLastTime, Vector3 position, EWordType str_type, Action OnFinishUICallback = null)
        {
            if (!ClientBattleControllerBase.Instance)
                ;
            else // For unit Test
            {
                // Create the Object.
                if (ClientBattleControllerBase.Instance.ShouldShowUI())
                {
                    // The returned key ties the coroutine to this display; after uiLastTime
                    // seconds the coroutine removes it and then runs the callback.
                    int uiId = CreateShowValueUI(playerIndex, value, position, str_type);
                    // wait for the display to finish
                    StartCoroutine(WaitForDisplayFinishAndCallBack(uiId, uiLastTime, OnFinishUICallback));
                }
            }
        }

        public int CreateShowValueUI(int playerIndex, string value, Vector3 position, EWordType str_type)
        {
            // Placed at sibling index 0 so the new value text draws behind existing UI children of
            // UI_Parent.
            var newObject = StaticDataGetter.LoadEffectObject(valueDisplayer);
            newObject.transform.SetParent(UI_Parent);
            newObject.transform.SetSiblingIndex(0);
            newObject.transform.localRotation = Quaternion.identity;
            newObject.transform.localScale = Vector3.one;
            newObject.GetComponent<ValueDisplayer>().Init(value, position, str_type);
            newObject.SetActive(true);
            // Set the dictionary.
            int itemKey = counter.Count;
            // For Mana or HP, value must be non-empty and, when positive, a sign followed by an
            // integer, because the code reads value[0] and later calls int.Parse.
            uiDictionary.Add(itemKey, newObject);
            if (str_type == EWordType.Mana || str_type == EWordType.HP)
            {
                // Show mana jump effect.
                if (value[0] == '-')
                {
                    // Negative Mana or HP values show only the text, with no convergence effect
                    // and no info panel jump.
                    return itemKey; // 暫時不考慮會有人扣錢的情況
                }
                var newConvergence = StaticDataGetter.LoadEffectObject(ConvergenceEffect);
                newConvergence.transform.SetParent(UI_Parent);
                newConvergence.transform.localScale = Vector3.one;
                // Strips the leading sign character, for example "+2500" becomes "2500".
                value = value.Remove(0, 1); // Remove + sign.
                int moneyAmount = int.Parse(value);
                Vector3 targetPos = new Vector3();
                // Throws KeyNotFoundException when InitialInfoPanel was never called for this
                // playerIndex.
                infoPanel_dic[playerIndex].shouldTextJump = true;
                if (str_type == EWordType.Mana)
                {
                    targetPos = infoPanel_dic[playerIndex].ManaIcon.transform.position;
                }
                else if (str_type == EWordType.HP)
                {
                    // Integer division: an HP value of "+2500" gives 25 and "+99" gives 0, while a
                    // Mana value of "+30" stays 30.
                    moneyAmount = moneyAmount / 100; // upper is 十0; under is 萬
                    targetPos = infoPanel_dic[playerIndex].HPIcon.transform.position;
                }
                // The effect flies from the display position to the Mana or HP icon of that
                // player's info panel; the enum's integer value tells it which kind.
                newConvergence.GetComponent<ConvergenceEffect>().Initial(moneyAmount, position, targetPos, (int)str_type);
            }

            return itemKey;
        }

        /// <summary>
        /// WaitForSeconds uses scaled time, so a paused timeScale delays the removal; the coroutine
        /// belongs to this component and stops if it is disabled or destroyed.
        /// </summary>
        IEnumerator WaitForDisplayFinishAndCallBack(int uiId, float uiLastTime, System.Action OnFinishUICallback)
        {
            yield return new WaitForSeconds(uiLastTime);
            RemoveUI(uiId);
            if (OnFinishUICallback != null)
            {
                OnFinishUICallback();
            }
        }

        /// <summary>
        /// Grid-based variant: the casting position is always zero and targetPosition is a map grid
        /// coordinate handed to ItemControllerBase.
        /// </summary>
        public void SetEffect(string animName, Vector2 targetPosition, Action<int> OnTriggerCallback, Action OnFinishCallback = null)
        {
            var effectObj = GetAnimationObject(animName, OnTriggerCallback, OnFinishCallback);
            // GetAnimationObject returns null only for a null or empty name; in that case neither
            // callback runs.
            if (effectObj == null)
            {
                Debug.Log(String.Format("<color=red>Something Wrong!!</color> animName : {0} Get Animation : {1}", animName, effectObj));
                return;
            }
            // GetAnimationObject has just added ItemControllerBase, so this lookup normally finds
            // it.
            var item = effectObj.GetComponent<ItemControllerBase>();
            if (item != null)
            {
                item.SetCastingAndTargetPosition(Vector2.zero, targetPosition);
            }
        }

        /// <summary>
        /// The sound is skipped in Demo connections, but the effect still plays, using the name
        /// mapped from the trigger.
        /// </summary>
        public void SetEffect(TriggerEvent trigger, Vector2 targetPosition, Action<int> OnTriggerCallback = null, Action OnFinishCallback = null)
        {
            if (ClientBattleControllerBase.Instance.GetConnectionType() != EBattleConnectionType.Demo)
                AudioManager.Instance.PlaySound(trigger);
            SetEffect(AudioResource.GetEffectName(trigger), targetPosition, OnTriggerCallback, OnFinishCallback);
        }

        /// <summary>
        /// Plays one independent effect per slot with no callbacks; an empty list does nothing.
        /// </summary>
        public void SetEffect(string animName, List<MapGridSlot> slots)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                SetEffect(animName, new Vector2(slots[i].x, slots[i].y), null);
            }
        }

        /// <summary>
        /// World-space variant: the object is moved to realPosition instead of being given grid
        /// coordinates.
        /// </summary>
        public void SetEffect(string animName, Vector3 realPosition, Action<int> OnTriggerCallback = null, Action OnFinishCallback = null)
        {
            var effectObj = GetAnimationObject(animName, OnTriggerCallback, OnFinishCallback);
            if (effectObj == null)
            {
                Debug.Log(String.Format("<color=red>Something Wrong!!</color> animName : {0} Get Animation : {1}", animName, effectObj));
                return;
            }
            var item = effectObj.GetComponent<ItemControllerBase>();
            if (item != null)
            {
                effectObj.transform.position = realPosition;
            }
            // Without an Animator the finish callback is invoked right away, so callers waiting on
            // it are not left hanging.
            if (effectObj.GetComponent<Animator>() == null)
            {
                OnFinishCallback?.Invoke();
            }
        }

        /// <summary>
        /// With sound effects turned off in local settings, neither effect nor sound plays, but the
        /// finish callback still runs so the caller's sequence continues.
        /// </summary>
        public void SetEffect(TriggerEvent trigger, Vector3 realPosition, Action<int> OnTriggerCallback = null, Action OnfinishCallback = null)
        {
            if (!ClientDataController.Instance.clientLocalData.SFX_on)
            {
                OnfinishCallback?.Invoke();
                return;
            }
            SetEffect(AudioResource.GetEffectName(trigger), realPosition, OnTriggerCallback, OnfinishCallback);
            if (ClientBattleControllerBase.Instance.GetConnectionType() != EBattleConnectionType.Demo)
                AudioManager.Instance.PlaySound(trigger);
        }

        /// <summary>
        /// Sound only, with no visual; silent in Demo connections.
        /// </summary>
        public void SetEffect(TriggerEvent trigger)
        {
            if (ClientBattleControllerBase.Instance.GetConnectionType() != EBattleConnectionType.Demo)
                AudioManager.Instance.PlaySound(trigger);
        }

        /// <summary>
        /// The god object is anchored under godPos and registered in the character's PossessBuffs
        /// under buffId. GetPossessObject returns null for an empty name, so animName must be
        /// non-empty here.
        /// </summary>
        public void ShowPossessGod(string animName, BattleCharacter character, int buffId, Action<int> OnTriggerCallback, Action OnFinishCallback = null)
        {
            var newObj = GetPossessObject(animName, character.godPos.transform, OnTriggerCallback, OnFinishCallback);
            // Position is set in world space, while rotation and scale are reset relative to
            // godPos after parenting.
            newObj.transform.position = character.godPos.transform.position;
            newObj.transform.localEulerAngles = Vector3.zero;
            newObj.transform.localScale = Vector3.one;
            character.PossessBuffs.Add(buffId, newObj.GetComponent<PossessGodBase>());
        }

        /// <summary>
        /// Instantiates a copy of the loaded prefab. Unlike GetAnimationObject, the finish delegate
        /// does not destroy the object, so the possess object remains as a lasting buff.
        /// </summary>
        private GameObject GetPossessObject(string animName, Transform parentTransform, Action<int> OnTriggerCallback, Action OnFinishCallback)
        {
            if (animName == string.Empty)
            {
                return null;
            }

            var newObj = Instantiate<GameObject>(StaticDataGetter.LoadPossessObj(animName));
            newObj.transform.SetParent(parentTransform);
            newObj.transform.SetSiblingIndex(0);
            var trigger = newObj.GetComponent<ObjectEffectWithTrigger>();
            if (trigger != null)
            {
                trigger.OnTriggerDelegate = OnTriggerCallback;
                trigger.OnFinishDelegate = () =>
                {
                    OnFinishCallback?.Invoke();
                };
            }
            else
            {
                // When the prefab has no ObjectEffectWithTrigger, the finish callback runs
                // immediately.
                OnFinishCallback?.Invoke();

            }
            return newObj;
        }

        /// <summary>
        /// OnTriggerCallback is not passed on, and OnFinishCallback runs synchronously once the
        /// object is placed above the head.
        /// </summary>
        public void ShowPossessNoAnimObj(string animName, BattleCharacter character, int buffId, Action<int> OnTriggerCallback, Action OnFinishCallback = null)
        {
            var newObj = GetPossessNoAnimObject(animName, character.headPos.transform, null, null);
            newObj.transform.position = character.headPos.transform.position;
            newObj.transform.localEulerAngles = Vector3.zero;
            newObj.transform.localScale = Vector3.one;
            // A PossessDiceStep component takes precedence and is stored as the character's dice
            // step; only otherwise is a PossessBehaviorBase registered under buffId.
            if (newObj.GetComponent<PossessDiceStep>() != null)
            {
                character.diceStep = newObj.GetComponent<PossessDiceStep>();
            }
            else if (newObj.GetComponent<PossessBehaviorBase>() != null)
            {
                character.PossessBuffs.Add(buffId, newObj.GetComponent<PossessBehaviorBase>());
            }
            OnFinishCallback?.Invoke();
        }

        /// <summary>
        /// Only instantiates and parents under parentTransform; no callbacks are wired to the new
        /// object.
        /// </summary>
        private GameObject GetPossessNoAnimObject(string animName, Transform parentTransform, Action<int> OnTriggerCallback, Action OnFinishCallback)
        {
            if (animName == string.Empty)
            {
                return null;
            }

            var newObj = Instantiate<GameObject>(StaticDataGetter.LoadPossessObj(animName));
            newObj.transform.SetParent(parentTransform);
            newObj.transform.SetSiblingIndex(0);
            return newObj;
        }

        /// <summary>
        /// GetAnimationObject returns null for a null or empty name, so a valid name is required
        /// here.
        /// </summary>
        public void ShowAnimOnCharacterHead(string animName, Vector3 position, Action<int> OnTriggerCallback = null, Action OnFinishCallback = null)
        {
            var animObject = GetAnimationObject(animName, OnTriggerCallback, OnFinishCallback);
            animObject.transform.position = position;
        }

        private GameObject GetAnimationObject(string animName, Action<int> OnTriggerCallback, Action OnFinishCallback)
        {
            // Null or empty names yield null, and in that case neither callback is invoked.
            if (animName == string.Empty || animName == string.Empty || animName == null)
            {
                return null;
            }

            var newObj = StaticDataGetter.LoadEffectObject(animName);
            // Both components are added to whatever the loader returns, so every effect built here
            // has a trigger relay and an ItemControllerBase.
            newObj.AddComponent<ObjectEffectWithTrigger>();
            newObj.AddComponent<ItemControllerBase>();
            newObj.transform.SetParent(displayerParent);
            newObj.transform.SetSiblingIndex(0);
            var trigger = newObj.GetComponent<ObjectEffectWithTrigger>();
            if (trigger != null)
            {
                trigger.OnTriggerDelegate = OnTriggerCallback;
                // The finish delegate first runs the caller's callback and then destroys the
                // effect, so effects created here clean themselves up once they finish.
                trigger.OnFinishDelegate = () =>
                {
                    OnFinishCallback?.Invoke();
                    // remove the object.
                    Destroy(newObj);
                };
            }
            else
            {
                // Reached only if the trigger lookup finds nothing; the finish callback then runs
                // at once.
                OnFinishCallback?.Invoke();
            }
            return newObj;
        }

        /// <summary>
        /// One arrow marker is shared by all players and created lazily; later calls only
        /// reactivate it and move its anchor to the new head. RemoveAll resets it so the next call
        /// creates a new one.
        /// </summary>
        public void SetCurrentPlayerDisplayer(Transform anchorPoint)
        {
            if (currentPlayerDisplayer == null)
            {
                currentPlayerDisplayer = StaticDataGetter.LoadEffectObject(downwardArrow);
                currentPlayerDisplayer.transform.SetParent(displayerParent);
            }
            currentPlayerDisplayer.SetActive(true);
            currentPlayerDisplayer.GetComponent<UI_HeadInfomationBase>().SetAnchor(anchorPoint);

        }

        /// <summary>
        /// Converts the event to its enum name and forwards to the string overload.
        /// </summary>
        public void PerformanceAll(int characterID, BattleCharacter battleCharacter, CharacterEvent trigger, string effectName = null)
        {
            PerformanceAll(characterID, battleCharacter, trigger.ToString(), effectName);
        }

        /// <summary>
        /// trigger must be a CharacterEvent name, because outside Demo connections it is parsed
        /// with Enum.Parse, which throws on an unknown name.
        /// </summary>
        public void PerformanceAll(int characterID, BattleCharacter battleCharacter, string trigger, string effectName = null)
        {
            if (ClientBattleControllerBase.Instance == null || !ClientBattleControllerBase.Instance.ShouldShowUI())
                return;
            Debug.Log(String.Format("<color=orange> Performancer : {0}, trigger : {1} </color>", characterID, trigger));
            // SFX and Voice
            if (ClientBattleControllerBase.Instance.GetConnectionType() != EBattleConnectionType.Demo)
            {
                AudioManager.Instance.PlayVoice(characterID, trigger);
                AudioManager.Instance.PlaySound((CharacterEvent)Enum.Parse(typeof(CharacterEvent), trigger));
            }
            // Hand Performance
            battleCharacter.SetAnimTriggerEvent(trigger);
            // Speak bubble
            RoleAudioFaceParam param = AudioResource.RoleAudioParam((RoleId)Enum.Parse(typeof(RoleId), characterID.ToString()));
            // characterID is parsed as a RoleId through its digits, for example 1001 becomes
            // (RoleId)1001. A null parameter set returns here, which also skips the speak bubble
            // and every visual effect below.
            if (param == null) return;
            int dialogIndex = param.Datas.Find(x => x.EventName == trigger).TextId;
            SetSpeakBubble(battleCharacter, dialogIndex);

            // Animation
            MapGridSlot characterSlot = battleCharacter.playerBaseData.currentSlot;
            // Without an explicit effect name, the effect is derived in two steps: CharacterEvent
            // to TriggerEvent, then TriggerEvent to an effect name.
            if (effectName == null)
            {
                TriggerEvent trig = AudioResource.GetTriggerEvent((CharacterEvent)Enum.Parse(typeof(CharacterEvent), trigger));
                effectName = AudioResource.GetEffectName(trig);
            }
            //Special Effect
            ESpecialEffect option = ESpecialEffect.NONE;
            // The switch goes only by option; if effectName is not an ESpecialEffect name,
            // TryParse sets option to the enum's default value.
            bool isExist = Enum.TryParse(effectName, out option);
            switch (option)
            {
                // JohnJoe and FatigueBomb produce no effect here.
                case ESpecialEffect.JohnJoe:
                    break;
                case ESpecialEffect.FatigueBomb:
                    break;
                case ESpecialEffect.Freeze:
                    SetSpecialEffect(battleCharacter, option, true);
                    break;
                case ESpecialEffect.Secret:
                    SetSpecialEffect(battleCharacter, option, true);
                    break;
                // Any other effect plays at the character's current grid slot, and only when the
                // character has one.
                default:
                    // Other Animation Effect
                    if (characterSlot != null)
                        SetEffect(effectName, new Vector2(characterSlot.x, characterSlot.y), null);
                    break;
            }

        }

        /// <summary>
        /// Unlike PerformanceAll, this does not check ShouldShowUI. In Demo connections only the
        /// animation trigger fires, and outside Demo a missing audio parameter set returns early
        /// before the animation trigger.
        /// </summary>
        public void PerformanceUltimate(int characterID, BattleCharacter battleCharacter, string trigger, string effectName = null)
        {
            if (ClientBattleControllerBase.Instance.GetConnectionType() != EBattleConnectionType.Demo)
            {
                // SFX and Voice
                AudioManager.Instance.PlayVoice(characterID, trigger);
                // Enum.Parse throws if trigger is not a CharacterEvent name.
                AudioManager.Instance.PlaySound((CharacterEvent)Enum.Parse(typeof(CharacterEvent), trigger));

                // speak bubble
                RoleAudioFaceParam param = AudioResource.RoleAudioParam((RoleId)Enum.Parse(typeof(RoleId), characterID.ToString()));
                if (param == null) return;
                int dialogIndex = param.Datas.Find(x => x.EventName == trigger).TextId;
                SetSpeakBubble(battleCharacter, dialogIndex);
            }

            // Animation
            battleCharacter.SetAnimTriggerEvent(trigger);
        }

        /// <summary>
        /// Players are split by belongRace: those matching winnerRace play Win and every other
        /// player plays Lose, each identified by its character card ID.
        /// </summary>
        public void SetWinner(ClientBattleControllerBase controller, int winnerRace)
        {
            List<PlayerBase> winner = controller.dataModel.players.FindAll(x => x.info.belongRace == winnerRace);
            for (int i = 0; i < winner.Count; i++)
            {
                BattleCharacter battleCharacter = controller.GetCharacter(winner[i].playerIndex);
                PerformanceAll(winner[i].characterCard.cardBaseExcel.ID, battleCharacter, CharacterEvent.Win);
            }
            List<PlayerBase> looser = controller.dataModel.players.FindAll(x => x.info.belongRace != winnerRace);
            for (int i = 0; i < looser.Count; i++)
            {
                BattleCharacter battleCharacter = controller.GetCharacter(looser[i].playerIndex);
                PerformanceAll(looser[i].characterCard.cardBaseExcel.ID, battleCharacter, CharacterEvent.Lose);
            }
        }

        /// <summary>
        /// Hides the arrow and disables the HP bars without destroying them; InitPlayerHPBar
        /// enables them again.
        /// </summary>
        public void OnGameFinish()
        {
            if (currentPlayerDisplayer != null)
            {
                currentPlayerDisplayer.SetActive(false);
            }
            if (newHPBar_dic != null)
                foreach (var item in newHPBar_dic)
                {
                    item.Value.SetEnable(false);
                }
        }
        /// <summary>
        /// Index of the local player; it marks the local HP bar and restricts cut-in panel setup to
        /// the local player.
        /// </summary>
        public int thisClientIndex;
        public void SetThisClientIndex(int thisClientIndex)
        {
            this.thisClientIndex = thisClientIndex;
        }

        /// <summary>
        /// Needs a MeshRenderer in the character or its children; that object is moved to the
        /// "Player" layer so the icon camera, which culls Player and Outline, can see it.
        /// </summary>
        public void InitAllDisplay(BattleCharacter character)
        {
            character.transform.GetComponentInChildren<MeshRenderer>().gameObject.layer = LayerMask.NameToLayer("Player");
            SetCurrentPlayerDisplayer(character.headPos.transform);
            if (GameDefinitions.Instance.SHOW_POSSESS_HPBAR && ClientBattleControllerBase.Instance.GetConnectionType() != EBattleConnectionType.Demo)
            {  //需要在場上出現所有人的HP，因此所有人的角色都要做出血條。
                // The HP bar is also skipped in Demo connections, not only when the flag is off.
                InitPlayerHPBar(character);
            }
            if (GameDefinitions.Instance.SHOW_SPEAK_BUBBLE)
            {
                InitSpeakBubble(character);
            }
            if (GameDefinitions.Instance.SHOW_EMOJI_BUBBLE)
            {
                InitEmojiWindow(character);
            }
            if (GameDefinitions.Instance.SHOW_CUTIN)
            {
                InitialCutIn(character);
            }
            if (GameDefinitions.Instance.SHOW_CAMERA_SHAKE)
            {
                InitCameraShake();
            }
            if (GameDefinitions.Instance.SHOW_MOTION_ICON)
            {
                InitialPlayerIcon(character);
            }
        }

        /// <summary>
        /// At most one bar per playerIndex: a repeated call reuses the existing bar and only
        /// re-enables and re-initializes it.
        /// </summary>
        void InitPlayerHPBar(BattleCharacter character)
        {

            GameObject newHP;
            UI_HPBar newHPBar = null;
            if (!newHPBar_dic.ContainsKey(character.playerBaseData.playerIndex))
            {
                newHP = Instantiate(StaticDataGetter.LoadUISingleObject(hpBar), UI_Parent);
                newHPBar = newHP.GetComponent<UI_HPBar>();
                newHPBar_dic.Add(character.playerBaseData.playerIndex, newHPBar);
            }
            else
            {
                newHPBar = newHPBar_dic[character.playerBaseData.playerIndex];
            }
            newHPBar.SetEnable(true);
            Transform tr = character.headPos;
            // The last argument tells the bar whether it belongs to the local player.
            newHPBar.InitHPBar(character.playerBaseData, tr, character.playerBaseData.playerIndex == thisClientIndex);
        }

        /// <summary>
        /// Players without a bar are ignored.
        /// </summary>
        public void SetPlayerHPBar(PlayerBase player)
        {
            if (newHPBar_dic.ContainsKey(player.playerIndex))
            {
                newHPBar_dic[player.playerIndex].SetHPValue(player);
            }
        }

        /// <summary>
        /// Moving the bar to the last sibling makes Unity UI draw it above the other children of
        /// UI_Parent. Keys are unique, so at most one bar moves.
        /// </summary>
        public void SetPlayerHPBarLayer(int currentPlayerIndex)
        {
            foreach (var item in newHPBar_dic)
            {
                if (item.Key == currentPlayerIndex)
                {
                    item.Value.transform.SetAsLastSibling();
                }
            }
        }

        /// <summary>
        /// Same reuse rule as the HP bar: one bubble per playerIndex, re-anchored to the head and
        /// re-initialized on each call.
        /// </summary>
        void InitSpeakBubble(BattleCharacter character)
        {
            GameObject newSpeak;
            UI_SpeakBubble newUI = null;
            if (!speakBubble_dic.ContainsKey(character.playerBaseData.playerIndex))
            {
                newSpeak = StaticDataGetter.LoadEffectObject(speakBubble);
                newSpeak.transform.SetParent(UI_Parent);
                newUI = newSpeak.GetComponent<UI_SpeakBubble>();
                speakBubble_dic.Add(character.playerBaseData.playerIndex, newUI);
            }
            else
            {
                newUI = speakBubble_dic[character.playerBaseData.playerIndex];
            }
            Transform tr = character.headPos;
            newUI.SetAnchor(tr);
            newUI.Initial(character.playerBaseData);
        }

        /// <summary>
        /// Players without a bubble are ignored.
        /// </summary>
        public void SetSpeakBubble(BattleCharacter character, int dialogIndex)
        {
            if (speakBubble_dic.ContainsKey(character.playerBaseData.playerIndex))
            {
                speakBubble_dic[character.playerBaseData.playerIndex].SetDialog(dialogIndex);
            }
        }

        /// <summary>
        /// One emoji bubble per playerIndex, reused and re-anchored to the character's head on
        /// later calls.
        /// </summary>
        void InitEmojiWindow(BattleCharacter character)
        {
            GameObject newEmoji;
            UI_EmojiBubble emojiBuble = null;
            if (!emojiBubble_dic.ContainsKey(character.playerBaseData.playerIndex))
            {
                newEmoji = StaticDataGetter.LoadEffectObject(emojiBubble);
                newEmoji.transform.SetParent(UI_Parent);
                emojiBuble = newEmoji.GetComponent<UI_EmojiBubble>();
                emojiBubble_dic.Add(character.playerBaseData.playerIndex, emojiBuble);
            }
            else
            {
                emojiBuble = emojiBubble_dic[character.playerBaseData.playerIndex];
            }
            Transform tr = character.headPos;
            emojiBuble.SetAnchor(tr);
            emojiBuble.Initial(character);
        }

        /// <summary>
        /// Players without a bubble are ignored.
        /// </summary>
        public void SetEmojiWindow(int playerIndex, string emoji_index)
        {
            if (emojiBubble_dic.ContainsKey(playerIndex))
            {
                emojiBubble_dic[playerIndex].SetEmoji(playerIndex, emoji_index);
            }
        }

        /// <summary>
        /// Adds the panel or replaces the existing one, so the latest registration wins.
        /// </summary>
        public void InitialInfoPanel(int playerIndex, BattlePlayerInfoPanel panel)
        {
            if (!infoPanel_dic.ContainsKey(playerIndex))
            {
                infoPanel_dic.Add(playerIndex, panel);
            }
            else
            {
                infoPanel_dic[playerIndex] = panel;
            }
        }

        /// <summary>
        /// 套入神隱狀態的物件到2D 2Dcanvas處
        /// </summary>
        /// <param name="character"></param>
        public void SetSecret(BattleCharacter character)
        {
            GameObject secretObj = StaticDataGetter.LoadEffectObject("Secret");
            secretObj.transform.SetParent(UI_Parent);
            secretObj.transform.localScale = Vector3.one;
            secretObj.transform.localRotation = Quaternion.identity;
            //將3D座標轉為2D 頭上的UI元件座標
            var pos = Camera.main.WorldToScreenPoint(character.headPos.position);
            // The value is overwritten below, because only x and y are passed to
            // ScreenPointToLocalPointInRectangle.
            pos.z = 10f;
            Vector2 localPos;
            // Maps the screen point into the canvas rectangle using the canvas camera;
            // TransformPoint then turns that local point back into world space so the object sits
            // over the head on the overlay canvas.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(OverlapUIManager.Instance.myCanvas.transform as RectTransform, pos, OverlapUIManager.Instance.myCanvas.worldCamera, out localPos);
            pos = OverlapUIManager.Instance.myCanvas.transform.TransformPoint(localPos);
            secretObj.transform.position = pos;
            // The marker is self-destroying after 1.5 seconds and is never stored in
            // dic_specialEffect.
            Destroy(secretObj, 1.5f);
        }

        /// <summary>
        /// 可以開啟或關閉特效 isActive true開啟 false關閉
        /// </summary>
        /// <param name="character"></param>
        /// <param name="effectName"></param>
        /// <param name="isActive"></param>
        public void SetSpecialEffect(BattleCharacter character, ESpecialEffect effectName, bool isActive)
        {
            // Secret ignores isActive and always shows the timed marker.
            if (effectName == ESpecialEffect.Secret)
            {//this effect is 3Dobj on 2D UI canvas
                SetSecret(character);
                return;
            }
            int playerIndex = character.playerBaseData.playerIndex;
            // The inner dictionary is created on demand, so the deactivation branch can index
            // dic_specialEffect[playerIndex] safely.
            if (!dic_specialEffect.ContainsKey(playerIndex))
            {
                dic_specialEffect.Add(playerIndex, new Dictionary<ESpecialEffect, GameObject>());
            }
            if (isActive)
            {
                var go = StaticDataGetter.LoadEffectObject(effectName.ToString());
                go.transform.SetParent(displayerParent);
                go.transform.position = character.transform.position;
                // The added anchor component keeps the effect following the character's transform.
                var script = go.AddComponent<UI_HeadInfomationBase>();
                script.SetAnchor(character.transform);
                if (dic_specialEffect[playerIndex].ContainsKey(effectName))
                {
                    // Only the stored reference is replaced here; an object from an earlier
                    // activation of the same effect is not destroyed by this call.
                    dic_specialEffect[playerIndex][effectName] = go;
                }
                else
                {
                    dic_specialEffect[playerIndex].Add(effectName, go);
                }
            }
            else
            {
                // Switching off an effect that was never activated does nothing.
                if (dic_specialEffect[playerIndex].ContainsKey(effectName))
                {
                    Destroy(dic_specialEffect[playerIndex][effectName]);
                    dic_specialEffect[playerIndex].Remove(effectName);
                }
            }
        }

        /// <summary>
        /// Names outside animationCollection return null and create nothing.
        /// </summary>
        public GameObject CreateWalkingAnimation(string animationName, Action<int> OnTriggerCallback = null, Action OnFinishCallback = null)
        {
            if (animationCollection.Contains(animationName))
            {
                walkingAnimation = GetAnimationObject(animationName, OnTriggerCallback, OnFinishCallback);
                return walkingAnimation;
            }

            return null;
        }

        public GameObject GetWalkingAnimation(string animationName)
        {
            if (animationCollection.Contains(animationName))
            {
                // Unity's overloaded == treats a destroyed object as null. Since effects from
                // GetAnimationObject destroy themselves on finish, a finished walking animation is
                // created again here.
                if (walkingAnimation != null)
                    return walkingAnimation;

                walkingAnimation = CreateWalkingAnimation(animationName, null, null);
                return walkingAnimation;
            }
            return null;
        }

        /// <summary>
        /// Destroys the shared walking animation whenever the name is allowed, even if it was
        /// created for a different allowed name.
        /// </summary>
        public void DestroyWalkingAnimation(string animationName)
        {
            if (animationCollection.Contains(animationName))
            {
                Destroy(walkingAnimation);
            }
        }

        /// <summary>
        /// Only the local player's character sets up the two cut-in panels.
        /// </summary>
        public void InitialCutIn(BattleCharacter me)
        {
            if (me.playerBaseData.playerIndex == thisClientIndex)
            {
                OverlapUIManager.Instance.GetPanel<NewCutInPanel>(EUIPanelType.CutIn).Initial(me, null);
                OverlapUIManager.Instance.GetPanel<UltimateCutInPanel>(EUIPanelType.CutIn).Initial(me, null);
            }
        }

        public void SetCutIn(CutInDA cmd, BattleCharacter caster, BattleCharacter reciever, Action OnCutInOver = null)
        {
            // When cut-ins are off or the connection is Demo, OnCutInOver still runs so the
            // caller's flow continues.
            if (!GameDefinitions.Instance.SHOW_CUTIN || ClientBattleControllerBase.Instance.GetConnectionType() == EBattleConnectionType.Demo) // demo不會顯示cutin
            {
                OnCutInOver?.Invoke();
                return;
            }

            OverlapUIManager.Instance.GetPanel<NewCutInPanel>(EUIPanelType.Panel).AddCutIn(cmd, caster, reciever);
            // Only Ultimate cut-ins receive OnCutInOver; for other cut-in types this method never
            // calls it.
            if (cmd.cutInType == ECutInType.Ultimate)
            {
                var panel = OverlapUIManager.Instance.GetPanel<UltimateCutInPanel>(EUIPanelType.CutIn);
                panel.Init(caster, OnCutInOver);
                OverlapUIManager.Instance.CutIn<UltimateCutInPanel>();
            }
        }

        public void InitialPlayerIcon(BattleCharacter character)
        {
            Camera cam = null;
            // A 256 by 256 texture with a depth buffer argument of 1; when the player already has
            // an entry, the stored texture replaces this new one.
            RenderTexture renderTexture = new RenderTexture(256, 256, 1);
            if (!dic_playerIcon.ContainsKey(character.playerBaseData.playerIndex))
            {
                var camObject = new GameObject();
                cam = camObject.AddComponent<Camera>();
                dic_playerIcon.Add(character.playerBaseData.playerIndex, renderTexture);
                dic_playerIconCamera.Add(character.playerBaseData.playerIndex, cam);
            }
            else
            {
                cam = dic_playerIconCamera[character.playerBaseData.playerIndex];
                renderTexture = dic_playerIcon[character.playerBaseData.playerIndex];
            }

            // Also covers a stored camera that Unity has since destroyed, which compares equal to
            // null.
            if (cam == null)
            {
                var camObject = new GameObject();
                cam = camObject.AddComponent<Camera>();
                dic_playerIconCamera[character.playerBaseData.playerIndex] = cam;
            }

            cam.name = "PlayerIconCamera_" + character.playerBaseData.playerIndex;
            cam.transform.SetParent(character.eventReciever.transform);
            cam.transform.localScale = Vector3.one;
            // For the character whose account matches the logged-in player, the camera sits in
            // front of the character and is turned 180 degrees on X and Z; other characters get a
            // camera behind them with its rotation left unchanged.
            if (ClientDataController.Instance.fromServerData.playerData.playerDBEntity?.PlayerKey == character.playerBaseData.info.playerAccountId)
            {
                cam.transform.localPosition = new Vector3(0f, 3.25f, 1f);
                cam.transform.rotation = Quaternion.Euler(new Vector3(180f, 0f, 180f));
            }
            else
            {
                cam.transform.localPosition = new Vector3(0f, 3.25f, -1f);
            }

            cam.orthographicSize = GameDefinitions.Instance.PLAYER_ICON_SIZE; // contorl zoom in or zoom out
            cam.orthographic = true;
            // Each layer contributes its own bit; for example, layers 8 and 9 give 256 | 512 =
            // 768.
            cam.cullingMask = 1 << LayerMask.NameToLayer("Player")
                | 1 << LayerMask.NameToLayer("Outline");
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.targetTexture = renderTexture;
            // Both dictionaries are rewritten so the texture and the camera for a player stay
            // paired.
            dic_playerIcon[character.playerBaseData.playerIndex] = renderTexture;
            dic_playerIconCamera[character.playerBaseData.playerIndex] = cam;
        }

        /// <summary>
        /// Replaces the whole mask with the single named layer, which drops the Outline layer set
        /// in InitialPlayerIcon.
        /// </summary>
        public void SetPlayerIconCamera(int playerIndex, string layerName)
        {
            if (!GameDefinitions.Instance.SHOW_MOTION_ICON) return;

            if (dic_playerIconCamera.ContainsKey(playerIndex))
            {
                dic_playerIconCamera[playerIndex].cullingMask = 1 << LayerMask.NameToLayer(layerName);
            }
        }

        /// <summary>
        /// Looks up the CameraShake once and caches it; it stays null if the battle camera has no
        /// such component.
        /// </summary>
        public void InitCameraShake()
        {
            if (cameraShake == null)
            {
                cameraShake = ClientBattleControllerBase.Instance.transCamera.GetComponent<CameraShake>();
            }
        }

        /// <summary>
        /// Does nothing unless InitCameraShake found a CameraShake, which only happens when
        /// SHOW_CAMERA_SHAKE is on.
        /// </summary>
        public void SetCameraShake()
        {
            if (cameraShake != null)
            {
                cameraShake.StartCameraShake();
            }
        }

        /// <summary>
        /// Same guard as the parameterless overload, with duration, strength and frame rate passed
        /// through.
        /// </summary>
        public void SetCameraShake(float shakeTime, float shakeLevel, float shakeFps)
        {
            if (cameraShake != null)
            {
                cameraShake.StartCameraShake(shakeTime, shakeLevel, shakeFps);
            }
        }
        #endregion
    }
}
