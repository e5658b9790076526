/*
 * Runs a turn-based board battle by pumping two queues: player input actions are checked and
 * executed against dataModel, and the display actions they produce are applied to dataModel at
 * once, then queued. Those queued display actions are replayed one by one on runtimeModel through
 * cloned handlers. FetchNextAction is the single pump: it runs queued display actions first, then
 * queued inputs, and otherwise hands control to the current player's input executor. The
 * MainSequence methods chain a player's turn from moving, through NPC, slot and buff triggers, to
 * turn end and changing turn. Each stage goes on to the next only when none of its enqueued
 * display actions reported an interrupt. Init and SetData must run before StartGame, which builds
 * fresh models and starts the pump with an InitGamePIAction.
 */
#define DORVIMEX_DEBUG_LOG
using System;
using System.Collections.Generic;
using Dorvimex.Core;
using System.Linq;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Utilities;

namespace FenleLin
{
	#region General methods
	public class BattleController: UnityEngine.MonoBehaviour{
		/// <summary>
		/// Remaining action time; written through the dataModel.SetRemainTime hook and read back
		/// through runtimeModel.GetRemainTime, both wired in initModels.
		/// </summary>
		private float ActionRemainTime;
		public DateTime startTime;
		public DateTime finishTime;
		/// <summary>
		/// Invoked by GameOver after mission progress is recorded; may be null, in which case
		/// GameOver only records progress.
		/// </summary>
		protected Action<GameOverDA> OnGameOverDelegate;
		public BattleSetting battleSetting;
		/// <summary>
		/// Model that input actions execute on and that display actions are applied to as soon as
		/// they are enqueued, so it runs ahead of runtimeModel.
		/// </summary>
		public BattleModel dataModel;
		/// <summary>
		/// Handed to dataModel.OnAddMissionProgress in initModels, so it only takes effect once
		/// that method runs.
		/// </summary>
		protected Action<string, EMissionRuleType, int, string> StoreAction_OnMissionProgress;

		#endregion

		#region Game Log variables
		public GameLogHandler gameLogHandler = new GameLogHandler();
		protected DAHandlerRecorder daHandlerRecorder = new DAHandlerRecorder();
		#endregion

		#region Action Variables
		/// <summary>
		/// Pending input actions; FetchNextAction takes one only when no display action is waiting.
		/// </summary>
		public Queue<PlayerInputActionBase> playerInputActionQueue = new Queue<PlayerInputActionBase>();
		/// <summary>
		/// Display actions already applied to dataModel and waiting to be replayed on runtimeModel,
		/// in enqueue order.
		/// </summary>
		public Queue<DisplayActionBase> displayActionQueue = new Queue<DisplayActionBase>();
		/// <summary>
		/// Every input action that passed all checks, kept in the order it was executed.
		/// </summary>
		public Queue<PlayerInputActionBase> pastPIAQueue = new Queue<PlayerInputActionBase>();
		/// <summary>
		/// Chooses Sync_StartGame over Async_StartGame in StartGame; subclasses can override it to
		/// return false.
		/// </summary>
		public virtual bool IS_SYNCING { get { return true; } }

		/// <summary>
		/// Model the display actions are replayed on; its modelState is the state FetchNextAction
		/// and the SetToAccept methods drive.
		/// </summary>
		public BattleModel runtimeModel;

		#endregion

		#region Action Handler Variables
		/// <summary>
		/// Maps a display action's concrete type to a handler prototype, which is cloned for each
		/// execution; types with no entry finish at once.
		/// </summary>
		public Dictionary<Type, IDAHandlerBase> handlerTable = new Dictionary<Type, IDAHandlerBase>();
		#endregion

		#region Interaction Variables
		/// <summary>
		/// Input executors keyed by player index; a current player with no entry is never asked for
		/// input.
		/// </summary>
		public Dictionary<int, BattleInputExecutorBase> playerInputs = new Dictionary<int, BattleInputExecutorBase>();
		#endregion

		#region NPC Creator variables
		public NpcCreator npcCreator = new NpcCreator();
		#endregion

		/// <summary>
		/// Toggled by PauseCountDown and ResumeCountDown; SetAcionTime pauses it whenever a new
		/// time is stored.
		/// </summary>
		protected bool continueCountDown;

		#region Init Game
		public virtual EBattleConnectionType GetConnectionType() {
			return EBattleConnectionType.Online;
		}

		/// <summary>
		/// Stores the callbacks, initializes the card parser singleton, rebuilds the handler table,
		/// and then initializes the recorder with this controller, so overrides of InitHandler run
		/// before the recorder sees the controller.
		/// </summary>
		public virtual void Init(
			Action<GameOverDA> OnGameOverDelegate = null,
			Action<string, EMissionRuleType, int, string> OnMissionProgress = null){
			
			this.StoreAction_OnMissionProgress = OnMissionProgress;
			this.OnGameOverDelegate = OnGameOverDelegate;

			CardDataParser.Instance.init();
			InitHandler();
			daHandlerRecorder.Initial(this);
		}

