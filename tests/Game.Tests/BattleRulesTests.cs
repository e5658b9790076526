// The battle's rules, played by the game's own logic with no display: a plain BattleController under the stand-in
// engine, with the game's own input executors (the AI's, or the base executor a player's panel drives). The client's
// display handlers of the five display actions that carry logic are stood in by that logic: binding the inputs (as the
// online client's InitPlayerDAHandler does, it does not finish: the turns start at once), asking for a direction, a
// wonder or a discard, and the game over.
#pragma warning disable PBN0013, PBN0014 // Dice, a roll of the test's own value, is never serialized
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using FenleLin;
using UnityEngine;
using Xunit;

public class BattleRulesTests
{
    internal class Logic<T> : IDAHandlerBase where T : DisplayActionBase
    {
        readonly Action<T, BattleController> act;
        readonly bool finishes;
        public Logic(Action<T, BattleController> act, bool finishes = true) { this.act = act; this.finishes = finishes; }
        public void ExecuteDA(DisplayActionBase cmd, BattleController controller, Action<DisplayActionBase> onFinish)
        {
            act((T)cmd, controller);
            if (finishes) onFinish(cmd);
        }
        public IDAHandlerBase Clone() { return this; }
    }

    internal class Battle : BattleController
    {
        public GameOverDA over;
        public override bool IS_SYNCING { get { return false; } }
        public override EBattleConnectionType GetConnectionType() { return EBattleConnectionType.Local; }
        public override void InitHandler()
        {
            base.InitHandler();
            handlerTable[typeof(InitPlayerDA)] = new Logic<InitPlayerDA>((da, c) =>
            {
                foreach (var input in c.playerInputs) input.Value.SetData(c.runtimeModel.players[input.Key], c);
            }, false);
            handlerTable[typeof(SelectDirectionDA)] = new Logic<SelectDirectionDA>((da, c) =>
                c.SetToAcceptDirectionMode(c.runtimeModel.players[da.controllerPlayerIndex], c.runtimeModel.players[da.targetPlayerIndex], da.direction));
            handlerTable[typeof(SelectBuildWonderDA)] = new Logic<SelectBuildWonderDA>((da, c) => c.SetToAcceptWonderBuildingMode(da));
            handlerTable[typeof(SelectDiscardDA)] = new Logic<SelectDiscardDA>((da, c) =>
                c.SetToAcceptDiscardMode(c.runtimeModel.getPlayer(da.casterIndex), c.runtimeModel.getPlayer(da.casterIndex), da));
            handlerTable[typeof(GameOverDA)] = new Logic<GameOverDA>((da, c) => c.GameOver(da));
        }

        public PlayerBase P(int index) { return dataModel.players[index]; }
        public BattleInputExecutorBase In(int index) { return playerInputs[index]; }
        public void Play(PlayerInputActionBase pia) { EnqueuePlayerInputAction(pia); }

        // A display action the battle's logic makes at a turn start (an NPC), shown at once.
        public void Show(DisplayActionBase da)
        {
            EnqueueDisplayAction(da);
            FetchNextAction();
        }
    }

    // A roll of the test's own value (where the game determines a random one); random is what slots such as
    // RandomCard read.
    class Dice : RollDicePIAction
    {
        readonly int value;
        readonly double random;
        public Dice(int player, int value, double random = 0.5) : base(player) { this.value = value; this.random = random; }
        public override void DetermineRandomValue(BattleController controller)
        {
            base.DetermineRandomValue(controller);
            diceValue = value;
            modelRandomValue = random;
        }
    }

    static bool s_loaded;

    // The tables (once a run), a clean scene and seeded randomness.
    static void Begin(int seed)
    {
        StandIn.Reset();
        if (!s_loaded)
        {
            GameExcelManagerLoader.initialExcelManagers<int>("Assets/Resources/CSVData/");
            GameExcelManagerLoader.initialExcelManagers<string>("Assets/Resources/CSVData/");
            GameExcelManagerLoader.initialLocalization("en");
            s_loaded = true;
        }
        typeof(RandomGenerator).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(seed));
        typeof(RandomGenerator).GetField("counter", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        UnityEngine.Random.InitState(seed);
    }

