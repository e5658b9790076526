using System.Collections.Generic;
using Dorvimex.Game.EntityData;

namespace FenleLin
{
    public abstract class DisplayActionBase
    {
        protected List<DisplayActionBase> mSubActions;
        protected bool isAlreadyPrepareSubActions;
        protected int turn;    //this DA 是第幾回合發生的

        protected bool mShouldShowAnimation = true;

        public DisplayActionBase()
        {

        }

        public DisplayActionBase(List<DisplayActionBase> subActions)
        {
            mSubActions = subActions;
        }

        // copy of this action and of its sub actions
        public DisplayActionBase Copy()
        {
            // MemberwiseClone copies every field shallowly, including isAlreadyPrepareSubActions
            // and turn. The sub-action list is then replaced and each entry is copied recursively,
            // so the copy and the original never share sub-action objects.
            DisplayActionBase copy = (DisplayActionBase)this.MemberwiseClone();
            if (mSubActions != null)
            {
                copy.mSubActions = new List<DisplayActionBase>();
                foreach (var d in mSubActions)
                {
                    copy.mSubActions.Add(d.Copy());
                }
            }
            return copy;
        }

        public virtual bool ShouldCheckDeath
        {
            get
            {
                return false;
            }
        }

        public virtual bool shouldShowAnimation
        {
            get
            {
                return mShouldShowAnimation;
            }
        }

        public virtual bool isInterruptAction
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// the sub actions will be executed when execute this action.
        /// the variables of sub actions will be initialized on PrepareSubActions()
        /// </summary>
        public List<DisplayActionBase> subActions
        {
            get
            {
                if (mSubActions == null)
                {
                    mSubActions = new List<DisplayActionBase>();
                }

                return mSubActions;
            }
        }

        //決定這個DA是否要被紀錄到PastDAQue
        public virtual bool shouldRecordDA
        {
            get
            {
                return false;
            }
        }



        /// <summary>
        /// Execute da outside.
        /// Maybe dataModel will apply the new data from view adapter, we need to adjust the content of sub DA.
        /// </summary>
        /// <param name="dataModel">Data model.</param>
        public void ExcuteOutside(BattleModel dataModel)
        {
            if (isAlreadyPrepareSubActions)
            {
                // make sure the sub actions will not be initialized more than once
            }
            else
            {
                // The flag is set before the call, so the base PrepareSubActions sees it already
                // true and returns. Sub actions are prepared at most once per instance, however
                // often the action is executed.
                isAlreadyPrepareSubActions = true;
                PrepareSubActions(dataModel);
            }

            ExecuteSelfAndSub(dataModel);
        }

        /// <summary>
        /// Executes the self and sub.
        /// </summary>
        /// <param name="dataModel">Data model.</param>
        protected void ExecuteSelfAndSub(BattleModel dataModel)
        {
            // This action is recorded before its own effect runs. After the sub actions finish,
            // LastDA holds the last nested action that ran, not this one.
            dataModel.RecordLastDA(this);
            Execute(dataModel);

            if (subActions == null)
            {
                return;
            }

            // Sub actions run depth-first after this action's own Execute. Each one goes through
            // ExcuteOutside, so each is prepared on its first run.
            foreach (var d in subActions)
            {
                d.ExcuteOutside(dataModel);
            }

            // Record the DA after execution, game logic manager accept from client will not record the DA result data
            if (shouldRecordDA && dataModel.modelType == EBattleModelType.Server)
            {
                turn = dataModel.turnCount;
                dataModel.pastDAQueue.Enqueue(this);
            }
        }

        // will apply the data effect
        protected virtual void Execute(BattleModel dataModel)
        {
        }

        /// <summary>
        /// Prepares the sub actions.
        /// Must overwrite to collect the sub actions
        /// </summary>
        /// <param name="dataModel">Data model.</param>
        protected virtual void PrepareSubActions(BattleModel dataModel)
        {
            if (isAlreadyPrepareSubActions)
            {
                return;
            }

            isAlreadyPrepareSubActions = true;
        }

        public override string ToString()
        {
            return GetType().Name;
        }

        //log 使用，需要再細部定義每個DA要顯示的資料
        public virtual string GetDALog()
        {
            return GetType().Name + " ";
        }


        ///歷史資料使用
        public virtual List<BattleHistory> GetDAHistorys()
        {
            return (null);
        }

        
        ///DB紀錄用的資料匯出接口
        public virtual BattleRecordDaDBEntity GetRecordForDB()
        {
            BattleRecordDaDBEntity tmpDB = new BattleRecordDaDBEntity();
            // Type.ToString gives the namespace-qualified name, unlike ToString above, which uses
            // only the short Name.
            tmpDB.className = GetType().ToString();
            tmpDB.otherParam1 = "Null";
            tmpDB.otherParam2 = "Null";
            tmpDB.turn = turn;
            return (tmpDB);
        }
    }
}