		public virtual void InitHandler(){
			// Replaces the table with an empty one; with no entries, every display action goes
			// straight to FinishDA.
			handlerTable = new Dictionary<Type, IDAHandlerBase>();
		}

		/// <summary>
		/// Hooks up the models currently held in the fields; StartGame replaces both fields with
		/// new instances, so this has to run after StartGame for the hooks to reach the live
		/// models.
		/// </summary>
		public void initModels()
		{
			dataModel.initModel();
			runtimeModel.initModel();

			dataModel.SetRemainTime= SetAcionTime;
			runtimeModel.GetRemainTime = GetActionTime;

			dataModel.OnAddMissionProgress = StoreAction_OnMissionProgress;

			dataModel.arenaData = ArenaExcelManager.Instance.GetDataByLv(battleSetting.arenaLevel);
			runtimeModel.arenaData = ArenaExcelManager.Instance.GetDataByLv(battleSetting.arenaLevel);

			DorvimexLogger.Log("~~~ Init Battle");
			int i=0;
			// Progress uses the position in playerInfoList, not a player's playerIndex; for
			// example, three entries add progress for indices 0, 1 and 2.
			foreach(BattlePlayerInfo pinfo in battleSetting.playerInfoList){
				DorvimexLogger.Log("~~~~ Add progress AttendBattle_Any");
				dataModel.AddMissionProgress(i, EMissionRuleType.AttendBattle_Any, 1, "None");
				++i;
			}
		}

		public void SetData(BattleSetting battleSetting){
			this.battleSetting = battleSetting;
		}

		public void SetInputs(Dictionary<int, BattleInputExecutorBase> playerInputs){
			this.playerInputs = playerInputs;
		}

		#endregion
		#region Enqueue action

		public virtual GameOPResultCode CheckForcePIAction(PlayerInputActionBase pia){
			return pia.CheckAction(this);
		}

		/// <summary>
		/// Server-only actions are enqueued only on the server; the condition comes down to "not
		/// server-only, or isServer".
		/// </summary>
		private void EnqueuePlayerInputActionInside(PlayerInputActionBase pia){
			if(!pia.IsServerSendOnly || (pia.IsServerSendOnly && battleSetting.isServer))
				EnqueuePlayerInputAction(pia);
		}

		/// <summary>
		/// Kicks the pump only when it is idle, meaning nothing is queued for display and
		/// runtimeModel is not Running; otherwise the action waits for the running chain to reach
		/// FetchNextAction.
		/// </summary>
		public virtual void EnqueuePlayerInputAction(PlayerInputActionBase pia){
			gameLogHandler.AddDirectLog("-- Enqueue PIA: "+pia.ToString());
			playerInputActionQueue.Enqueue(pia);

			if(displayActionQueue.Count == 0 && runtimeModel.modelState != EBattleModelState.Running)
				FetchNextAction();
		}

		public void EnqueuePlayerInputActionList(IEnumerable<PlayerInputActionBase> piaList){
			// Count() enumerates piaList once before the loop enumerates it again.
			gameLogHandler.AddDirectLog("-- Enqueue piaList: "+piaList.Count());

			foreach (PlayerInputActionBase pia in piaList) {
				playerInputActionQueue.Enqueue(pia);
			}

			if(displayActionQueue.Count == 0 && runtimeModel.modelState != EBattleModelState.Running)
				FetchNextAction();
		}

		/// <summary>
		/// Validates an input action against dataModel's state, its own CheckAction and the turn
		/// owner, and executes it if all three pass. It always ends by calling FetchNextAction, so
		/// the pump keeps moving even after a failed action.
		/// </summary>
		protected virtual void ExecutePlayerInputAction(PlayerInputActionBase pia){
			GameOPResultCode resultCode = GameOPResultCode.NotExcute;

			// AcceptInputAction is folded into WaitingSystemAction, so an action whose
			// AllowBreakState is WaitingSystemAction is accepted while a player is being asked for
			// input.
			if(dataModel.modelState == EBattleModelState.AcceptInputAction)
				dataModel.modelState = EBattleModelState.WaitingSystemAction;

			DorvimexLogger.Log("Exec "+pia.GetType()+" check = "+ dataModel.modelState+"/"+pia.AllowBreakState);

			if(dataModel.modelState == pia.AllowBreakState){
				resultCode= pia.CheckAction(this);
			}
			else
				resultCode = GameOPResultCode.BattlePIA_ErrorState;

			if(resultCode.IsGeneralSuccsess()){
				// For example, with requirePlayerIndex set, pia.playerIndex 1 and
				// currentPlayerIndex 0, the result becomes BattlePIA_ErrorPlayer and nothing
				// executes.
				if(pia.requirePlayerIndex){
					int turnPlayerIndex = dataModel.currentPlayerIndex;
					if(pia.playerIndex != turnPlayerIndex)
						resultCode = GameOPResultCode.BattlePIA_ErrorPlayer;
				}
			}	

			if(resultCode.IsGeneralSuccsess()){
				if (battleSetting.shouldDetermineRandomValue)
					pia.DetermineRandomValue (this);
				
				// Recorded before execution, so an action whose ExecuteAction throws is still in
				// pastPIAQueue, and it is still logged because the exception is caught.
				pastPIAQueue.Enqueue(pia);
				try{
					pia.ExecuteAction(this);
				}catch(Exception){
				}
				AddPIAGameLog(pia);
			}
			else{
				string s = "*** Exec PIA:"+pia.GetType()+" fail = "+resultCode.ToString()+" ***";
				s+="  <"+dataModel.modelState+"/"+pia.playerIndex+"/"+pia.AllowBreakState+">";
				gameLogHandler.AddDirectLog(s);
			}
			FetchNextAction();
		}