    internal static Battle NewBattle(BattleSetting setting, params Type[] inputs)
    {
        // the game log names the client's battle controller of the run
        new GameObject("client").AddComponent<ClientLocalAIBattleController>();
        var battle = new GameObject("battle").AddComponent<Battle>();
        setting.initAsServer();
        battle.SetData(setting);
        var dict = new Dictionary<int, BattleInputExecutorBase>();
        for (int i = 0; i < inputs.Length; i++)
            dict[i] = (BattleInputExecutorBase)new GameObject("input" + i).AddComponent(inputs[i]);
        battle.SetInputs(dict);
        battle.Init(da => battle.over = da);
        return battle;
    }

    // A battle the test plays through the players' executors on the shipped map MetaV3_1, player 0 (MadameChyan, or the
    // given character) at (0,6) facing down, player 1 (SunHsiaoMei) at (5,4) facing left, both with the given deck.
    static Battle Scripted(int[] deck, int character0 = 1101, Type input1 = null, int life0 = -1, int life1 = -1)
    {
        Begin(0);
        BattleSetting setting = BattleSetting.GetFakeData();
        BattlePlayerInfo first = BattlePlayerInfo.GetFakeData(character0);
        first.belongRace = setting.playerInfoList[0].belongRace;
        first.forceMaxLife = life0;
        setting.playerInfoList[0] = first;
        setting.playerInfoList[1].forceMaxLife = life1;
        foreach (var info in setting.playerInfoList) info.SetFakeDeckData(deck.ToList());
        var battle = NewBattle(setting, typeof(BattleInputExecutorBase), input1 ?? typeof(BattleInputExecutorBase));
        battle.StartGame();
        return battle;
    }

    static UsingCardInput Card(Battle b, int caster, int cardId, int targetPlayer, int x = -1, int y = -1)
    {
        var card = b.P(caster).cardControl.hands.Values.First(c => c.cardBaseExcel.ID == cardId);
        var at = b.P(targetPlayer).currentSlot;
        return new UsingCardInput
        {
            casterIndex = caster, isFromDeck = true, cardIndex = card.controlIndex, targetPlayerIndex = targetPlayer,
            targetSlot = new MapSlotCoordinate { x = x < 0 ? at.x : x, y = y < 0 ? at.y : y }
        };
    }

    static string At(PlayerBase p) { return p.currentSlot == null ? "none" : p.currentSlot.x + "," + p.currentSlot.y; }

    // Player 0 rolls 3: down the road, round the corner to the fork (1,4), where it is asked for a direction.
    static void ToTheFork(Battle b, EDirection way)
    {
        b.Play(new Dice(0, 3));
        Assert.Equal(EBattleModelState.AcceptDirectionAction, b.In(0).controllerState);
        b.In(0).ChooseDirection(way);
    }

    [Fact]
    public void TwoAiBotsPlayABattleOnTheShippedMapToGameOverWithAWinner()
    {
        Begin(1);
        var bs = BattleSetting.GetFakeAIData(3, "Pe00003", 0, false);
        Assert.Equal("MetaV3_1", bs.battleSetting.MapName);
        var battle = NewBattle(bs.battleSetting, typeof(LocalAIBattleInput), typeof(LocalAIBattleInput));
        AIDecisionMaker.Instance.Init(bs.aIPlayerData);
        battle.StartGame();
        for (int i = 0; i < 200 * 60 && battle.over == null; i++) StandIn.RunFrame();

        var m = battle.dataModel;
        string lives = string.Join(", ", m.players.Select(p => "player " + p.playerIndex + " race " + p.info.belongRace + " life " + p.currentLife));
        Assert.True(battle.over != null, "no game over: turn " + m.turnCount + ", " + m.modelState + ", " + lives);
        Console.WriteLine("Bot battle on MetaV3_1: winner race " + battle.over.winnerRace + (battle.over.isTimeUp ? " (time up)" : "") + " at turn " + m.turnCount + "; " + lives);
        PlayerBase winner = m.players.OrderByDescending(p => p.currentLife).First();
        Assert.Equal(winner.info.belongRace, battle.over.winnerRace);
        Assert.True(battle.pastPIAQueue.Any(p => p is UseCardPIAction), "the bots played no card");

        // its inputs, as the server sends them, replayed with no display by the AI's look-ahead controller: the same end
        var replay = new GameObject("replay").AddComponent<AIUseBattleController>();
        replay.SetData(battle.battleSetting);
        replay.Init();
        replay.StartGame();
        replay.ResumeGameOperation(new Queue<PlayerInputActionBase>(battle.pastPIAQueue.Select(p => ProtoBuf.Serializer.DeepClone(p))));
        Func<BattleModel, string> state = model => model.turnCount + " " + model.modelState + ": " + string.Join("; ", model.players.Select(p =>
            At(p) + " life " + p.currentLife + " mana " + p.currentMana + " hand " + string.Join(",", p.cardControl.hands.Values.Select(c => c.cardBaseExcel.ID))));
        Assert.Equal(state(m), state(replay.dataModel));
    }

