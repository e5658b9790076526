/*
 * Holds one battle participant's changing state (life, mana, facing, map slot, buffs, dice
 * overrides and several card piles) and passes most rule questions on to its BuffCarrier. A player
 * is built with its index, then given its opponent lookup delegate and info. After that, init
 * clones the character cards, registers passive buffs, swaps deck cards through CheckToChangeCard
 * and deals the first hand. The methods here that add a card to hands or to the slot deck pass it
 * through CheckToChangeCard, which may substitute a card chosen by the buff carrier. CopyForAI and
 * Copy produce separate PlayerBase instances that differ in how much state they share with the
 * source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    public class PlayerBase
    {
        /// <summary>
        /// Resolves another player from an index. Whatever is stored in GetOpponentPlayerBase is
        /// handed to the BuffCarrier in init and in both copy methods.
        /// </summary>
        public delegate PlayerBase ReturnPlayerBase(int myIndex);
        public ReturnPlayerBase GetOpponentPlayerBase;

        public BattlePlayerInfo info = new BattlePlayerInfo();  //such like character, deck info these won't be changed
        public int playerIndex; //this won't be changed

        /// <summary>
        /// ApplyFinalDamage clamps life at 0 from below but sets no upper limit; ModifyMana keeps
        /// mana at 0 or more.
        /// </summary>
        public int currentLife;
        public int currentMana;

        /// <summary>
        /// SetCircularDirection uses this facing to find the next slot.
        /// </summary>
        public EDirection currentDirection = EDirection.Middle;
        /// <summary>
        /// Stays Middle until SetCircularDirection sets it to Clockwise or Counterclockwise.
        /// </summary>
        public EDirection currentClockDirection = EDirection.Middle;

        public EBattleModelType modelType;
        public EPlayerStatus status;

        public MapGridSlot currentSlot;
        public int remainStep;
        public bool isMoving;

        public BuffCarrier buffCarrier = new BuffCarrier();
        /// <summary>
        /// Each entry forces a dice value in RollDice; only the front entry is read.
        /// </summary>
        public Queue<DiceBuff> diceBuffQueue = new Queue<DiceBuff>();

        public CharacterCard characterCard;
        public CharacterActiveSkillCardBase activeSkillCard;
        public CardControll<AbstractRichCardBase> cardControl = new CardControll<AbstractRichCardBase>();
        public CardControll<AbstractRichCardBase> slotDeck = new CardControll<AbstractRichCardBase>();//get back cards in slot

        /// <summary>
        /// init sets this up from the character card's level, and GetTransformedLevel reads it.
        /// Both copy methods share this same instance with the source.
        /// </summary>
        private CardLevelTransformationManager cardLevelTransformationManager = new CardLevelTransformationManager();

        public PlayerBase(int playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        /// <summary>
        /// Leaves every field at its initializer value; nothing is read from the source player.
        /// </summary>
        public PlayerBase(PlayerBase player)
        {

        }

        /// <summary>
        /// The new player shares info, the character cards and the level manager with this one. It
        /// copies life, mana, both facings and the dice buffs, and takes its card piles from
        /// CardControll's AI copy methods. status, modelType, currentSlot, remainStep and isMoving
        /// are not transferred and keep their defaults. The supplied delegate becomes the clone's
        /// opponent lookup and is also handed to the buff carrier copy.
        /// </summary>
        public PlayerBase CopyForAI(ReturnPlayerBase delegateMethod)
        {
            PlayerBase playerCloned = new PlayerBase(this.playerIndex);//not sure this needs to be clone, just new an instance will be fine
            playerCloned.info = this.info;//also not sure whether need to be clone

            playerCloned.characterCard = this.characterCard;
            playerCloned.activeSkillCard = this.activeSkillCard;

            playerCloned.currentLife = this.currentLife;
            playerCloned.currentMana = this.currentMana;
            playerCloned.currentDirection = this.currentDirection;
            playerCloned.currentClockDirection = this.currentClockDirection;
            playerCloned.slotDeck = this.slotDeck.CopySlotDeckForAI();
            playerCloned.cardControl = this.cardControl.CopyHandAndDeckForAI();

            // A new queue is filled with a Copy of each entry in the same order, so the two
            // players never share the Queue object.
            playerCloned.diceBuffQueue = new Queue<DiceBuff>();
            foreach (DiceBuff diceBuff in this.diceBuffQueue)
            {
                playerCloned.diceBuffQueue.Enqueue(diceBuff.Copy());
            }


            playerCloned.GetOpponentPlayerBase = new ReturnPlayerBase(delegateMethod);
            playerCloned.buffCarrier = this.buffCarrier.CopyForAI(delegateMethod);//buffCarrier will need the delegate pass further

            playerCloned.buffCarrier.ownerPlayer = playerCloned;//refresh the pointer to the new playerCloned (don't use the pointer still on the origin player)
            playerCloned.cardLevelTransformationManager = this.cardLevelTransformationManager;

            return playerCloned;
        }

        // full copy: cards, buffs and dice buffs are copied; currentSlot and GetOpponentPlayerBase
        // still point where this player's do, the owner of the copy rebinds them to its own model
        public PlayerBase Copy()
        {
            // MemberwiseClone carries over every field, so info, status, currentSlot and
            // cardLevelTransformationManager stay shared references. The lines below then replace
            // the card objects, card piles, dice queue and buff carrier with copies.
            PlayerBase playerCloned = (PlayerBase)this.MemberwiseClone();
            playerCloned.characterCard = this.characterCard?.Clone();
            playerCloned.activeSkillCard = this.activeSkillCard?.Clone();
            playerCloned.cardControl = this.cardControl.Copy();
            playerCloned.slotDeck = this.slotDeck.Copy();

            playerCloned.diceBuffQueue = new Queue<DiceBuff>();
            foreach (DiceBuff diceBuff in this.diceBuffQueue)
            {
                playerCloned.diceBuffQueue.Enqueue(diceBuff.Copy());
            }

            // When no opponent lookup is set, a delegate returning null is passed instead, so the
            // carrier copy never receives a null delegate.
            playerCloned.buffCarrier = this.buffCarrier.CopyForAI(this.GetOpponentPlayerBase ?? (index => null));
            playerCloned.buffCarrier.ownerPlayer = playerCloned;

            return playerCloned;
        }

        /// <summary>
        /// The order of steps matters. Passive buffs go into the carrier only after its Init.
        /// ReplaceCardInDeck asks the carrier for swaps only after the passive buffs are in it.
        /// cardControl.init receives the deck list only after the replacements. seed is used only
        /// when the shuffle flag is set.
        /// </summary>
        public void init(int seed)
        {
            //player stat init
            currentLife = info.maxLife;
            currentMana = info.startingMana;
            diceBuffQueue = new Queue<DiceBuff>();
            status = EPlayerStatus.Alive;

            currentSlot = null;
            isMoving = false;

            characterCard = info.characterCard.Clone();
            activeSkillCard = info.activeSkillCardWithClass.Clone();

            // Passes whatever GetOpponentPlayerBase holds at this moment; the field is read only
            // at this call.
            buffCarrier.Init(this, GetOpponentPlayerBase);

            // Reached only when Clone returned null. The empty skill card means activeSkillCard is
            // never null past this point.
            if (activeSkillCard == null)//DEBUG
            {
                DorvimexLogger.LogError("No Character Card, replace as empty character");
                activeSkillCard = new CharacterActiveSkillCardBase();
            }

            // Runs before ReplaceCardInDeck, so the original cards later given to
            // CopyInfoFromOtherCard are already initialised for this player.
            initAllCard();    //When choose hero and card

            //passive buff init
            List<AbilityBuffBase> passiveBuff = characterCard.GetPassiveBuffsDA();
            if (passiveBuff != null)
            {
                foreach (AbilityBuffBase buff in passiveBuff)
                {
                    buffCarrier.AddPlayerPassiveBuff(buff);
                }
            }

            // Runs after the passive buffs are added, so the carrier's swap check sees them.
            ReplaceCardInDeck();

            cardControl.init(info.deckWithCardClass);
            cardControl.ReplenishCards_IntoDeck();  //instantiate cards in the deck

            if (GameDefinitions.Instance.SHUFFLE_DECK_WHEN_INITIALIZING_PLAYER)
            {
                cardControl.Shuffle_Deck(seed);  //Shuffle Deck
            }
            cardControl.FirstDrawCard();   //First Draw
            // The slot deck starts empty on every init.
            slotDeck.init(new List<AbstractRichCardBase>());

            //card level transformation
            cardLevelTransformationManager.init(characterCard.cardLevel);
        }

        /// <summary>
        /// Binds every deck card and the character card to this player and marks deck cards
        /// isFromDeck; DiscardOneCard_HandsToDiscard reads that flag to decide which cards cycle
        /// back into the deck. The active skill card is bound using characterCard.cardId and
        /// cardLevel.
        /// </summary>
        public void initAllCard()
        {
            foreach (AbstractRichCardBase card in info.deckWithCardClass)
            {
                card.init(this, 1, 100); //when initalize the player
                card.isFromDeck = true;
            }

            if (characterCard != null)
            {
                characterCard.init(this, 1, 100); //when initalize the player
            }

            if (activeSkillCard != null)
            {
                activeSkillCard.initAsActiveSkill(this, characterCard.cardId, characterCard.cardLevel);
            }
        }

        /// <summary>
        /// Loops over a snapshot array because the list is edited inside the loop. IndexOf, Remove
        /// and Insert put each swapped card at the original's position, so deck order is kept. The
        /// level comes from GetCardLevelExcel and is -1 for a card id missing from playerCardsData.
        /// </summary>
        private void ReplaceCardInDeck()
        {
            var cards = info.deckWithCardClass.ToArray();
            foreach (AbstractRichCardBase card in cards)
            {
                int level = GetCardLevelExcel(card.cardBaseExcel.ID);
                AbstractRichCardBase output;
                if (CheckToChangeCard(card, level, out output))
                {
                    output.isFromDeck = true; //Should be true
                    int index = info.deckWithCardClass.IndexOf(card);
                    info.deckWithCardClass.Remove(card);
                    info.deckWithCardClass.Insert(index, output);
                }
            }
        }

        /// <summary>
        /// Finds whether moving in currentDirection follows the slot ring clockwise or
        /// counterclockwise by comparing the next slot with currentSlot's two ring neighbours.
        /// currentSlot must be set before this runs. When neither neighbour matches, an error is
        /// logged and currentClockDirection keeps its previous value.
        /// </summary>
        public void SetCircularDirection(FullMapData mapData)
        {
            //call this when generate the map is completely closed
            MapGridSlot nextSlot = mapData.GetNextSlot(currentSlot, currentDirection);
            if (currentSlot.clockwiseSlot == nextSlot)
            {
                currentClockDirection = EDirection.Clockwise;
            }
            else if (currentSlot.counterClockwiseSlot == nextSlot)
            {
                currentClockDirection = EDirection.Counterclockwise;
            }
            else
            {
                DorvimexLogger.LogError("InitPlayer: No circular direction match");
            }
        }

        /// <summary>
        /// A queued dice buff overrides diceValue and marks the roll rigged: a roll of 2 with a
        /// queued value of 6 yields 6. Peek leaves the buff in the queue; nothing here consumes it.
        /// </summary>
        public RollDiceDA RollDice(int diceValue)
        {
            bool isRigged = false;
            if (diceBuffQueue.Count > 0)
            {
                diceValue = diceBuffQueue.Peek().diceValue;
                isRigged = true;
            }

            RollDiceDA rollDice = new RollDiceDA(playerIndex, diceValue, isRigged);
            return rollDice;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned: full hands, an empty
        /// deck, a null top card, then mana only when MANA_COST_AT_DRAW_CARD is on. nextCard is
        /// already set when the mana check fails, so a cost of 3 with 2 mana returns ManaNotEnough
        /// along with the card. Nothing is drawn.
        /// </summary>
        public GameOPResultCode isAbleToDrawCard(out AbstractRichCardBase nextCard)
        {
            nextCard = null;
            if (cardControl.isHandsFull())
            {
                return GameOPResultCode.Battle_CannotDrawCard_HandsFull;
            }

            List<AbstractRichCardBase> peekCards = cardControl.Peek_KCards_OnDeck(1);
            if (peekCards == null || peekCards.Count == 0)
            {
                return GameOPResultCode.Battle_CannotDrawCard_NoNextCard;
            }
            nextCard = peekCards.First();

            if (nextCard == null)
            {
                return GameOPResultCode.Battle_CannotDrawCard_NoNextCard;
            }

            //assume mana cost should not be taken into consideration at draw card.
            if (GameDefinitions.Instance.MANA_COST_AT_DRAW_CARD && nextCard.GetCost() > currentMana)
            {
                return GameOPResultCode.Battle_CannotDrawCard_ManaNotEnough;
            }

            return GameOPResultCode.Success;
        }

        //Card Level check -- 1: Entry Level(DB level)

        public int GetCardLevelExcel(int cardId)
        {
            // -1 marks a card id that is not in playerCardsData.
            int Level = -1;

            if (info.playerCardsData.ContainsKey(cardId))
            {
                Level = info.playerCardsData[cardId].CardLevel;
            }

            return Level;
        }

        //when drawing a final damage, need to call apply status to update.
        public float GetLifePercentage()
        {
            // 30 life out of 120 max gives 25. Because this is float division, a maxLife of 0
            // gives infinity or NaN rather than an exception.
            float result = currentLife * 100.0f / info.maxLife;
            return result;
        }

        /// <summary>
        /// Returns true when life ends at 0 or below, and life is clamped to 0. Heals add the final
        /// value with no cap at maxLife. Any other damage first goes through the carrier's second
        /// defense, before getFinalValue is read, and is then subtracted: 10 life taking 15 ends at
        /// 0 and returns true.
        /// </summary>
        public bool ApplyFinalDamage(DamageData damage)
        {
            int currentLifeTemp = currentLife;
            bool deathFlag = false;
            if (damage.damageType == EDamageType.Heal)
            {
                currentLifeTemp += damage.getFinalValue();
            }
            else
            {
                buffCarrier.ApplySecondDefense(damage);
                currentLifeTemp -= damage.getFinalValue();
            }

            if (currentLifeTemp <= 0)
            {
                currentLifeTemp = 0;
                deathFlag = true;
            }
            currentLife = currentLifeTemp;
            return deathFlag;
        }

        /// <summary>
        /// Attack buffs are applied to a 100% template first. baseAttackPercentage is then
        /// overwritten with the player's own ratio, which drops any change the attack step made to
        /// it, and only after that do defense buffs run.
        /// </summary>
        public DamageData GetAllRatio()
        {
            //start from BaseRatio 100%
            DamageData result = new DamageData()
            {
                attackPercentage = 100.0f,
                baseAttackPercentage = 100.0f,
                healPercentage = 100.0f,
                canBeAmplifie = true,
                canBeDefense = true,
            };

            //0: buff attack effect, 1: quickly passive attackRatio, 2: before defense
            buffCarrier.ApplyBuffAttackComputation(result);
            result.baseAttackPercentage = info.getAttackRatio; //before assign defence, detach attackRatio -- for power pop effect
            buffCarrier.ApplyDefenseAttackComputation(result);
            //3: buff defence effect, 4: quickly passive defenseRatio

            return result;
        }

        //we should also take buff ratio into consideration
        public List<DisplayActionBase> OnTakeDamage(DamageData damage, BattleModel model)
        {
            // This list is replaced by the carrier's list on the next statement; the method
            // returns the carrier's result as is.
            List<DisplayActionBase> result = new List<DisplayActionBase>();
            //animation: attack -> wait effect -> apply damage

            result = buffCarrier.OnTakeDamage(damage, model);

            return result;
        }

        /// <summary>
        /// Adds num, floors the total at 0 and returns the change actually applied: 3 mana with num
        /// = -5 ends at 0 and returns -3. There is no upper limit.
        /// </summary>
        public int ModifyMana(int num)
        {
            int result = 0;
            int prevMana = currentMana;
            currentMana += num;
            if (currentMana < 0)
            {
                currentMana = 0;
            }
            result = currentMana - prevMana;

            return result;
        }

        public override string ToString()
        {
            string position = currentSlot == null ? "No current slot" : currentSlot.ToString();
            return String.Format("PlayerBase [index = {0}, character = {1}, Life = {2}, Mana = {3}, current slot = {4}]", playerIndex, activeSkillCard.ToString(), currentLife, currentMana, position);
        }

        public string GetPlayerHandsString()
        {
            string msg = string.Empty;
            foreach (AbstractRichCardBase card in cardControl.hands.Values) //for debug
            {
                msg += string.Format("[control index = {0}, card = {1}]", card.controlIndex, card.ToString());
            }

            return String.Format("Hand count = {0}, Hand cards = [{1}]", cardControl.hands.Count, msg);
        }

        public string GetPlayerBuffString()
        {
            string msg = string.Empty;
            foreach (AbilityBuffBase buff in buffCarrier.buffDictionary.Values) //for debug
            {
                msg += string.Format("[{0}]", buff.ToString());
            }

            return String.Format("Buff count = {0}, Buffs = [{1}]", buffCarrier.buffDictionary.Count, msg);
        }

        public List<DisplayActionBase> CreateTurnStartDA(BattleModel dataModel)
        {
            // When the carrier returns null, the result is an empty list rather than null.
            List<DisplayActionBase> result = new List<DisplayActionBase>();
            List<DisplayActionBase> buffTurnStartDAList = buffCarrier.OnTurnStart(dataModel);
            if (buffTurnStartDAList != null)
            {
                result.AddRange(buffTurnStartDAList);
            }
            return result;
        }

        public List<DisplayActionBase> CreateTurnEndDA(BattleModel model)
        {
            // Buff turn-end actions come first, and SomeoneTurnEndDA is always added last, even
            // when the carrier returns null.
            List<DisplayActionBase> result = new List<DisplayActionBase>();
            List<DisplayActionBase> buffTurnEndDAList = buffCarrier.OnTurnEnd(model);
            if (buffTurnEndDAList != null)
            {
                result.AddRange(buffTurnEndDAList);
            }

            SomeoneTurnEndDA playerTurnEnd = new SomeoneTurnEndDA(playerIndex);
            result.Add(playerTurnEnd);
            return result;
        }

        public List<DisplayActionBase> OnPlayerMoveThrough(BattleModel model)
        {
            return buffCarrier.OnPlayerMoveThrough(model);
        }

        public List<DisplayActionBase> OnOtherPlayerPassBy(BattleModel model)
        {
            return buffCarrier.OnOtherPlayerPassBy(model);
        }

        public bool GetAbleToControlChar()
        {
            return buffCarrier.CheckAbleToControlChar();
        }

        public bool GetAbleToTriggerGrid()
        {
            return buffCarrier.CheckAbleToTriggerGrid();
        }

        public bool GetAbleToTriggerNPC()
        {
            return buffCarrier.CheckAbleToTriggerNPC();
        }

        /// <summary>
        /// Returns null when cardControl draws nothing. Otherwise the swap check runs at the drawn
        /// card's level. On a swap, the drawn card is discarded from hands, the replacement is
        /// added, and the replacement is what gets returned.
        /// </summary>
        public AbstractRichCardBase DrawOneCard_DeckToHands()
        {
            AbstractRichCardBase drawed = cardControl.DrawOneCard_DeckToHands();
            if (drawed == null) { return drawed; }

            AbstractRichCardBase output;
            bool isChange = CheckToChangeCard(drawed, drawed.cardLevelExcel.cardLevel, out output);
            if (isChange)
            {
                cardControl.DiscardOneCard_HandsToDiscard(drawed.controlIndex);
                cardControl.AddAdditionalCard_ToHands(output);
            }

            return output;
        }

        public AbstractRichCardBase AddAdditionalCard_ToHands(AbstractRichCardBase card)
        {
            // The swap check runs before the card reaches hands. The return value is whatever
            // cardControl's add gives back for the card, replaced or not.
            AbstractRichCardBase output;
            CheckToChangeCard(card, card.cardLevelExcel.cardLevel, out output);
            return cardControl.AddAdditionalCard_ToHands(output);
        }

        // return output is origin card or new card
        // return value indicate whether need to be change
        private bool CheckToChangeCard(AbstractRichCardBase card, int level, out AbstractRichCardBase outputCard)
        {
            // Defaults to the input card, which callers get back when no swap happens.
            outputCard = card;

            int changedCardID;
            // The carrier decides by base card id and reports the substitute's id.
            bool isSwapping = buffCarrier.CheckToChangeCard(card.cardBaseExcel.ID, out changedCardID);

            if (isSwapping)
            {
                // The replacement is a fresh instance. Its level data is looked up for the
                // substitute's id at the original card's level, and CopyInfoFromOtherCard then
                // pulls state over from the original.
                outputCard = GetPlayerCardByID(changedCardID);
                outputCard.cardLevelExcel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(outputCard.cardBaseExcel.ID, level);
                outputCard.CopyInfoFromOtherCard(card);
            }

            return isSwapping;
        }

        public AbstractRichCardBase GetPlayerCardByID(int id)
        {
            // Builds a new card object from the excel entry's cardFunctionID and binds it to this
            // player in the same way initAllCard binds deck cards.
            BaseCardExcelEntity originEntity = BaseCardExcelManager.Instance.GetDataByID(id);
            AbstractRichCardBase outputCard = CardDataParser.Instance.GetCardClassByName(originEntity.cardFunctionID);

            outputCard.cardBaseExcel = originEntity;
            outputCard.init(this, 1, 100);

            return outputCard;
        }

        public bool CheckAbleToResistDamage(int currentTurnIndex, DamageData data, out List<DisplayActionBase> subActions)
        {
            return buffCarrier.CheckAbleToResistDamage(currentTurnIndex, data, out subActions);
        }

        public bool CheckAbleToReflectDamage(DamageData data, out List<DisplayActionBase> subActions)
        {
            return buffCarrier.CheckAbleToReflectDamage(data, out subActions);
        }

        public AbstractRichCardBase DiscardOneCard_HandsToDiscard(int controlIndex)
        {
            // With this flag on, a card that came from the deck is cloned onto the deck bottom
            // before the original is discarded, so deck cards cycle back. Cards that came from
            // elsewhere are only discarded. The clone does not go through the swap check.
            if (GameDefinitions.Instance.IS_DECK_SHUFFLE_LIKE_CR)
            {
                AbstractRichCardBase card = cardControl.hands[controlIndex];
                if (card.isFromDeck)
                {
                    cardControl.AddAdditionalCard_ToDeckBottom(card.Clone());
                }
            }

            return cardControl.DiscardOneCard_HandsToDiscard(controlIndex);
        }

        public AbstractRichCardBase GetPlayerFirstCardInHand()
        {
            if (cardControl.hands.Count < 1) { return null; }

            // Chooses the card with the smallest control index key, regardless of enumeration
            // order.
            int minIndexInHand = cardControl.hands.Min(x => x.Key);
            return cardControl.hands[minIndexInHand];
        }

        public bool CheckAntiRobbery(int casterIndex, out List<DisplayActionBase> checkAntiRobDA)
        {
            return buffCarrier.CheckAntiRobbery(casterIndex, out checkAntiRobDA);
        }

        public bool CheckAwakeCardTakePlace(int casterIndex, out List<DisplayActionBase> checkAwakeDA)
        {
            return buffCarrier.CheckAwakeTakePlace(casterIndex, out checkAwakeDA);
        }

        public List<int> GetDeckCardIdList() //EDBG
        {
            // Lists deck ids first, then hand ids; the discard pile and the slot deck are left
            // out.
            List<int> result = new List<int>();
            result.AddRange(cardControl.deck.Select(x => x.cardBaseExcel.ID).ToList());
            result.AddRange(cardControl.hands.Select(x => x.Value.cardBaseExcel.ID).ToList()); //Mind: dictionary contains all entries before select

            return result;
        }

        public AbstractRichCardBase InsertOneCardIntoSlotDeck(AbstractRichCardBase card)
        {
            AbstractRichCardBase output;
            // The slot deck is a separate pile; an inserted card goes on top after the swap check.
            CheckToChangeCard(card, card.cardLevelExcel.cardLevel, out output);
            return slotDeck.AddAdditionalCard_ToDeckTop(output);
        }

        public AbstractRichCardBase LoseOneCardFromSlotDeckTop()
        {
            // Returns null on an empty slot deck before calling into CardControll;
            // LoseOneCardFromSlotDeckBottom does the same.
            if (slotDeck.deck.Count < 1) { return null; }
            return slotDeck.DiscardTopCard_DeckToDiscard();
        }

        public AbstractRichCardBase LoseOneCardFromSlotDeckBottom()
        {
            if (slotDeck.deck.Count < 1) { return null; }
            return slotDeck.DiscardBottomCard_DeckToDiscard();
        }

        public bool IsSlotDeckEmpty()
        {
            return slotDeck.deck.Count == 0;
        }

        public AbstractRichCardBase GetSlotDeckFirstCard()
        {
            if (slotDeck.deck.Count < 1) { return null; }

            // Reads the first card reported by Peek_KCards_OnDeck without removing it.
            return slotDeck.Peek_KCards_OnDeck(1)[0];
        }

        public bool IsSlotDeckFull()
        {
            // Uses >=, so a count above the limit still reports full.
            return slotDeck.deck.Count >= GameDefinitions.Instance.SLOT_DECK_MAX_COUNT;
        }

        public int GetTransformedLevel(CardRarityType rarity)
        {
            // The character card's level is the base for the rarity lookup.
            return cardLevelTransformationManager.GetResourceLevel(rarity, characterCard.cardLevel);
        }
    }
}