		/// <summary>
		/// Writes each player's state, hands and buffs, then the NPC log, then the action line
		/// prefixed by turn and player, for example "[3.1]" for turn 3 and player 1.
		/// </summary>
		protected void AddPIAGameLog(PlayerInputActionBase pia){
				
			foreach(PlayerBase player in dataModel.players){
				gameLogHandler.AddPIASubLog("\t"+player.ToString());
				gameLogHandler.AddPIASubLog("\t"+player.GetPlayerHandsString());
				gameLogHandler.AddPIASubLog("\t"+player.GetPlayerBuffString());
				gameLogHandler.AddPIASubLog(string.Empty);
			}
				
			gameLogHandler.AddPIASubLog ("\t" + dataModel.mapData.GetNPCLog ());
				
			string prelog =string.Format("[{0}.{1}]",dataModel.turnCount.ToString(),dataModel.currentPlayerIndex);
			gameLogHandler.AddPIActionLog(prelog+pia.GetPIALog());
		}

		/// <summary>
		/// Stops at the first display action that reports an interrupt; later ones in the list are
		/// neither applied nor queued. For example, with three actions where the second interrupts,
		/// the third is dropped and true is returned.
		/// </summary>
		public bool EnqueueDisplayActionList(List<DisplayActionBase> daList){
			foreach(DisplayActionBase da in daList){
				bool result= EnqueueDisplayAction(da);
				if(result) {
					return true;
				}
			}	
			return false;
		}

		/// <summary>
		/// Applies the action to dataModel, queues it for runtimeModel and, if asked, checks for
		/// deaths. Returns true when the action is an interrupt or when the deaths end the game.
		/// </summary>
		public virtual bool EnqueueDisplayAction(DisplayActionBase da){
			bool result = false;
			try {

				da.ExcuteOutside(dataModel);
			} catch (Exception) {
			}
			EnqueueDisplayActionToRuntime(da);
			gameLogHandler.AddPIASubLog("-- Enqueue DA: "+da.ToString());

			// Death checks follow the action in the queue, so each PlayerDeathDA is replayed after
			// the action that caused it.
			if(da.ShouldCheckDeath){
				List<DisplayActionBase> deathChecks= CheckDeath(dataModel);
				if(deathChecks!=null && deathChecks.Count>0){

					foreach(DisplayActionBase deathCheckAction in deathChecks){
						deathCheckAction.ExcuteOutside(dataModel);
						EnqueueDisplayActionToRuntime(deathCheckAction);
					}

					// Game over is only checked when at least one new death was found.
					GameOverPIAction gameoverAction= CheckGameOver(dataModel);
					if(gameoverAction!=null){
						PreGameOverDA preGameOver= new PreGameOverDA();
						preGameOver.ExcuteOutside(dataModel);
						// PreGameOverDA is queued before the GameOverPIAction is enqueued, so the
						// runtime replays it before the game-over input runs.
						EnqueueDisplayActionToRuntime(preGameOver);
						result = true;
						EnqueuePlayerInputActionInside(gameoverAction);
					}
				}
			}

			result |= da.isInterruptAction;
			return result;
		}

		/// <summary>
		/// Only queues the action; it neither applies it to dataModel nor starts the pump.
		/// </summary>
		public void EnqueueDisplayActionToRuntime(DisplayActionBase da){
			displayActionQueue.Enqueue(da);
		}
		#endregion

