/*
 * Plays the AI's turn by search. The singleton lists what the AI can play: each card in hand, plus
 * the combo ID lists whose cards are all in hand. For each affordable combination it runs a
 * depth-first search over copied battle models, and it scores every finished path against the live
 * model. The singleton shares three things across calls: a per-turn budget of model copies, an
 * action counter keyed to the current turn and player, and a seeded random generator for simulated
 * cards. The caller's order is HasThingsToDo, then iterating the GetListOfDecisionResult coroutine
 * into a results list, then GetMaxValueInput and ShouldPlayThisCombo. The same scoring helpers
 * also rank movement directions for the current player or its opponent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
    /// <summary>
    /// The brain of the AI players.
    /// For every card combination it can play (each card alone, and the combos of its AI_ComboList),
    /// it tries every legal target on copies of the battle model (the cards' PreExecuteAtModel),
    /// scores the model reached against the model of now, and keeps the best inputs.
    /// The score weighs own and enemy life with the personality's defensive and aggressive ratios,
    /// mana, buffs (GetBuffPoint), wonders (LevelOneWonderPoint) and where each player may land
    /// next (GetSlotEffectPoint). The input executor plays the best one when it is worth it,
    /// and rolls the dice otherwise.
    /// </summary>
    public class AIDecisionMaker
    {
        // limits that keep every decision short; when they are reached the AI rolls the dice
        private const int MAX_COPY_TIME_PER_TURN = 1500;
        /// <summary>
        /// Counted from the copy count at the start of each combination, so one combination can use
        /// at most 200 of the 1500 copies a turn allows.
        /// </summary>
        private const int MAX_COPY_TIME_PER_COMBO = 200;
        /// <summary>
        /// actionCount goes up once per GetListOfDecisionResult call, and HasThingsToDo reports
        /// nothing to do once it reaches this value.
        /// </summary>
        private const int MAX_ACTIONS_PER_TURN = 12;
        /// <summary>
        /// GetCandidateInputs returns as soon as it has this many inputs. Its slots are sorted by
        /// distance to the nearest enemy, so the cut drops the farthest targets.
        /// </summary>
        private const int MAX_CANDIDATES_PER_CARD = 24;
        /// <summary>
        /// Single cards always come from the hand loop, so only combo lists of 2 or 3 IDs are used
        /// and the others are skipped.
        /// </summary>
        private const int MAX_COMBO_LENGTH = 3;
        /// <summary>
        /// Checked after each ExpandProgress, not after each copy. One expansion can copy up to
        /// MAX_CANDIDATES_PER_CARD models before the coroutine yields.
        /// </summary>
        private const int COPIES_PER_FRAME = 25;

        /// <summary>
        /// A dead player scores only this negative value instead of life, mana, cards and buffs, so
        /// any death outweighs ordinary score changes.
        /// </summary>
        private const float DEATH_POINT = 100000f;
        /// <summary>
        /// Subtracted by GetSlotPoint for a slot holding a live bomb or trap NPC of the listed
        /// types.
        /// </summary>
        private const float NPC_DANGER_POINT = 80f;
        private const float HAND_CARD_POINT = 20f;
        /// <summary>
        /// Point offsets or direction values closer than this count as equal, and ties then fall to
        /// cost or are all kept.
        /// </summary>
        private const float SAME_VALUE_EPSILON = 0.01f;

        private static AIDecisionMaker mInstance;
        /// <summary>
        /// Created on first access. Init swaps the personality data and resets the counters but
        /// keeps the same instance.
        /// </summary>
        public static AIDecisionMaker Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new AIDecisionMaker();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Personality data: ratios, thresholds, slot weights and combo lists. Every reader checks
        /// it for null and falls back to defaults.
        /// </summary>
        public AIPlayerData AIPlayer;
        /// <summary>
        /// ResetCopyTime empties both queues together with the counters.
        /// </summary>
        public Queue<UsingCardInput> StoredInput = new Queue<UsingCardInput>();
        public Queue<AbstractRichCardBase> StoredCard = new Queue<AbstractRichCardBase>();

        /// <summary>
        /// The number of CopyModel calls made for the current turn of the current player. Both the
        /// per-turn and the per-combo limits read it.
        /// </summary>
        private int copyTime;
        private int actionCount;
        /// <summary>
        /// Starts at int.MinValue so that the first SyncTurn sees a new key and resets the
        /// counters.
        /// </summary>
        private int turnKey = int.MinValue;
        // random values for the cards that need them, only inside simulations
        private System.Random simulationRandom = new System.Random(7);

        /// <summary>
        /// A snapshot taken at the start of one pass. baseValue and the base death counts are
        /// filled only when CreateContext is called with withValue.
        /// </summary>
        private class DecisionContext
        {
            public BattleController controller;
            public BattleModel model;
            public int playerIndex;
            public int mana;
            public float baseValue;
            public int baseAllyDeaths;
            public int baseEnemyDeaths;
        }

        public AIDecisionMaker()
        {
            // Gives a default personality until Init supplies one.
            AIPlayer = new AIPlayerData();
        }

        public void Init(AIPlayerData aiPlayerData)
        {
            // A null argument falls back to a default personality instead of leaving AIPlayer
            // null.
            AIPlayer = aiPlayerData ?? new AIPlayerData();
            turnKey = int.MinValue;
            // Re-seeding with the same value makes the simulated random draws repeat the same
            // sequence after every Init.
            simulationRandom = new System.Random(7);
            ResetCopyTime();
        }

        /// <summary>
        /// Called when the AI ends its actions of the turn (it rolls the dice).
        /// </summary>
        public void ResetCopyTime()
        {
            // turnKey is not touched, so within the same turn this restarts the copy and action
            // budgets from zero.
            copyTime = 0;
            actionCount = 0;
            StoredInput.Clear();
            StoredCard.Clear();
        }

        #region combinations
        /// <summary>
        /// Example: a hand with cards of IDs 5, 5 and 9. This gives three single-card lists. A
        /// combo [5, 5] matches the two distinct 5 cards, while [5, 5, 5] fails. [5, 9] and [9, 5]
        /// are both added because they are different sequences.
        /// </summary>
        public List<List<AbstractRichCardBase>> GetListOfCardCombination(List<AbstractRichCardBase> hand)
        {
            List<List<AbstractRichCardBase>> combos = new List<List<AbstractRichCardBase>>();
            if (hand == null)
            {
                return combos;
            }

            // Cards without base excel data are dropped here. They appear neither as single cards
            // nor in combos.
            List<AbstractRichCardBase> cards = hand.Where(c => c != null && c.cardBaseExcel != null).ToList();
            foreach (AbstractRichCardBase card in cards)
            {
                combos.Add(new List<AbstractRichCardBase>() { card });
            }

            if (AIPlayer == null || AIPlayer.AllCombinations == null)
            {
                return combos;
            }

            foreach (List<int> comboIds in AIPlayer.AllCombinations)
            {
                if (comboIds == null || comboIds.Count < 2 || comboIds.Count > MAX_COMBO_LENGTH)
                {
                    continue;
                }

                List<AbstractRichCardBase> combo = new List<AbstractRichCardBase>();
                foreach (int id in comboIds)
                {
                    // Takes the first card in hand order with this ID that the combo does not
                    // already hold, so repeated IDs need that many separate cards.
                    AbstractRichCardBase match = cards.FirstOrDefault(c => c.cardBaseExcel.ID == id && !combo.Contains(c));
                    if (match == null)
                    {
                        combo = null;
                        break;
                    }
                    combo.Add(match);
                }

                // SequenceEqual compares card references in order, so a combo list repeated in the
                // table adds only one entry.
                if (combo != null && !combos.Any(c => c.SequenceEqual(combo)))
                {
                    combos.Add(combo);
                }
            }
            return combos;
        }

        private static int GetComboCost(List<AbstractRichCardBase> combo)
        {
            int cost = 0;
            foreach (AbstractRichCardBase card in combo)
            {
                cost += GetCardCost(card);
            }
            return cost;
        }

        // mana the card takes when it is played (cards from the deck only, as PreExecuteAtModel does)
        private static int GetCardCost(AbstractRichCardBase card)
        {
            // Cards not from the deck (slot cards and active skills) cost no mana here.
            if (card == null || !card.isFromDeck || card.cardLevelExcel == null)
            {
                return 0;
            }
            return card.cardLevelExcel.manaCost;
        }

        private int GetManaPreserve(int cost)
        {
            // The reserve applies only to combinations that cost mana. A free card never needs
            // spare mana.
            if (cost <= 0 || AIPlayer == null)
            {
                return 0;
            }
            return AIPlayer.manaPreservedPerTurn;
        }

        private bool IsAffordable(List<AbstractRichCardBase> combo, int mana)
        {
            if (combo == null || combo.Count == 0)
            {
                return false;
            }
            int cost = GetComboCost(combo);
            // Example: a cost of 3 with manaPreservedPerTurn 2 needs at least 5 current mana.
            return cost + GetManaPreserve(cost) <= mana;
        }
        #endregion

        #region decisions
        public bool HasThingsToDo(List<List<AbstractRichCardBase>> combos, BattleInputExecutorBase executor)
        {
            // CreateContext also runs SyncTurn, so the first call of a new turn resets the budgets
            // before they are checked.
            DecisionContext context = CreateContext(executor, false);
            if (context == null || combos == null)
            {
                return false;
            }
            if (actionCount >= MAX_ACTIONS_PER_TURN || copyTime >= MAX_COPY_TIME_PER_TURN)
            {
                return false;
            }
            // True if at least one combination passes the same affordability test that
            // GetListOfDecisionResult applies later.
            return combos.Any(combo => IsAffordable(combo, context.mana));
        }

        /// <summary>
        /// Adds to results the best decision found for each combination (none for a combination that cannot be played).
        /// </summary>
        public IEnumerator GetListOfDecisionResult(List<DecisionResult> results, List<List<AbstractRichCardBase>> combos, BattleInputExecutorBase executor)
        {
            // The base score and base death counts are taken from the live model, before any copy.
            DecisionContext context = CreateContext(executor, true);
            if (context == null || combos == null || results == null)
            {
                yield break;
            }

            // Counted even when no combination yields a result, so repeated fruitless calls still
            // end the turn's actions.
            actionCount++;
            int copiesSinceYield = 0;
            foreach (List<AbstractRichCardBase> combo in combos)
            {
                // Once the turn budget is spent, the remaining combinations are not searched at
                // all.
                if (copyTime >= MAX_COPY_TIME_PER_TURN)
                {
                    break;
                }
                if (!IsAffordable(combo, context.mana))
                {
                    continue;
                }

                // The open stack starts with one copy of the live model, and StartProgress's copy
                // counts toward both budgets.
                int comboCopyStart = copyTime;
                Stack<DecisionProgressData> open = new Stack<DecisionProgressData>();
                open.Push(StartProgress(context));

                DecisionResult best = null;
                // Pops until the search is exhausted or a budget runs out. best carries over
                // between pops so that only one result per combination is kept.
                while (open.Count > 0 && copyTime < MAX_COPY_TIME_PER_TURN && copyTime - comboCopyStart < MAX_COPY_TIME_PER_COMBO)
                {
                    int copyBefore = copyTime;
                    best = ExpandProgress(context, combo, open.Pop(), open, best, comboCopyStart);
                    // copiesSinceYield carries across combinations, so the frame split depends on
                    // total copies and not on combination boundaries.
                    copiesSinceYield += copyTime - copyBefore;
                    if (copiesSinceYield >= COPIES_PER_FRAME)
                    {
                        copiesSinceYield = 0;
                        yield return null;
                    }
                }

                // A combination with no complete accepted path adds nothing, so results can be
                // shorter than combos.
                if (best != null)
                {
                    results.Add(best);
                }
            }
        }

        public DecisionResult GetMaxValueInput(List<DecisionResult> decisions)
        {
            DecisionResult best = null;
            if (decisions != null)
            {
                foreach (DecisionResult decision in decisions)
                {
                    // Results with no actions are ignored. If every entry is empty or null, a new
                    // empty DecisionResult is returned instead of null.
                    if (decision == null || decision.ListOfActions == null || decision.ListOfActions.Count == 0)
                    {
                        continue;
                    }
                    if (best == null || IsBetter(decision, best))
                    {
                        best = decision;
                    }
                }
            }
            return best ?? new DecisionResult();
        }

        public bool ShouldPlayThisCombo(DecisionResult decision)
        {
            // A valid decision has exactly one input per used card.
            if (decision == null || decision.ListOfActions == null || decision.usedCard == null)
            {
                return false;
            }
            if (decision.ListOfActions.Count == 0 || decision.ListOfActions.Count != decision.usedCard.Count)
            {
                return false;
            }
            // The death balance decides first. Losing net allies is never played, and killing net
            // enemies is always played, whatever the points.
            if (decision.DieChanceOffset < 0)
            {
                return false;
            }
            if (decision.DieChanceOffset > 0)
            {
                return true;
            }
            // Example: PointOffset 30 with card thresholds 25 and 40 gives a threshold of 40, so
            // the combination is not played.
            return decision.PointOffset > 0 && decision.PointOffset >= GetThreshold(decision);
        }

        private static bool IsBetter(DecisionResult a, DecisionResult b)
        {
            // Ranking order: net kills first, then point offset beyond epsilon, then lower mana
            // cost. Example: offsets 10.005 and 10.0 tie, and the cheaper one wins.
            if (a.DieChanceOffset != b.DieChanceOffset)
            {
                return a.DieChanceOffset > b.DieChanceOffset;
            }
            if (Math.Abs(a.PointOffset - b.PointOffset) > SAME_VALUE_EPSILON)
            {
                return a.PointOffset > b.PointOffset;
            }
            return a.DecisionCost < b.DecisionCost;
        }

        // the least point offset that makes the AI play these cards (AI_UsingDeck threshold)
        private float GetThreshold(DecisionResult decision)
        {
            // Starts at zero and takes the largest threshold among the used cards. Cards missing
            // from the table lower nothing.
            float threshold = 0f;
            if (AIPlayer == null || AIPlayer.newThreshHoldForCard == null)
            {
                return threshold;
            }
            foreach (AbstractRichCardBase card in decision.usedCard)
            {
                float cardThreshold;
                if (card != null && card.cardBaseExcel != null &&
                    AIPlayer.newThreshHoldForCard.TryGetValue(card.cardBaseExcel.ID, out cardThreshold))
                {
                    threshold = Math.Max(threshold, cardThreshold);
                }
            }
            return threshold;
        }

        private DecisionContext CreateContext(BattleInputExecutorBase executor, bool withValue)
        {
            // Returns null unless the executor, its controller, the model and its map exist, the
            // model's current player is the executor's player, and that player can control its
            // character.
            if (executor == null || executor.ownPlayer == null || executor.controller == null)
            {
                return null;
            }
            BattleModel model = executor.controller.dataModel;
            if (model == null || model.mapData == null)
            {
                return null;
            }
            // Runs before the turn check, so a budget reset happens even when the context is
            // refused.
            SyncTurn(model);

            int playerIndex = executor.ownPlayer.playerIndex;
            PlayerBase player = model.getPlayer(playerIndex);
            if (player == null || player.currentSlot == null || model.currentPlayerIndex != playerIndex)
            {
                return null;
            }
            if (!player.GetAbleToControlChar())
            {
                return null;
            }

            DecisionContext context = new DecisionContext()
            {
                controller = executor.controller,
                model = model,
                playerIndex = playerIndex,
                mana = player.currentMana,
            };
            if (withValue)
            {
                // Only the scoring pass pays for Evaluate. HasThingsToDo needs just the mana.
                context.baseValue = Evaluate(model, playerIndex);
                CountDeaths(model, playerIndex, out context.baseAllyDeaths, out context.baseEnemyDeaths);
            }
            return context;
        }

        // the budget is per turn of a player
        private void SyncTurn(BattleModel model)
        {
            // Example: turn 3 with player 1 gives 3001. Any change of turn or current player gives
            // a new key and fresh budgets.
            int key = model.turnCount * 1000 + model.currentPlayerIndex;
            if (key != turnKey)
            {
                turnKey = key;
                copyTime = 0;
                actionCount = 0;
            }
        }

        private DecisionProgressData StartProgress(DecisionContext context)
        {
            // Index 0 means no card of the combination is placed yet, and the accumulated input
            // and card lists start empty.
            return new DecisionProgressData()
            {
                battleModel = CopyModel(context.model),
                nextCheckIndex = 0,
            };
        }

        // tries every input of the next card of the combo from this progress; finished combos are scored,
        // unfinished ones go back on the open stack
        private DecisionResult ExpandProgress(DecisionContext context, List<AbstractRichCardBase> combo, DecisionProgressData progress,
            Stack<DecisionProgressData> open, DecisionResult best, int comboCopyStart)
        {
            // The combination's list order is the play order. Each depth of the search handles the
            // next card.
            AbstractRichCardBase card = combo[progress.nextCheckIndex];
            bool isFirstAction = progress.nextCheckIndex == 0;
            List<UsingCardInput> candidates = GetCandidateInputs(progress.battleModel, card, context.playerIndex);

            foreach (UsingCardInput input in candidates)
            {
                // Checked before each candidate, so a budget running out mid-expansion stops it
                // with the candidates seen so far.
                if (copyTime >= MAX_COPY_TIME_PER_TURN || copyTime - comboCopyStart >= MAX_COPY_TIME_PER_COMBO)
                {
                    break;
                }

                // the first input is sent now: it must pass the controller's own check.
                // the later ones are checked on the simulated model.
                bool accepted = isFirstAction
                    ? IsAcceptedByController(context.controller, card, input, context.playerIndex)
                    : IsViableOnModel(progress.battleModel, card, input);
                if (!accepted)
                {
                    continue;
                }

                // Each candidate gets its own copy, so sibling branches never see each other's
                // simulated changes.
                BattleModel nextModel = CopyModel(progress.battleModel);
                if (!Simulate(nextModel, card, input))
                {
                    continue;
                }

                DecisionProgressData next = new DecisionProgressData()
                {
                    battleModel = nextModel,
                    nextCheckIndex = progress.nextCheckIndex + 1,
                };
                // The accumulated lists are copied into the child, so branches from the same
                // parent keep separate histories.
                next.culmulateInput.AddRange(progress.culmulateInput);
                next.culmulateInput.Add(input);
                next.usedCard.AddRange(progress.usedCard);
                next.usedCard.Add(card);

                // A complete path is scored at once and compared with the best so far. Only
                // incomplete paths go onto the stack.
                if (next.nextCheckIndex >= combo.Count)
                {
                    DecisionResult result = MakeResult(context, next);
                    if (best == null || IsBetter(result, best))
                    {
                        best = result;
                    }
                }
                else
                {
                    // The stack is last in, first out, so the search goes deep first, starting
                    // from the last accepted candidate.
                    open.Push(next);
                }
            }
            return best;
        }

        private DecisionResult MakeResult(DecisionContext context, DecisionProgressData progress)
        {
            DecisionResult result = new DecisionResult();
            result.ListOfActions = progress.culmulateInput.ToList();
            result.usedCard = progress.usedCard.ToList();
            result.DecisionCost = GetComboCost(result.usedCard);
            // Uses the same reserve rule as IsAffordable, based on the combination's total cost.
            result.manaPreserve = GetManaPreserve(result.DecisionCost);

            // Only a gain is scaled by the slot weight, so a loss is never amplified. Example: a
            // gain of 50 with weight 1.5 becomes 75.
            float pointOffset = Evaluate(progress.battleModel, context.playerIndex) - context.baseValue;
            if (pointOffset > 0)
            {
                pointOffset *= GetSlotCardWeight(result.usedCard);
            }
            result.PointOffset = pointOffset;

            int allyDeaths, enemyDeaths;
            CountDeaths(progress.battleModel, context.playerIndex, out allyDeaths, out enemyDeaths);
            // Example: one extra enemy death and no extra ally death gives 1. One of each gives 0.
            result.DieChanceOffset = (enemyDeaths - context.baseEnemyDeaths) - (allyDeaths - context.baseAllyDeaths);
            return result;
        }

        // cards picked up on slots are played as eagerly as the AI_SlotWeight table says
        private float GetSlotCardWeight(List<AbstractRichCardBase> cards)
        {
            // The weights multiply. Example: two slot cards with weights 1.5 and 2 give 3. Deck
            // cards, active skills and missing or non-positive weights leave it unchanged.
            float weight = 1f;
            if (AIPlayer == null || AIPlayer.slotWeightForCardFromSlot == null)
            {
                return weight;
            }
            foreach (AbstractRichCardBase card in cards)
            {
                float cardWeight;
                if (!card.isFromDeck && !(card is CharacterActiveSkillCardBase) &&
                    AIPlayer.slotWeightForCardFromSlot.TryGetValue(card.cardBaseExcel.ID, out cardWeight) && cardWeight > 0)
                {
                    weight *= cardWeight;
                }
            }
            return weight;
        }
        #endregion

        #region candidate inputs
        private List<UsingCardInput> GetCandidateInputs(BattleModel model, AbstractRichCardBase card, int casterIndex)
        {
            List<UsingCardInput> result = new List<UsingCardInput>();
            // Candidates are built from the simulated model passed in, so later cards of a
            // combination target the state left by earlier ones.
            PlayerBase caster = model.getPlayer(casterIndex);
            if (caster == null || caster.currentSlot == null || card.cardBaseExcel == null)
            {
                return result;
            }

            List<UsingCardInput> targets = new List<UsingCardInput>();
            EBattleTargetType targetType = card.GetTargetType();
            int targetTypeValue = (int)targetType;
            MapSlotCoordinate casterCoordinate = caster.currentSlot.GetCoordinate;

            // Here the slot is the caster's own, with the caster as target player, and the wonder
            // id goes in otherParam1. There is one input per wonder of the map.
            if (targetTypeValue >= 20 && targetTypeValue <= 25)
            {
                // wonder targets are chosen by the wonder index
                foreach (int wonderId in model.mapData.runtimeWonderObjects.Keys)
                {
                    UsingCardInput input = NewInput(card, casterIndex, casterCoordinate, casterIndex);
                    input.otherParam1 = wonderId;
                    targets.Add(input);
                }
            }
            else
            {
                DistanceStruct distance = card.GetDistance();
                // The Wonders distance rule considers every slot of the map. Other rules use the
                // slots reachable from the caster's position and facing.
                List<MapGridSlot> slots = distance.rule == EDistanceRule.Wonders
                    ? model.mapData.GetAllSlots()
                    : MapDistanceComputer.GetAllowPosition(model.mapData, casterCoordinate, caster.currentDirection, distance);

                // the slots around the enemies first, so the candidate limit keeps the likely targets
                List<PlayerBase> enemies = model.players
                    .Where(p => p.currentSlot != null && p.info.belongRace != caster.info.belongRace)
                    .ToList();
                // With no enemies every distance is int.MaxValue, and the stable OrderBy keeps the
                // original slot order.
                slots = slots.Where(s => s != null).OrderBy(s => GetDistanceToNearest(s, enemies)).ToList();

                // Player-targeting types give one input per living player on a slot, so empty
                // slots give none.
                bool isPlayerTarget = targetType == EBattleTargetType.Self || targetType == EBattleTargetType.AllyPlayer ||
                                      targetType == EBattleTargetType.EnemyPlayer || targetType == EBattleTargetType.Any;
                // Add returns false for a coordinate already handled, which skips repeated slots
                // in the list.
                HashSet<MapSlotCoordinate> doneSlots = new HashSet<MapSlotCoordinate>();
                foreach (MapGridSlot slot in slots)
                {
                    if (slot == null || !doneSlots.Add(slot.GetCoordinate))
                    {
                        continue;
                    }
                    List<PlayerBase> onSlot = model.players
                        .Where(p => p.currentSlot != null && p.status != EPlayerStatus.Death && p.currentSlot.GetCoordinate == slot.GetCoordinate)
                        .ToList();
                    if (isPlayerTarget)
                    {
                        foreach (PlayerBase player in onSlot)
                        {
                            targets.Add(NewInput(card, casterIndex, slot.GetCoordinate, player.playerIndex));
                        }
                    }
                    else
                    {
                        // Other target types give one input per slot. The target is the first
                        // living player there, or the caster on an empty slot.
                        int targetPlayer = onSlot.Count > 0 ? onSlot[0].playerIndex : casterIndex;
                        targets.Add(NewInput(card, casterIndex, slot.GetCoordinate, targetPlayer));
                    }
                }
            }

            // the card itself tells which of them make sense, and may refine them (e.g. the dice value)
            foreach (UsingCardInput target in targets)
            {
                // The card gets a copy, so its refinements never change the shared target input.
                List<UsingCardInput> possible = card.GetAllPossibleInput(model, target.Copy());
                if (possible == null)
                {
                    continue;
                }
                foreach (UsingCardInput input in possible)
                {
                    // Inputs without a target slot are dropped. They count toward neither the
                    // result nor its cap.
                    if (input != null && input.targetSlot != null)
                    {
                        result.Add(input);
                        if (result.Count >= MAX_CANDIDATES_PER_CARD)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        private static int GetDistanceToNearest(MapGridSlot slot, List<PlayerBase> players)
        {
            // Manhattan distance on grid coordinates. An empty player list gives int.MaxValue.
            int nearest = int.MaxValue;
            foreach (PlayerBase player in players)
            {
                int distance = Math.Abs(player.currentSlot.x - slot.x) + Math.Abs(player.currentSlot.y - slot.y);
                nearest = Math.Min(nearest, distance);
            }
            return nearest;
        }

        /// <summary>
        /// The target coordinate is a new object, so later edits to the input never touch the
        /// slot's own coordinate.
        /// </summary>
        private static UsingCardInput NewInput(AbstractRichCardBase card, int casterIndex, MapSlotCoordinate slot, int targetPlayerIndex)
        {
            return new UsingCardInput()
            {
                casterIndex = casterIndex,
                isFromDeck = card.isFromDeck,
                cardIndex = card.controlIndex,
                targetSlot = new MapSlotCoordinate() { x = slot.x, y = slot.y },
                targetPlayerIndex = targetPlayerIndex,
            };
        }

        /// <summary>
        /// Active skills and ordinary cards are checked as different player actions. Both receive a
        /// copy of the input.
        /// </summary>
        private static bool IsAcceptedByController(BattleController controller, AbstractRichCardBase card, UsingCardInput input, int playerIndex)
        {
            PlayerInputActionBase pia;
            if (card is CharacterActiveSkillCardBase)
            {
                pia = new UseActiveSkillPIAction(playerIndex, input.Copy());
            }
            else
            {
                pia = new UseCardPIAction(playerIndex, input.Copy());
            }
            return controller.CheckForcePIAction(pia).IsGeneralSuccsess();
        }

        /// <summary>
        /// Checked in order on the model: the caster is controllable, a skill is usable, there is
        /// enough mana when mana is paid at play, the target is in range from the simulated
        /// position and facing, and the target type fits.
        /// </summary>
        private static bool IsViableOnModel(BattleModel model, AbstractRichCardBase card, UsingCardInput input)
        {
            PlayerBase caster = model.getPlayer(input.casterIndex);
            if (caster == null || caster.currentSlot == null || !caster.GetAbleToControlChar())
            {
                return false;
            }
            CharacterActiveSkillCardBase skill = card as CharacterActiveSkillCardBase;
            if (skill != null && !skill.IsSkillUsable)
            {
                return false;
            }
            if (GameDefinitions.Instance.MANA_COST_AT_PLAY_CARD && caster.currentMana < GetCardCost(card))
            {
                return false;
            }
            if (!MapDistanceComputer.isViablePosition(model.mapData, caster.currentSlot.GetCoordinate, caster.currentDirection, card.GetDistance(), input.targetSlot))
            {
                return false;
            }
            return MapTargetCompter.isViableTarget(model, input, card.GetTargetType());
        }

        private bool Simulate(BattleModel model, AbstractRichCardBase card, UsingCardInput input)
        {
            // The random values go only on a copy. The stored candidate input, and so the chosen
            // actions, carry no simulated draws.
            UsingCardInput simulatedInput = input.Copy();
            int randomCount = card.getRandomRequireCount();
            if (randomCount > 0)
            {
                simulatedInput.randomValues = new List<double>();
                for (int i = 0; i < randomCount; i++)
                {
                    simulatedInput.randomValues.Add(simulationRandom.NextDouble());
                }
            }
            card.PreExecuteAtModel(model, simulatedInput);
            return true;
        }
        #endregion

        #region model copy and score
        // a copy the simulation may change freely: on top of CopyForAI, the cards, the slot effects
        // and the players' state are copied, and the players look for their opponent in the copy
        private BattleModel CopyModel(BattleModel model)
        {
            // Every copy counts, including the start copy of each combination, toward the turn and
            // combination budgets.
            copyTime++;
            BattleModel copy = model.CopyForAI();
            // A fresh list means random values consumed by a simulation don't disappear from the
            // live model.
            copy.storedRandomValues = new List<double>(model.storedRandomValues ?? new List<double>());
            copy.nextBuildingID = model.nextBuildingID;

            // Each slot effect is cloned, so a simulated trigger or change stays in this copy.
            foreach (MapGridSlot slot in copy.mapData)
            {
                if (slot.slotEffect != null)
                {
                    slot.slotEffect = slot.slotEffect.Clone();
                }
            }

            // Players are paired by index between the source and the copy, and each copied player
            // takes its source's state and card containers.
            for (int i = 0; i < copy.players.Count; i++)
            {
                PlayerBase source = model.players[i];
                PlayerBase target = copy.players[i];
                target.status = source.status;
                target.modelType = source.modelType;
                target.remainStep = source.remainStep;
                target.isMoving = source.isMoving;
                target.characterCard = source.characterCard?.Clone();
                target.activeSkillCard = source.activeSkillCard?.Clone();
                target.cardControl = source.cardControl.Copy();
                target.slotDeck = source.slotDeck.Copy();
                // Opponent lookups and the buff carrier's owner are pointed into the copy, so
                // buffs and cards act on copied players only.
                target.GetOpponentPlayerBase = copy.GetOpponentPlayer;
                target.buffCarrier.GetOpponentPlayerBase = copy.GetOpponentPlayer;
                target.buffCarrier.ownerPlayer = target;
            }
            return copy;
        }

        private static bool IsDead(PlayerBase player)
        {
            // Life at or below zero counts as dead even if the simulation did not set the death
            // status.
            return player.status == EPlayerStatus.Death || player.currentLife <= 0;
        }

        private static void CountDeaths(BattleModel model, int selfIndex, out int allyDeaths, out int enemyDeaths)
        {
            allyDeaths = 0;
            enemyDeaths = 0;
            PlayerBase self = model.getPlayer(selfIndex);
            if (self == null)
            {
                return;
            }
            foreach (PlayerBase player in model.players)
            {
                if (!IsDead(player))
                {
                    continue;
                }
                // Sides are decided by race relative to self, and self counts as an ally.
                if (player.info.belongRace == self.info.belongRace)
                {
                    allyDeaths++;
                }
                else
                {
                    enemyDeaths++;
                }
            }
        }

        /// <summary>
        /// How good the model is for the player: allies count for, enemies against.
        /// </summary>
        private float Evaluate(BattleModel model, int selfIndex)
        {
            PlayerBase self = model.getPlayer(selfIndex);
            if (self == null)
            {
                return 0f;
            }

            // The ratios are normalized to sum to 2. Example: aggressive 3 and defensive 1 give
            // weights 1.5 and 0.5. Defaults or a non-positive sum give 1 and 1.
            float aggressive = AIPlayer != null ? AIPlayer.AggresiveRatio : 1;
            float defensive = AIPlayer != null ? AIPlayer.DefensiveRatio : 1;
            if (aggressive + defensive <= 0)
            {
                aggressive = 1;
                defensive = 1;
            }
            float aggressiveWeight = 2f * aggressive / (aggressive + defensive);
            float defensiveWeight = 2f * defensive / (aggressive + defensive);

            float value = 0f;
            foreach (PlayerBase player in model.players)
            {
                bool isAlly = player.info.belongRace == self.info.belongRace;
                // Allies, self included, add their value and enemies subtract theirs, so harming
                // an enemy raises the score.
                float sign = isAlly ? 1f : -1f;
                float playerValue = 0f;

                if (IsDead(player))
                {
                    playerValue -= DEATH_POINT;
                }
                else
                {
                    // Own side's life is weighted by the defensive weight and enemies' life by the
                    // aggressive one.
                    playerValue += (isAlly ? defensiveWeight : aggressiveWeight) * player.currentLife;
                    playerValue += player.currentMana;
                    playerValue += HAND_CARD_POINT * player.cardControl.hands.Count;
                    playerValue += GetBuffPoints(player);
                    playerValue += GetExpectedLandingPoint(model, player);
                }
                value += sign * playerValue;
            }

            // Wonders are scored once for the whole board, not per player.
            value += GetWonderPoints(model, self);
            return value;
        }

        private static float GetBuffPoints(PlayerBase player)
        {
            float points = 0f;
            if (player.buffCarrier == null || player.buffCarrier.buffDictionary == null)
            {
                return points;
            }
            foreach (AbilityBuffBase buff in player.buffCarrier.buffDictionary.Values)
            {
                points += buff.GetBuffPoint();
            }
            return points;
        }

        private float GetWonderPoints(BattleModel model, PlayerBase self)
        {
            // Example: an enemy wonder of level 2 with the default 200 subtracts 400. Empty
            // wonders, level 0 and owners that are not players count nothing.
            float levelOnePoint = AIPlayer != null ? AIPlayer.LevelOneWonderPoint : 200f;
            float points = 0f;
            foreach (WonderSundry wonder in model.mapData.runtimeWonderObjects.Values)
            {
                if (wonder.wonderType == EWonderType.Empty || wonder.level <= 0)
                {
                    continue;
                }
                PlayerBase owner = model.getPlayer(wonder.ownerPlayer);
                if (owner == null)
                {
                    continue;
                }
                float sign = owner.info.belongRace == self.info.belongRace ? 1f : -1f;
                points += sign * wonder.level * levelOnePoint;
            }
            return points;
        }

        // what the player may expect from the slot it lands on at its next roll (mean over the dice values)
        private float GetExpectedLandingPoint(BattleModel model, PlayerBase player)
        {
            if (player.currentSlot == null)
            {
                return 0f;
            }
            // Uses the routes of the player's next roll, keyed by dice value, reduced to the slots
            // where the player could stop.
            Dictionary<int, List<List<MapGridSlot>>> routes = MapDistanceComputer.PossibleRouteDictionary(player);
            return GetMeanLandingPoint(model, player, MapDistanceComputer.PossibleStaySlotDictionary(routes).Values);
        }

        /// <summary>
        /// Each dice value weighs the same, whatever its slot count. Example: one value with slot
        /// points 10 and 30 (mean 20) and one with a single -80 average to -30. Empty lists are
        /// skipped, and none at all gives 0.
        /// </summary>
        private float GetMeanLandingPoint(BattleModel model, PlayerBase player, IEnumerable<List<MapGridSlot>> staySlotsPerDice)
        {
            float total = 0f;
            int count = 0;
            foreach (List<MapGridSlot> staySlots in staySlotsPerDice)
            {
                if (staySlots == null || staySlots.Count == 0)
                {
                    continue;
                }
                float sum = 0f;
                foreach (MapGridSlot slot in staySlots)
                {
                    sum += GetSlotPoint(model, slot, player);
                }
                total += sum / staySlots.Count;
                count++;
            }
            return count == 0 ? 0f : total / count;
        }

        private float GetSlotPoint(BattleModel model, MapGridSlot slot, PlayerBase player)
        {
            float point = 0f;
            if (slot.slotEffect != null)
            {
                // The slot effect scores itself for this player and personality.
                point += slot.slotEffect.GetSlotEffectPoint(model, player.playerIndex, AIPlayer);
            }
            if (slot.slotNPC != null && !slot.slotNPC.hasRemoved)
            {
                ENPCType npcType = slot.slotNPC.GetNPCType();
                if (npcType == ENPCType.BasicBomb || npcType == ENPCType.BombSuper ||
                    npcType == ENPCType.TrapFire || npcType == ENPCType.TrapFreeze)
                {
                    // Only the listed bomb and trap types count as danger. Removed NPCs and other
                    // types add nothing.
                    point -= NPC_DANGER_POINT;
                }
            }
            return point;
        }
        #endregion

        #region directions
        /// <summary>
        /// The work runs on the first MoveNext and the coroutine ends at once, so result is filled
        /// after a single step.
        /// </summary>
        public IEnumerator ChooseMaxValueDirectionForSelf(BattleModel model, List<EDirection> directions, List<EDirection> result)
        {
            ChooseDirection(model, directions, result, true);
            yield break;
        }

        public IEnumerator ChooseMinValueDirectionForEnemy(BattleModel model, List<EDirection> directions, List<EDirection> result)
        {
            ChooseDirection(model, directions, result, false);
            yield break;
        }

        // fills result with the best directions: for its own player the most valuable way,
        // for an enemy the least valuable one (as seen by that enemy)
        private void ChooseDirection(BattleModel model, List<EDirection> directions, List<EDirection> result, bool forSelf)
        {
            // result is cleared first. With no directions given, the current player's facing is
            // returned as the only choice.
            result.Clear();
            PlayerBase current = model.getCurrentPlayer();
            if (directions == null || directions.Count == 0)
            {
                result.Add(current.currentDirection);
                return;
            }

            // For an enemy, the opponent's value is negated, so the direction worst for it ranks
            // highest.
            PlayerBase mover = forSelf ? current : model.GetOpponentPlayer(current.playerIndex);

            float bestValue = 0f;
            foreach (EDirection direction in directions)
            {
                float value = GetDirectionValue(model, mover, direction);
                if (!forSelf)
                {
                    value = -value;
                }
                // A value beating the best by more than epsilon replaces the list, and one within
                // epsilon is appended. Example: 10, 10.005, 12 gives [12].
                if (result.Count == 0 || value > bestValue + SAME_VALUE_EPSILON)
                {
                    result.Clear();
                    result.Add(direction);
                    bestValue = value;
                }
                else if (Math.Abs(value - bestValue) <= SAME_VALUE_EPSILON)
                {
                    result.Add(direction);
                }
            }

            if (result.Count == 0)
            {
                result.AddRange(directions);
            }
        }

        private float GetDirectionValue(BattleModel model, PlayerBase mover, EDirection direction)
        {
            // A direction with no neighbor slot from the mover's position is worth 0.
            if (mover.currentSlot == null || !mover.currentSlot.neighborSlot.ContainsKey(direction))
            {
                return 0f;
            }
            if (mover.remainStep > 0)
            {
                // With steps left, only routes of exactly the remaining steps in that direction
                // are scored, as one group of stop slots.
                List<List<MapGridSlot>> routes = MapDistanceComputer.GetAllRoutesFromPointGivenDistanceAndStartDirection(mover.currentSlot, direction, mover.remainStep);
                List<List<MapGridSlot>> staySlots = new List<List<MapGridSlot>>() { MapDistanceComputer.PossibleStaySlotList(routes) };
                return GetMeanLandingPoint(model, mover, staySlots);
            }
            // no step left: the direction is where the next roll starts
            Dictionary<int, List<List<MapGridSlot>>> nextRoutes = MapDistanceComputer.PossibleRouteDictionary(mover, mover.currentSlot, direction);
            // The direction sets where every dice value's route starts, scored like
            // GetExpectedLandingPoint.
            return GetMeanLandingPoint(model, mover, MapDistanceComputer.PossibleStaySlotDictionary(nextRoutes).Values);
        }
        #endregion
    }
}
