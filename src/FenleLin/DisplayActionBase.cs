/*
 * Holds the parameters of a cut-in display action, namely its type, data ID, caster and receiver
 * indexes and level, and adds them to the base log text.
 */
using FenleLin;

namespace FenleLin
{
    public class CutInDA : DisplayActionBase
    {
        public ECutInType cutInType;
        public int casterIndex;
        public int receiverIndex;

        public string dataId = string.Empty;

        public int level = 1;

        /// <summary>
        /// With this constructor the caster and receiver indexes stay 0 and the level stays 1.
        /// </summary>
        public CutInDA(ECutInType cutInType, string dataId)
        {
            this.cutInType = cutInType;
            this.dataId = dataId;
        }

        public CutInDA(ECutInType cutInType, string dataId, int casterIndex, int receiverIndex, int level = 1)
        {

            this.cutInType = cutInType;
            this.dataId = dataId;
            this.casterIndex = casterIndex;
            this.receiverIndex = receiverIndex;
            this.level = level;
        }

        public override string GetDALog()
        {
            string log = string.Empty;
            // Produces text such as "[cutInType = X, dataId = abc, caster = 0, receiver = 2]"; the
            // level is not included.
            log = string.Format("[cutInType = {0}, dataId = {1}, caster = {2}, receiver = {3}]", this.cutInType, this.dataId, this.casterIndex, this.receiverIndex );

            return base.GetDALog() + log;
        }

    }
}