		#region Fetch next action
		/// <summary>
		/// Called after every finished display action and every executed input, so it forms a loop
		/// through the handlers and ExecutePlayerInputAction. It returns without work once
		/// runtimeModel reaches Finish.
		/// </summary>
		protected void FetchNextAction(){
			if(runtimeModel.modelState == EBattleModelState.Finish)
				return;

			if(runtimeModel.modelState == EBattleModelState.Running ||
				runtimeModel.modelState == EBattleModelState.AcceptInputAction)
				runtimeModel.modelState = EBattleModelState.WaitingSystemAction;
			
			bool didFetched = false;

			// While runtimeModel is NearFinish, queued display actions are held back and only
			// inputs, such as the game-over action, can run.
			if(displayActionQueue.Count>0 && runtimeModel.modelState != EBattleModelState.NearFinish ){
				DisplayActionBase da= displayActionQueue.Dequeue();
				ExecuteDActionByHandler(da);
				didFetched =true;
			}else if(playerInputActionQueue.Count>0){
				PlayerInputActionBase pia =playerInputActionQueue.Peek();
				// State is set to Running before execution, so EnqueuePlayerInputAction calls made
				// during execution only queue and do not start the pump again.
				runtimeModel.modelState = EBattleModelState.Running;
				playerInputActionQueue.Dequeue();
				ExecutePlayerInputAction(pia);
				didFetched = true;
			}		
			else if(runtimeModel.modelState == EBattleModelState.WaitingSystemAction)
				SetToAcceptActionMode();

		}
		#endregion

		#region Handle Display Action
		/// <summary>
		/// Handlers receive FinishDA as their callback and must call it to resume the pump; until
		/// they do, runtimeModel stays Running.
		/// </summary>
		protected void ExecuteDActionByHandler(DisplayActionBase da){
			runtimeModel.modelState = EBattleModelState.Running;
			da.ExcuteOutside(runtimeModel);
			gameLogHandler.AddDirectLog(" Exec DA: "+da.GetDALog());
			// Cloning gives each execution its own handler instance instead of sharing the
			// prototype held in the table.
			if(handlerTable.ContainsKey(da.GetType()))
				handlerTable[da.GetType()].Clone().ExecuteDA(da,this,FinishDA);
			else
				FinishDA(da);
		}
		/// <summary>
		/// Records the finished action and then pulls the next one; overrides should keep this call
		/// to FetchNextAction or the battle stalls.
		/// </summary>
		public virtual void FinishDA(DisplayActionBase da){
			daHandlerRecorder.RecordDA(da);
			FetchNextAction();
		}
		#endregion

		/// <summary>
		/// Returns early if runtimeModel is already accepting input or there is no current player.
		/// If the current player has no input executor, the state stays WaitingSystemAction until
		/// something else is enqueued.
		/// </summary>
		public void SetToAcceptActionMode(){
			if(runtimeModel.modelState==EBattleModelState.AcceptInputAction)
				return;

			PlayerBase currentPlayer = runtimeModel.getCurrentPlayer();
			if(currentPlayer==null)
				return;	
			
			if(playerInputs.ContainsKey(currentPlayer.playerIndex)){
				runtimeModel.modelState = EBattleModelState.AcceptInputAction;
				playerInputs[currentPlayer.playerIndex].WaitingAction();			
			}
		}

		/// <summary>
		/// Throws when the controller is not the current player; otherwise it moves runtimeModel to
		/// AcceptDirectionAction and asks that player's executor for one of the given directions.
		/// </summary>
		public void SetToAcceptDirectionMode(PlayerBase controllerPlayer, PlayerBase targetPlayer,List<EDirection> directions){
			PlayerBase currentPlayer = runtimeModel.getCurrentPlayer();
			if(currentPlayer==null)
				return;
			if(currentPlayer.playerIndex != controllerPlayer.playerIndex)
				throw new DAExecuteExcetion (null, "SetToAcceptDirectionMode not current player.");
			if(playerInputs.ContainsKey(controllerPlayer.playerIndex)){
				runtimeModel.modelState = EBattleModelState.AcceptDirectionAction;
				playerInputs[controllerPlayer.playerIndex].WaitingDirectionInput(targetPlayer,directions);			
			}
		}

		public void SetToAcceptWonderBuildingMode(SelectBuildWonderDA da){
			// The controller comes from the display action rather than from the current player, so
			// it need not be the player whose turn it is.
			PlayerBase controllerPlayer = runtimeModel.getPlayer(da.controllerPlayerIndex);
			if(controllerPlayer==null)
				throw new DAExecuteExcetion (null, "Wonder: No controller player");

			if(playerInputs.ContainsKey(controllerPlayer.playerIndex)){
				runtimeModel.modelState = EBattleModelState.AcceptBuildingWonder;
				playerInputs[controllerPlayer.playerIndex].WaitingBuildWonder(controllerPlayer, da);			
			}
		}

		/// <summary>
		/// Works like the direction mode: the controller must be the current player, and the
		/// executor receives the target player and the discard action.
		/// </summary>
		public void SetToAcceptDiscardMode(PlayerBase controllerPlayer, PlayerBase targetPlayer, SelectDiscardDA da){
			PlayerBase currentPlayer = runtimeModel.getCurrentPlayer();
			if(currentPlayer==null)
				return;
			if(currentPlayer.playerIndex != controllerPlayer.playerIndex)
				throw new DAExecuteExcetion (null, "Discard not current player.");
			
			if(playerInputs.ContainsKey(controllerPlayer.playerIndex)){
				runtimeModel.modelState = EBattleModelState.AcceptDiscard;
				playerInputs[controllerPlayer.playerIndex].WaitingDiscard(targetPlayer,da);			
			}
		}