    [Theory]
    [InlineData(EDirection.Down, "1,3")]
    [InlineData(EDirection.Right, "2,4")]
    public void MovingTurnsAtCornersAndGoesTheChosenWayAtAFork(EDirection way, string end)
    {
        var b = Scripted(new[] { 1, 2, 3, 4, 6 });
        b.Play(new Dice(0, 4));
        Assert.Equal("1,4", At(b.P(0)));
        Assert.Equal(EBattleModelState.AcceptDirectionAction, b.In(0).controllerState);
        Assert.Equal(new[] { EDirection.Down, EDirection.Right }, b.In(0).storeDirections.OrderBy(d => d));

        b.In(0).ChooseDirection(way);
        Assert.Equal(end, At(b.P(0)));
        Assert.Equal(way, b.P(0).currentDirection);
        // the next player's turn: it rolls and moves
        Assert.Equal(1, b.dataModel.currentPlayerIndex);
        b.Play(new Dice(1, 1));
        Assert.Equal("4,4", At(b.P(1)));
    }

    // The RandomCard slot puts one of bomb, missile, fire trap, poison (by the roll's random value) on top of the slot
    // deck of the player who stays, as the player's character passive changes it; the player then plays it.
    [Theory]
    [InlineData(1101, 0.1, 101)]
    [InlineData(1101, 0.3, 2)]
    [InlineData(1011, 0.3, 2002)]   // Salonbus's passive: his own missile
    public void ASlotGivesACardOnTheSlotDeckThatThePlayerPlays(int character, double random, int cardId)
    {
        var b = Scripted(new[] { 1, 3, 4, 6 }, character);
        b.Play(new Dice(0, 4, random));
        b.In(0).ChooseDirection(EDirection.Down);
        Assert.Equal("1,3", At(b.P(0)));
        AbstractRichCardBase card = b.P(0).GetSlotDeckFirstCard();
        Assert.Equal(cardId, card.cardBaseExcel.ID);

        b.Play(new Dice(1, 1));
        b.In(1).buildWonder(b.In(1).storeWonderBuild.targetWonderIndex, EWonderType.Empty, 0);
        var input = new UsingCardInput { casterIndex = 0, isFromDeck = false, cardIndex = card.controlIndex, targetPlayerIndex = 0,
            targetSlot = new MapSlotCoordinate { x = 1, y = 2 } };
        Assert.Equal(GameOPResultCode.Success, b.In(0).UseCard(input));
        Assert.True(b.P(0).IsSlotDeckEmpty());
    }

    [Fact]
    public void SellingAHandCardGivesHalfItsCostBackAndMakesRoomToBuyTheNextCardOfTheDeck()
    {
        var b = Scripted(new[] { 2, 2, 2, 2, 2, 2 });
        PlayerBase p = b.P(0);
        Assert.Equal(4, p.cardControl.hands.Count);
        Assert.Equal(GameOPResultCode.Battle_CannotDrawCard_HandsFull, b.In(0).BuyCardFromDeck());

        int mana = p.currentMana;
        int sold = p.cardControl.hands.Keys.First();
        Assert.Equal(GameOPResultCode.Success, b.In(0).SellCardFromHands(sold));
        Assert.Equal(mana + 2, p.currentMana);   // a missile costs 3
        Assert.Equal(3, p.cardControl.hands.Count);
        Assert.False(p.cardControl.hands.ContainsKey(sold));

        int next = p.cardControl.deck.Peek().controlIndex;
        Assert.Equal(GameOPResultCode.Success, b.In(0).BuyCardFromDeck());
        Assert.True(p.cardControl.hands.ContainsKey(next));
        Assert.Equal(mana + 2, p.currentMana);
    }

