/*
 * Tracks one player's cards as they move through a deck queue, a hand keyed by control index, a
 * discard list and a trash list. The deck is refilled on demand: whenever it falls below
 * BATTLE_DECK_MIN_DISPLAY_CARDS, a fresh clone of every card in originCardList is appended. Each
 * card that enters, by refill or by being added, gets the next value of nextCardControllIndex and
 * is recorded in allCards under that index. Random placement and shuffling take a seed, so the
 * same seed reproduces the same order. init must run first, since refilling depends on
 * originCardList.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using UnityEngine;
using System.Linq;


namespace FenleLin
{
    public class CardControll<TCard> where TCard : AbstractCardBase
    {
        /// <summary>
        /// Next control index to hand out; it only grows, so each card in allCards has its own key.
        /// </summary>
        public int nextCardControllIndex = 0;
        /// <summary>
        /// Template cards; the deck is refilled with clones of these, never with these objects
        /// themselves.
        /// </summary>
        public List<TCard> originCardList = new List<TCard>();
        public Dictionary<int, TCard> allCards = new Dictionary<int, TCard>();
        public Queue<TCard> deck = new Queue<TCard>();
        public Dictionary<int, TCard> hands = new Dictionary<int, TCard>();
        public List<TCard> discard = new List<TCard>();
        public List<TCard> trash = new List<TCard>();

        public CardControll()
        {
        }
        /// <summary>
        /// Copies only the deck order; the copy holds the same card objects, and its other
        /// collections start empty.
        /// </summary>
        public CardControll<TCard> CopySlotDeckForAI()
        {
            CardControll<TCard> copy = new CardControll<TCard>();
            copy.deck = new Queue<TCard>();
            var tempDeck = deck.ToList();
            for (int i = 0; i < tempDeck.Count; i++)
            {
                copy.deck.Enqueue(tempDeck[i]);
            }
            return copy;
        }

        /// <summary>
        /// Copies the deck order and the hand; the cards themselves are the same objects as in this
        /// instance.
        /// </summary>
        public CardControll<TCard> CopyHandAndDeckForAI()
        {
            CardControll<TCard> copy = new CardControll<TCard>();
            copy.deck = new Queue<TCard>();
            var tempDeck = deck.ToList();
            for (int i = 0; i < tempDeck.Count; i++)
            {
                copy.deck.Enqueue(tempDeck[i]);
            }
            copy.hands = new Dictionary<int, TCard>();
            foreach (var kv in hands)
            {
                copy.hands.Add(kv.Key, kv.Value);
            }
            return copy;
        }

        // full copy: every card is cloned once, so the copy shares no card object with this one
        public CardControll<TCard> Copy()
        {
            Dictionary<TCard, TCard> clones = new Dictionary<TCard, TCard>();
            // The clones map ensures a card seen in several collections, such as allCards and
            // hands, becomes one clone shared by both.
            Func<TCard, TCard> cloneOf = card =>
            {
                if (card == null)
                {
                    return null;
                }
                TCard clone;
                if (!clones.TryGetValue(card, out clone))
                {
                    clone = (TCard)card.Clone();
                    clones.Add(card, clone);
                }
                return clone;
            };

            CardControll<TCard> copy = new CardControll<TCard>();
            copy.nextCardControllIndex = nextCardControllIndex;
            copy.originCardList = originCardList.Select(cloneOf).ToList();
            copy.allCards = allCards.ToDictionary(kv => kv.Key, kv => cloneOf(kv.Value));
            copy.deck = new Queue<TCard>(deck.Select(cloneOf));
            copy.hands = hands.ToDictionary(kv => kv.Key, kv => cloneOf(kv.Value));
            copy.discard = discard.Select(cloneOf).ToList();
            copy.trash = trash.Select(cloneOf).ToList();
            return copy;
        }

        public void init(List<TCard> inputCardList)
        {
            if (inputCardList == null)
            {
                DorvimexLogger.LogError("No cards in deck");
                return;
            }
            // Resetting the index and collections, then refilling, gives a new deck whose control
            // indices start again at 0.
            originCardList.Clear();
            originCardList.AddRange(inputCardList);
            allCards = new Dictionary<int, TCard>();

            deck = new Queue<TCard>();
            hands = new Dictionary<int, TCard>();
            trash = new List<TCard>();
            nextCardControllIndex = 0;

            CheckReplenishCards_IntoDeck();

        }

        public void FirstDrawCard()
        {
            for (int i = 0; i < GameDefinitions.Instance.STARTING_DRAW_CARDS_COUNT; ++i)
            {
                DrawOneCard_DeckToHands();
            }
        }
        /// <summary>
        /// Refills before drawing so the dequeue has a card, and again after, so the deck stays at
        /// its minimum size; returns null when the hand is already full.
        /// </summary>
        public TCard DrawOneCard_DeckToHands()
        {
            CheckReplenishCards_IntoDeck();
            if (isHandsFull())
            {
                return null;
            }
            TCard card = deck.Dequeue();
            card.controllStatus = ECardControllStatus.Hands;
            hands.Add(card.controlIndex, card);
            CheckReplenishCards_IntoDeck();
            return card;
        }

        public TCard DiscardTopCard_DeckToDiscard()
        {
            CheckReplenishCards_IntoDeck();
            TCard card = deck.Dequeue();
            card.controllStatus = ECardControllStatus.Discard;
            discard.Add(card);
            CheckReplenishCards_IntoDeck();
            return card;
        }
        /// <summary>
        /// Moves every card but the last into a new queue, takes the last one and keeps the rest in
        /// their original order.
        /// </summary>
        public TCard DiscardBottomCard_DeckToDiscard()
        {
            CheckReplenishCards_IntoDeck();
            Queue<TCard> waitAddBackCards = new Queue<TCard>();
            while (deck.Count > 1)
            {
                waitAddBackCards.Enqueue(deck.Dequeue());
            }
            TCard card = deck.Dequeue();
            card.controllStatus = ECardControllStatus.Discard;
            discard.Add(card);
            deck = waitAddBackCards;
            CheckReplenishCards_IntoDeck();
            return card;
        }
        public TCard DiscardOneCard_HandsToDiscard(int controllIndex)
        {
            if (!hands.ContainsKey(controllIndex))
            {
                return null;
            }
            TCard card = hands[controllIndex];
            hands.Remove(controllIndex);
            discard.Add(card);
            card.controllStatus = ECardControllStatus.Discard;
            return card;
        }

        /// <summary>
        /// Appends whole copies of originCardList until the deck reaches the minimum; returns the
        /// last batch added, or null if nothing was added or refilling failed.
        /// </summary>
        protected List<TCard> CheckReplenishCards_IntoDeck()
        {
            List<TCard> cards = null;
            while (shouldReplenishCards())
            {
                cards = ReplenishCards_IntoDeck();
                if (cards == null)
                {
                    //to prevent while loop infinity
                    break;
                }
            }
            return cards;
        }
        public List<TCard> ReplenishCards_IntoDeck()
        {
            if (originCardList == null || originCardList.Count == 0)
            {
                DorvimexLogger.LogError("CardControll: originCardList is empty, Cannot Replenish Cards");
                return null;
            }
            List<TCard> newCards = new List<TCard>();
            for (int i = 0; i < originCardList.Count; ++i)
            {
                // Each refill clones the templates, so cards from different rounds are separate
                // objects with new control indices.
                TCard card = (TCard)originCardList[i].Clone();
                card.controlIndex = nextCardControllIndex;
                card.controllStatus = ECardControllStatus.Deck;
                nextCardControllIndex++;
                newCards.Add(card);
                allCards.Add(card.controlIndex, card);
                deck.Enqueue(card);
            }
            return newCards;
        }
        /// <summary>
        /// The card's existing control index is replaced with a new one before it is placed first
        /// in the deck.
        /// </summary>
        public TCard AddAdditionalCard_ToDeckTop(TCard card)
        {
            CheckReplenishCards_IntoDeck();
            card.controlIndex = nextCardControllIndex;
            card.controllStatus = ECardControllStatus.Deck;
            nextCardControllIndex++;
            Queue<TCard> newDeck = new Queue<TCard>();
            newDeck.Enqueue(card);
            while (deck.Count > 0)
            {
                newDeck.Enqueue(deck.Dequeue());
            }
            deck = newDeck;
            allCards.Add(card.controlIndex, card);
            return card;
        }
        public TCard AddAdditionalCard_ToDeckBottom(TCard card)
        {
            CheckReplenishCards_IntoDeck();
            card.controlIndex = nextCardControllIndex;
            card.controllStatus = ECardControllStatus.Deck;
            nextCardControllIndex++;
            deck.Enqueue(card);
            allCards.Add(card.controlIndex, card);
            return card;
        }
        public TCard AddAdditionalCard_ToHands(TCard card)
        {
            CheckReplenishCards_IntoDeck();
            if (isHandsFull())
            {
                return null;
            }
            card.controlIndex = nextCardControllIndex;
            card.controllStatus = ECardControllStatus.Hands;
            nextCardControllIndex++;
            hands.Add(card.controlIndex, card);
            allCards.Add(card.controlIndex, card);
            return card;
        }

        /// <summary>
        /// Refills until the deck holds at least count cards; if refilling is impossible an empty
        /// list is returned instead of a partial one.
        /// </summary>
        public List<TCard> Peek_KCards_OnDeck(int count)
        {
            while (count > deck.Count)
            {
                List<TCard> newCards = ReplenishCards_IntoDeck();
                if (newCards == null || newCards.Count == 0)
                {
                    return new List<TCard>();
                }
            }
            return deck.Take(count).ToList();
        }

        public List<TCard> AddAdditionalCard_ToDeck_Random(TCard card, int seed, bool isShuffle = false)
        {
            CheckReplenishCards_IntoDeck();
            System.Random r = new System.Random(seed);
            // Next(0, deck.Count) gives 0..Count-1, so the card goes before at least one existing
            // card; e.g. with 5 cards and num 2 the order is two old cards, the new card, then
            // three old cards.
            int num = r.Next(0, deck.Count);
            Queue<TCard> newQueue = new Queue<TCard>();
            for (int i = 0; i < num; i++)
            {
                newQueue.Enqueue(deck.Dequeue());
            }

            card.controlIndex = nextCardControllIndex;
            card.controllStatus = ECardControllStatus.Deck;
            nextCardControllIndex++;
            newQueue.Enqueue(card);
            allCards.Add(card.controlIndex, card);
            while (deck.Count > 0)
            {
                newQueue.Enqueue(deck.Dequeue());
            }
            deck = newQueue;

            if (isShuffle)
            {
                // Reusing the same seed keeps the result reproducible for the same deck and seed.
                Shuffle_Deck(seed);
            }

            return deck.ToList();
        }

        public List<TCard> Shuffle_Deck(int seed)
        {
            System.Random r = new System.Random(seed);
            Queue<TCard> newQueue = new Queue<TCard>();
            List<TCard> temp = deck.ToList();
            while (temp.Count > 0)
            {
                // Each pick removes a random remaining card, so every card is placed exactly once.
                int idx = r.Next(0, temp.Count);
                newQueue.Enqueue(temp[idx]);
                temp.RemoveAt(idx);
            }
            deck = newQueue;
            return deck.ToList();
        }

        public bool isHandsFull()
        {
            return (hands.Count >= GameDefinitions.Instance.BATTLE_MAX_HAND_CARDS);
        }

        public bool isDeckEmpty()
        {
            return deck.Count == 0;
        }

        public bool shouldReplenishCards()
        {
            // Refill happens while the deck is strictly below BATTLE_DECK_MIN_DISPLAY_CARDS.
            if (deck.Count < GameDefinitions.Instance.BATTLE_DECK_MIN_DISPLAY_CARDS)
            {
                return true;
            }
            return false;
        }
    }
}