		#region Game logic

		public virtual void StartGame(){
			startTime = TimeControl.GetNowTime();	
			// Inputs are refreshed before the setting check, so executors get GameStart even when
			// the check then throws.
			RefreshInputs(EUIType.GameStart);
			if(battleSetting==null || !battleSetting.isViable)
				throw new DAExecuteExcetion (null, "init setting error, cannot start Game");

			// Fresh models replace any assigned earlier, and with them any hooks initModels
			// attached.
			dataModel = new BattleModel();
			dataModel.modelType = EBattleModelType.Data;
			dataModel.initModel();

			runtimeModel = new BattleModel();
			runtimeModel.modelType = EBattleModelType.Runtime;
			runtimeModel.initModel();

			if(battleSetting.shouldShufflePlayers){
			}
			gameLogHandler.StartGame();

			runtimeModel.modelState = EBattleModelState.Start;
			dataModel.modelState = EBattleModelState.Start;
			// The queue is empty and runtimeModel is in Start, not Running, so InitGamePIAction
			// runs at once, inside this call, before Sync_StartGame or Async_StartGame.
			EnqueuePlayerInputActionInside(new InitGamePIAction());
			if(IS_SYNCING){
				Sync_StartGame();
			}else{
				Async_StartGame();
			}
		}

		protected virtual void Sync_StartGame ()
		{
			
		}

		protected virtual void Async_StartGame ()
		{
			// Runs at once if the pump is idle; otherwise it waits behind anything
			// InitGamePIAction queued.
			EnqueuePlayerInputActionInside(new StartTurnPIAction());
		}

		/// <summary>
		/// Enqueues one MoveOneStepDA per remaining step. The loop ends only when remainStep
		/// reaches zero, and it reads currentSlot right after each step, so it depends on the
		/// applied step changing both on the player.
		/// </summary>
		public void MainSequence_StartMoveSteps(PlayerBase player){

			player.isMoving = true;
			List<DisplayActionBase> daList = new List<DisplayActionBase>();
			bool interrupt = false;

			List<DisplayActionBase> passDAList =player.currentSlot.OnPlayerMoveThrough(player, dataModel);
			EnqueueDisplayActionList(passDAList);

			while(player.remainStep>0){
				daList.Clear();

				if(player.currentSlot.neighborSlot.ContainsKey(player.currentDirection))
				{
					MoveOneStepDA moveOneStepDA = new MoveOneStepDA(player.playerIndex, player.currentDirection,
						player.currentSlot,player.currentSlot.neighborSlot[player.currentDirection]);

					EnqueueDisplayAction(moveOneStepDA);

					List<DisplayActionBase> nextPassDAList =player.currentSlot.OnPlayerMoveThrough(player, dataModel);
					nextPassDAList.AddRange(player.OnPlayerMoveThrough(dataModel));
					foreach (PlayerBase otherPlayer in dataModel.players) {
						if (otherPlayer.currentSlot != null &&
							otherPlayer != player &&
							player.currentSlot == otherPlayer.currentSlot) {
							nextPassDAList.AddRange (otherPlayer.OnOtherPlayerPassBy (dataModel));
						}
					}
					daList.AddRange(nextPassDAList);

					// A slot with a single neighbor is a dead end, so the player turns around.
					if(player.currentSlot.neighborSlot.Count == 1)
					{
						SetDirectionDA setDirectionDA = new SetDirectionDA(
							player.playerIndex,
							player.currentDirection.GetOppositeDirection(),
							false,false
						);
						daList.Add(setDirectionDA);
					}
					else if(player.currentSlot.neighborSlot.Count == 2)
					{
						// With two neighbors, the one behind the player is removed and the other
						// is taken. For example, moving East into a slot with West and South
						// neighbors leaves South, and a SetDirectionDA is added because South
						// differs from East.
						List<EDirection> possibleDirections = player.currentSlot.neighborSlot.Keys.ToList();
						possibleDirections.Remove(player.currentDirection.GetOppositeDirection());

						EDirection newDirection = possibleDirections.First();

						if(newDirection != player.currentDirection){
							SetDirectionDA setDirectionDA = new SetDirectionDA(
								player.playerIndex,
								possibleDirections.First(),
								false,false
							);
							daList.Add(setDirectionDA);
						}
					}
					else
					{
						// At a fork, a player who can control the character chooses from the
						// non-backward directions; otherwise the slot's right-hand direction is
						// used.
						List<EDirection> possibleDirections = player.currentSlot.neighborSlot.Keys.ToList();
						possibleDirections.Remove(player.currentDirection.GetOppositeDirection());

						if(player.GetAbleToControlChar()){
							SelectDirectionDA selectDirectionDA = new SelectDirectionDA(
								player.playerIndex,
								player.playerIndex,
								possibleDirections
							);
							daList.Add(selectDirectionDA);
						}else{
							SetDirectionDA setDirectionDA = new SetDirectionDA(
								player.playerIndex,
								player.currentSlot.GetRightHandSideDirection(player.currentDirection),
								false,false
							);
							daList.Add(setDirectionDA);
						}										
					}
				}
				else
					throw new DAExecuteExcetion (null, "Direction no slot");

				// On interrupt the chain stops here, and the later stages are skipped for this
				// call.
				interrupt = EnqueueDisplayActionList(daList);
				if(interrupt){
					return;
				}
			}
			if(!interrupt)
				MainSequence_TriggerCurrentSlotNPC(player);

		}