    // Player 0 at the fork (1,4) facing down, player 1 beside it at (2,4): a card on a player, or on a space.
    [Theory]
    [InlineData(15, 1, 2, 4, "player 1 at 2,4 life 9200; no npc")]    // Laser: the enemy loses 800
    [InlineData(17, 1, 2, 4, "player 1 at 1,4 life 10000; no npc")]   // Magnet: the enemy is pulled to the caster
    [InlineData(2, 1, 2, 4, "player 1 at 2,4 life 8800; no npc")]     // Missile on the enemy's space: 1200
    [InlineData(1, 0, 1, 3, "player 1 at 2,4 life 10000; Banana")]    // Banana on the empty space in front
    public void ACardActsOnItsKindOfTarget(int cardId, int target, int x, int y, string result)
    {
        var b = Scripted(new[] { cardId, cardId, cardId, cardId, cardId });
        ToTheFork(b, EDirection.Down);
        b.Play(new Dice(1, 3));
        Assert.Equal("2,4", At(b.P(1)));

        Assert.Equal(GameOPResultCode.Success, b.In(0).UseCard(Card(b, 0, cardId, target, x, y)));
        NPCBase npc = b.dataModel.mapData.getSlot(x, y).slotNPC;
        Assert.Equal(result, "player 1 at " + At(b.P(1)) + " life " + b.P(1).currentLife + "; " + (npc == null ? "no npc" : npc.GetNPCType().ToString()));
    }

    // A U-turn at a fork (three ways) asks the player for the way, after the card's own actions; the player goes on that
    // way at the roll.
    [Fact]
    public void AUTurnAtAForkAsksTheWayAndThePlayerRollsThatWay()
    {
        var b = Scripted(new[] { 9, 9, 9, 9, 9 });
        ToTheFork(b, EDirection.Down);
        b.Play(new Dice(1, 3));

        Assert.Equal(GameOPResultCode.Success, b.In(0).UseCard(Card(b, 0, 9, 0)));
        Assert.Equal(EBattleModelState.AcceptDirectionAction, b.In(0).controllerState);
        Assert.Equal(4, b.P(0).cardControl.hands.Count);
        b.In(0).ChooseDirection(EDirection.Left);
        Assert.Equal(EDirection.Left, b.P(0).currentDirection);
        b.Play(new Dice(0, 1));
        Assert.Equal("0,4", At(b.P(0)));
    }

    [Fact]
    public void AWonderIsBuiltOnItsSlotHurtsAnEnemyWhoStaysAndIsLevelledByACard()
    {
        var b = Scripted(new[] { 23, 23, 23, 23, 23 });
        ToTheFork(b, EDirection.Right);
        b.Play(new Dice(1, 1));
        Assert.Equal("4,4", At(b.P(1)));
        Assert.Equal(EBattleModelState.AcceptBuildingWonder, b.In(1).controllerState);
        SelectBuildWonderDA offer = b.In(1).storeWonderBuild;
        Assert.Equal(new[] { EWonderType.MissileBase, EWonderType.TacticCenter, EWonderType.FinancialCenter, EWonderType.ResearchCenter },
            offer.allowWonderType);
        int mana = b.P(1).currentMana;
        Assert.Equal(GameOPResultCode.Success, b.In(1).buildWonder(offer.targetWonderIndex, EWonderType.MissileBase, 1));
        Func<WonderSundry> wonder = () => b.dataModel.mapData.GetWonderObject(offer.targetWonderIndex);
        Assert.Equal("MissileBase 1 of player 1", wonder().wonderType + " " + wonder().level + " of player " + wonder().ownerPlayer);
        Assert.Equal(mana - 4, b.P(1).currentMana);

        // the enemy who stays on it takes the missile base's 800
        b.Play(new Dice(0, 3));
        Assert.Equal("4,4", At(b.P(0)));
        Assert.Equal(9200, b.P(0).currentLife);

        // the owner standing on it raises it a level with a card, aimed as the battle panel aims it: at the wonder, at no slot
        UsingCardInput input = Card(b, 1, 23, 1);
        input.targetSlot = null;
        input.otherParam1 = offer.targetWonderIndex;
        Assert.Equal(GameOPResultCode.Success, b.In(1).UseCard(input));
        Assert.Equal("MissileBase 2 of player 1", wonder().wonderType + " " + wonder().level + " of player " + wonder().ownerPlayer);
        Assert.Equal("FenleLin.UseCardPIAction", b.pastPIAQueue.Last().getRecord().className);
    }