		/// <summary>
		/// Stage after moving: runs the current slot's stay triggers for NPCs if the player can
		/// trigger them, then continues to the neighbor stage unless interrupted. It stops the
		/// whole chain when the player has no slot.
		/// </summary>
		public void MainSequence_TriggerCurrentSlotNPC(PlayerBase player){
			if(player.currentSlot==null)
				return;
			bool interrupt=false;
			if(player.GetAbleToTriggerNPC()){
				List<DisplayActionBase> list= player.currentSlot.OnPlayerStayTriggerNPC(player, dataModel);
				if(list!=null){
					interrupt= EnqueueDisplayActionList(list);
				}
			}
			if(!interrupt){
				MainSequence_TriggerNeighborSlotNPC(player);
			}
		}

		/// <summary>
		/// Collects OnPlayerBeside actions from every neighboring slot into one list, so an
		/// interrupt from any of them stops the remaining ones and the chain.
		/// </summary>
		public void MainSequence_TriggerNeighborSlotNPC(PlayerBase player){
			if(player.currentSlot==null)
				return;
			bool interrupt=false;
			if(player.GetAbleToTriggerNPC() && player.currentSlot!=null&& player.currentSlot.neighborSlot.Count>0){
				List<DisplayActionBase> list= new List<DisplayActionBase>();
				foreach(MapGridSlot slot in player.currentSlot.neighborSlot.Values){
					list.AddRange(slot.OnPlayerBeside(player, dataModel));
				}
				interrupt= EnqueueDisplayActionList(list);
			}
			if(!interrupt){
				MainSequence_TriggerCurrentSlotEffect(player);
			}
		}

		/// <summary>
		/// Enqueues StayAtSlotDA for the current coordinate before the grid's stay effects, then
		/// moves on to slot buffs unless interrupted.
		/// </summary>
		public void MainSequence_TriggerCurrentSlotEffect(PlayerBase player){
			if(player.currentSlot==null)
				return;

			bool interrupt = false;
			interrupt= EnqueueDisplayAction(new StayAtSlotDA(player.playerIndex, player.currentSlot.GetCoordinate));
			List<DisplayActionBase> list= player.currentSlot.OnPlayerStayTriggerGrid(player, dataModel);
			if(list!=null){
				interrupt= EnqueueDisplayActionList(list);
			}
			if(!interrupt){
				MainSequence_TriggerOnStaySlotBuff(player);
			}
		}

		/// <summary>
		/// Lets the player's buffs react to the slot they stopped on, then ends the turn unless
		/// interrupted.
		/// </summary>
		public void MainSequence_TriggerOnStaySlotBuff(PlayerBase player){
			if(player.currentSlot==null)
				return;

			bool interrupt = false;

			List<DisplayActionBase> list= player.buffCarrier.OnStaySlot(player.currentSlot.GetCoordinate, dataModel);

			if(list!=null){
				interrupt= EnqueueDisplayActionList(list);
			}
			if(!interrupt){
				MainSequence_SomeoneTurnEnd(player);
			}
		}

		/// <summary>
		/// Counts down god buffs on every player, passing the index of the player whose turn ends,
		/// then adds that player's turn-end actions. isMoving is cleared before they are enqueued.
		/// </summary>
		public void MainSequence_SomeoneTurnEnd(PlayerBase player){
			List<DisplayActionBase> daList = new List<DisplayActionBase>();
			foreach(PlayerBase _player in dataModel.players)
			{
				daList.AddRange(_player.buffCarrier.GodBuffTurnCountDown(dataModel, player.playerIndex));
			}

			List<DisplayActionBase> tempDAList = player.CreateTurnEndDA(dataModel);
			daList.AddRange(tempDAList);

			player.isMoving = false;

			bool interrupt = EnqueueDisplayActionList(daList);
			if(!interrupt){
				MainSequence_GeneralChangeTurn(player);
			}

		}

		public virtual void Sync_TurnEnd (PlayerBase player)
		{
			
		}

		/// <summary>
		/// nextPlayer gives the next index and reports whether the turn count changed. When it did,
		/// the game either ends by time or starts a new turn; when it didn't, the next player is
		/// prepared.
		/// </summary>
		public void MainSequence_GeneralChangeTurn(PlayerBase player){
			int turnPlayerIndex = dataModel.currentPlayerIndex;
			int newPlayerIndex;
			bool changeTurnCount = dataModel.nextPlayer(out newPlayerIndex);

			gameLogHandler.AddDirectLog( string.Format("[ChangeTurn] {0}->{1},{2}",turnPlayerIndex,newPlayerIndex, changeTurnCount));
			PlayerBase newPlayer = dataModel.getPlayer(newPlayerIndex);

			if(changeTurnCount){
				// For example, if GAME_MAX_ROUND is 20 and turnCount reaches 20 on wrap, TimeIsUp
				// decides the winner instead of starting another turn.
				if(dataModel.turnCount >= GameDefinitions.Instance.GAME_MAX_ROUND)
				{
					GameOverPIAction gameoverAction = TimeIsUp(dataModel);
					if(gameoverAction!=null){
						PreGameOverDA preGameOver= new PreGameOverDA();
						preGameOver.ExcuteOutside(dataModel);
						EnqueueDisplayActionToRuntime(preGameOver);
						EnqueuePlayerInputActionInside(gameoverAction);
					}
				}
				else
				{
					EnqueuePlayerInputActionInside(new StartTurnPIAction());
				}
			}else{
				MainSequence_PrepareNextTurn(newPlayer);
			}
		}

		/// <summary>
		/// Dead players are skipped by making them current and changing turn again. This repeats
		/// until a living player is found or the turn count changes.
		/// </summary>
		public void MainSequence_PrepareNextTurn(PlayerBase player){
			if(player.status == EPlayerStatus.Death)
			{
				dataModel.currentPlayerIndex = player.playerIndex;
				MainSequence_GeneralChangeTurn(player);
			}
			else
			{
				EnqueuePlayerInputActionInside(new PlayerStartTurnPIAction(player.playerIndex));
			}
		}

		/// <summary>
		/// Only players not yet marked Death with life at or below zero get a PlayerDeathDA, so a
		/// player already marked is never reported again.
		/// </summary>
		List<DisplayActionBase> CheckDeath(BattleModel model){
			List<DisplayActionBase> daList= new List<DisplayActionBase>();
			foreach (PlayerBase item in model.players)
			{
				if(item.status != EPlayerStatus.Death && item.currentLife <=0)
				{
					PlayerDeathDA deathDA = new PlayerDeathDA(item.playerIndex);
					daList.Add(deathDA);
				}
			}
			return daList;
		}

		/// <summary>
		/// Collects the races that still have living players. One race left, for example {2}, makes
		/// that race the winner; none left gives winner -1. Two or more living races return null,
		/// so the game goes on.
		/// </summary>
		GameOverPIAction CheckGameOver(BattleModel model){
			GameOverPIAction gameover=null;
			HashSet<int> aliveRace= new HashSet<int>();
			foreach (PlayerBase item in model.players)
			{
				if( item.currentLife > 0)
					aliveRace.Add(item.info.belongRace);
			}
			int winnerRace = -1;
			if(aliveRace.Count==1){
				winnerRace = aliveRace.First();
			}

			if(aliveRace.Count<=1)
				gameover= new GameOverPIAction(winnerRace,false);
			var winnerQuery  = 
				from info in battleSetting.playerInfoList 
				where info.belongRace == winnerRace select info;

			return gameover;
		}

		/// <summary>
		/// Sums living players' life per race. For example, race 1 with 5+3=8 and race 2 with 6
		/// sort to [6,8], and 8&gt;6 makes race 1 the winner; a tie such as [8,8], or no living
		/// players, gives -1. A GameOverPIAction flagged as timed out is always returned.
		/// </summary>
		GameOverPIAction TimeIsUp(BattleModel model){
			GameOverPIAction gameover=null;

			Dictionary<int,int> racePoints_Table = new Dictionary<int, int>();
			foreach (PlayerBase item in model.players)
			{
				if(item.currentLife > 0){
					if(racePoints_Table.ContainsKey(item.info.belongRace))
						racePoints_Table[item.info.belongRace]+=item.currentLife;
					else
						racePoints_Table.Add(item.info.belongRace, item.currentLife);
				}
			}
			int winRace=-1;
			if(racePoints_Table.Count==1){
				winRace= (racePoints_Table.FirstOrDefault()).Key;
			}else if(racePoints_Table.Count>=2){
				List<int> points = racePoints_Table.Values.ToList();
				points.Sort();
				if(points[points.Count-1] > points[points.Count-2])
					winRace = (racePoints_Table.FirstOrDefault(x=>x.Value==points[points.Count-1])).Key;
			}

			gameover= new GameOverPIAction(winRace,true);


			return gameover;
		}

		/// <summary>
		/// Builds and returns a new ConcedePIAction for the conceding player index.
		/// </summary>
		public ConcedePIAction CheckConcede(int concederindex,BattleModel model ){
			ConcedePIAction concedeAction=null;

			concedeAction = new ConcedePIAction(concederindex);

			return concedeAction;
		}