    // Every few turns the NPC creator brings a god, by a random value; the player who stays on its slot is possessed and
    // carries the god's buff.
    [Theory]
    [InlineData(0.1, "GodAngelNPC", "GodAngelBuff")]
    [InlineData(0.3, "GodDemonNPC", "GodDemonBuff")]
    [InlineData(0.6, "GodWealthNPC", "GodWealthBuff")]
    [InlineData(0.9, "GodFortuneNPC", "GodFortuneBuff")]
    public void AGodPossessesThePlayerWhoStaysOnItsSlot(double random, string god, string buff)
    {
        var b = Scripted(new[] { 1, 2, 3, 4, 6 });
        ToTheFork(b, EDirection.Down);
        NPCBase npc = b.npcCreator.CreateNPC(b.dataModel, new List<double> { 0, random, 0 }).originNPC;
        Assert.Equal(god, npc.GetType().Name);
        b.Show(new CreateNPCAtPosDA(new MapSlotCoordinate { x = 2, y = 4 }, npc, -1, 1));
        Assert.NotNull(b.dataModel.mapData.getSlot(2, 4).slotNPC);

        b.Play(new Dice(1, 3));
        Assert.Equal("2,4", At(b.P(1)));
        Assert.Contains(buff, b.P(1).buffCarrier.buffDictionary.Values.Select(x => x.GetType().Name));
        Assert.Null(b.dataModel.mapData.getSlot(2, 4).slotNPC);
    }

    // A frozen player can neither play a card nor move, for the freeze's one turn; then it plays again.
    [Fact]
    public void AFreezeLastsTheFrozenPlayersNextTurn()
    {
        var b = Scripted(new[] { 8, 8, 8, 8, 8, 8 });
        Assert.Equal(GameOPResultCode.Success, b.In(0).UseCard(Card(b, 0, 8, 1)));
        b.Play(new Dice(0, 1));
        Assert.Contains("FreezeBuff", b.P(1).buffCarrier.buffDictionary.Values.Select(x => x.GetType().Name));

        Assert.Equal(GameOPResultCode.BattlePIA_CannotControlCharacter, b.In(1).UseCard(Card(b, 1, 8, 0)));
        b.Play(new Dice(1, 3));
        Assert.Equal("5,4", At(b.P(1)));
        Assert.DoesNotContain("FreezeBuff", b.P(1).buffCarrier.buffDictionary.Values.Select(x => x.GetType().Name));

        b.Play(new Dice(0, 1));
        Assert.Equal(GameOPResultCode.Success, b.In(1).UseCard(Card(b, 1, 8, 0)));
        b.Play(new Dice(1, 3));
        Assert.Equal("2,4", At(b.P(1)));
    }