		/// <summary>
		/// Every player gets attendance progress, and players whose race equals winnerRace also get
		/// victory progress, before the callback runs.
		/// </summary>
		public void GameOver(GameOverDA da){
			for (int i = 0; i < dataModel.players.Count; i++) {
				int playerIndex = dataModel.players[i].playerIndex;
				dataModel.AddMissionProgress(playerIndex, EMissionRuleType.AttendBattle_Any,1,"None");
				dataModel.AddMissionProgress(playerIndex, EMissionRuleType.AttendBattle_WithType,1,"None");

				if (da.winnerRace == dataModel.players[i].info.belongRace) {
					dataModel.AddMissionProgress (playerIndex, EMissionRuleType.Victory_WithType, 1, "None");
					dataModel.AddMissionProgress (playerIndex, EMissionRuleType.Victory_Any, 1, "None");
				}
			}
			if(OnGameOverDelegate!=null)
				OnGameOverDelegate(da);
		}

		#endregion

		/// <summary>
		/// Passes the UI refresh type to every registered input executor.
		/// </summary>
		public void RefreshInputs(EUIType eUIType){
			foreach(BattleInputExecutorBase input in playerInputs.Values){
				input.RefreshData(eUIType);
			}
		}

		public virtual void RefreshTurnTime(float turnTime){
			
		}

		/// <summary>
		/// Reached through the dataModel.SetRemainTime hook; storing a new time always pauses the
		/// countdown.
		/// </summary>
		protected virtual void SetAcionTime(float remainTime){
			
			ActionRemainTime = remainTime;
			PauseCountDown();
		}

		public float GetActionTime(){
			return ActionRemainTime;
		}

		/// <summary>
		/// Subtracts without clamping, so the remaining time can go below zero.
		/// </summary>
		protected float MinusTimeReturnActionTime(float minusTime){
			ActionRemainTime-=minusTime;
			return ActionRemainTime;
		}

		#region StopWatch
		public void PauseCountDown(){
			continueCountDown = false;
		}

		public void ResumeCountDown(){
			continueCountDown = true;
		}
		#endregion

		#region battle histroy
		/// <summary>
		/// Ignores null, enriches the entry from dataModel and passes it to each executor. It reads
		/// playerInputs by keys 0 to Count-1, so keys must be exactly those indices or the lookup
		/// throws KeyNotFoundException.
		/// </summary>
		public void AddBattleHistroy(BattleHistory history) {
			if (history == null)
				return;

			history = AnalysisHistory (history);
			if (history == null)
				return;

			for (int i = 0; i < playerInputs.Count; ++i) {
				playerInputs [i].AddHistory (history);
			}
		}

		/// <summary>
		/// Same steps as AddBattleHistroy, with the same expectation about playerInputs keys.
		/// </summary>
		public void AddBattleHistroyTarget(BattleHistory history) {
			if (history == null)
				return;

			history = AnalysisHistory (history);
			if (history == null)
				return;

			for (int i = 0; i < playerInputs.Count; ++i) {
				playerInputs [i].AddHistory (history);
			}
		}

		/// <summary>
		/// Fills the entry in place and returns the same object. Index -1 means no caster or
		/// receiver, and either coordinate at -1 means no slot.
		/// </summary>
		private BattleHistory AnalysisHistory(BattleHistory history) {
			history.turn = dataModel.turnCount;
			if (history.casterIndex != -1) {
				history.caster = dataModel.getPlayer (history.casterIndex);
			}
			if (history.receiverIndex != -1) {
				history.receiver = dataModel.getPlayer (history.receiverIndex);
			}
			if (history.slot_x != -1 && history.slot_y != -1) {
				Type slotEffectType = dataModel.mapData.getSlot (history.slot_x, history.slot_y).slotEffect.GetType ();

				if (slotEffectType == typeof(MapSlotEffect_Wonder)) {
					
					int wonderId = ((MapSlotEffect_Wonder)dataModel.mapData.getSlot (history.slot_x, history.slot_y).slotEffect)
						.linkWonderId;
					WonderSundry wonder = dataModel.mapData.GetWonderObject (wonderId);
					if (wonder.wonderType != EWonderType.Empty) {
						history.slot = dataModel.mapData.getSlot (history.slot_x, history.slot_y);
					} else {
						history.slot = dataModel.mapData.getSlot (history.slot_x, history.slot_y);
					}
				} else {
					history.slot = dataModel.mapData.getSlot (history.slot_x, history.slot_y);
				}
			}
			// A non-null skill is replaced by the caster's current active skill card, which
			// assumes casterIndex names an existing player.
			if (history.skill != null)
				history.skill = dataModel.getPlayer (history.casterIndex).activeSkillCard;

			// The trigger wonder is cloned, so the history keeps its own copy rather than sharing
			// the map's object.
			if (history.triggerWonder != null)
				history.triggerWonder = (WonderSundry)history.triggerWonder.Clone ();

			return history;
		}
		#endregion
	}
}