    // The character's skill (cooldown 3) over the rounds: refused until the third, where it is used, refused the two
    // after it, used again at the sixth.
    [Fact]
    public void TheSkillCoolsDownForItsTurnsAndIsUsableAgainAfterThem()
    {
        var b = Scripted(new[] { 1, 2, 3, 4, 6 });
        var used = new List<int>();
        for (int round = 1; round <= 6; round++)
        {
            var at = b.P(1).currentSlot;
            GameOPResultCode result = b.In(0).UseActiveSkill(new UsingCardInput
                { casterIndex = 0, targetPlayerIndex = 1, targetSlot = new MapSlotCoordinate { x = at.x, y = at.y } });
            if (result == GameOPResultCode.Success) used.Add(b.dataModel.turnCount);
            else Assert.Equal(GameOPResultCode.Battle_ActiveSkillIsInCD, result);
            foreach (int p in new[] { 0, 1 })    // each rolls 1, takes the first way at a fork and builds nothing
            {
                b.Play(new Dice(p, 1));
                if (b.In(p).controllerState == EBattleModelState.AcceptDirectionAction) b.In(p).ChooseDirection(b.In(p).storeDirections[0]);
                if (b.In(p).controllerState == EBattleModelState.AcceptBuildingWonder) b.In(p).buildWonder(b.In(p).storeWonderBuild.targetWonderIndex, EWonderType.Empty, 0);
            }
        }
        Assert.Equal(new[] { 3, 6 }, used);
    }

    // Player 1 builds a missile base on the wonder site (4,4); player 0 passes it to the good event at (6,4) and picks up
    // money: a heal of no caster, 1000 and 500 more by the roll's random value, that reaches the model.
    [Fact]
    public void AGoodEventsHealWithNoCasterReachesTheModelWhileAWonderStands()
    {
        var b = Scripted(new[] { 1, 2, 3, 4, 6 });
        ToTheFork(b, EDirection.Right);
        b.Play(new Dice(1, 1));
        Assert.Equal(GameOPResultCode.Success, b.In(1).buildWonder(b.In(1).storeWonderBuild.targetWonderIndex, EWonderType.MissileBase, 1));

        b.Play(new Dice(0, 5, 0.35));
        Assert.Equal("6,4", At(b.P(0)));
        Assert.Equal(10000 + 1500, b.P(0).currentLife);
    }

    [Fact]
    public void DamageTakesLifeAndADeathEndsTheBattleWonByTheOtherSide()
    {
        var b = Scripted(new[] { 2, 2, 2, 2, 2 }, life1: 2000);
        ToTheFork(b, EDirection.Down);
        b.Play(new Dice(1, 3));
        Assert.Equal(2000, b.P(1).currentLife);

        Assert.Equal(GameOPResultCode.Success, b.In(0).UseCard(Card(b, 0, 2, 1)));
        Assert.Equal(800, b.P(1).currentLife);
        Assert.Null(b.over);
        Assert.Equal(GameOPResultCode.Success, b.In(0).UseCard(Card(b, 0, 2, 1)));
        Assert.Equal(EPlayerStatus.Death, b.P(1).status);
        Assert.NotNull(b.over);
        Assert.Equal(b.P(0).info.belongRace, b.over.winnerRace);
        Assert.False(b.over.isTimeUp);
        Assert.Equal(EBattleModelState.Finish, b.dataModel.modelState);
    }

    // A time bomb goes to the player its carrier passes; a player who carries one already does not take a second.
    [Theory]
    [InlineData(false, "player 1")]
    [InlineData(true, "player 0, player 1")]
    public void ATimeBombPassesToThePlayerItsCarrierMeets(bool bothCarry, string carriers)
    {
        var b = Scripted(new[] { 106, 106, 106, 106, 106 });
        b.Play(new Dice(0, 4));
        b.In(0).ChooseDirection(EDirection.Right);
        Assert.Equal(GameOPResultCode.Success, b.In(1).UseCard(Card(b, 1, 106, 0)));
        b.Play(new Dice(1, 1));
        b.In(1).buildWonder(b.In(1).storeWonderBuild.targetWonderIndex, EWonderType.Empty, 0);
        if (bothCarry)
            Assert.Equal(GameOPResultCode.Success, b.In(0).UseCard(Card(b, 0, 106, 1)));

        b.Play(new Dice(0, 4));
        Assert.Equal("6,4", At(b.P(0)));
        Assert.Equal(carriers, string.Join(", ", b.dataModel.players
            .Where(p => p.buffCarrier.CheckHasThisBuff(EBuffType.TimeBomb)).Select(p => "player " + p.playerIndex)));
        Assert.Equal(1, b.dataModel.currentPlayerIndex);
    }

    // The AI (player 1) thinks over copies of the battle and plays the move worth most: a missile on the enemy three
    // spaces away, who has 10 life left, wins the battle.
    [Fact]
    public void TheAiPlaysTheLegalMoveThatWins()
    {
        var b = Scripted(new[] { 2, 2, 2, 2, 2 }, input1: typeof(LocalAIBattleInput), life0: 10);
        AIDecisionMaker.Instance.Init(BattlePlayerInfo.GetAIPlayerInfo("Pe00003").aIPlayerData);
        b.Play(new Dice(0, 4));
        b.In(0).ChooseDirection(EDirection.Right);
        Assert.Equal("2,4", At(b.P(0)));

        for (int i = 0; i < 10 * 60 && b.over == null; i++) StandIn.RunFrame();
        Assert.NotNull(b.over);
        Assert.Equal(b.P(1).info.belongRace, b.over.winnerRace);
        var shot = b.pastPIAQueue.OfType<UseCardPIAction>().Single();
        Assert.Equal(1, shot.playerIndex);
        Assert.Equal("0 at 2,4", shot.useCardInput.targetPlayerIndex + " at " + shot.useCardInput.targetSlot.x + "," + shot.useCardInput.targetSlot.y);
        Assert.Equal("5,4", At(b.P(1)));
    }

    // The AI's look-ahead of a freeze or a sleepwalk on an enemy who holds an awake buff: the awake is used up and the
    // enemy gets no buff, as when the card is played.
    [Theory]
    [InlineData(8, EBuffType.Freeze)]
    [InlineData(10, EBuffType.SleepWalk)]
    public void TheAisLookAheadOfACardOnAnAwakeEnemyUsesUpTheAwake(int cardId, EBuffType buff)
    {
        var b = Scripted(new[] { cardId, cardId, cardId, cardId, cardId });
        new AddBuffDA(1, b.P(1).buffCarrier.GetNextCounter(), new AwakeBuff()).ExcuteOutside(b.dataModel);
        var card = b.P(0).cardControl.hands.Values.First(c => c.cardBaseExcel.ID == cardId);
        card.PreExecuteAtModel(b.dataModel, Card(b, 0, cardId, 1));
        Assert.False(b.P(1).buffCarrier.CheckHasThisBuff(EBuffType.Awake));
        Assert.False(b.P(1).buffCarrier.CheckHasThisBuff(buff));
    }

    // A sale or a discard of the slot deck's top card, recorded for a replay and read back, is checked against the slot
    // deck again.
    [Theory]
    [InlineData(typeof(SellCardPIAction))]
    [InlineData(typeof(DiscardPIAction))]
    public void ASlotDeckCardsSaleOrDiscardReadBackFromItsRecordIsTheSlotDecksAgain(Type type)
    {
        var b = Scripted(new[] { 1, 3, 4, 6 });
        b.Play(new Dice(0, 4, 0.3));
        b.In(0).ChooseDirection(EDirection.Down);
        b.Play(new Dice(1, 1));
        b.In(1).buildWonder(b.In(1).storeWonderBuild.targetWonderIndex, EWonderType.Empty, 0);
        var played = (PlayerInputActionBase)Activator.CreateInstance(type, 0, b.P(0).GetSlotDeckFirstCard().controlIndex, true);
        Assert.Equal(GameOPResultCode.Success, played.CheckAction(b));

        PlayerInputActionBase read = PIAObjectCreator.getObjectInstance(played.getRecord().className);
        read.AbsorbRecord(played.getRecord());
        Assert.Equal(GameOPResultCode.Success, read.CheckAction(b));
    }

    // A player's deck is shuffled at the battle's start: any card may come to any place, the bottom card too.
    [Fact]
    public void ShuffledDeckMayMoveItsBottomCard()
    {
        var cards = new AbstractRichCardBase[] { new MonsterCard(), new HouseBuildCard(), new HouseBreakCard() };
        var control = new CardControll<AbstractRichCardBase>();
        Assert.Contains(Enumerable.Range(0, 10), seed =>
        {
            control.deck = new Queue<AbstractRichCardBase>(cards);
            return control.Shuffle_Deck(seed).Last() != cards.Last();
        });
    }
}
