/*
 * Serializable record of a start point's slot coordinates and the direction faced there.
 */
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class StartPointData
    {
        [ProtoMember(10)]
        public int x;

        [ProtoMember(20)]
        public int y;

        /// <summary>
        /// Defaults to Up when the parameterless constructor is used.
        /// </summary>
        [ProtoMember(30)]
        public EDirection startDirection = EDirection.Up;

        public StartPointData()
        {

        }

        /// <summary>
        /// 起始点数据
        /// </summary>
        public StartPointData(int x, int y, EDirection startDirection)
        {
            this.x = x;
            this.y = y;
            this.startDirection = startDirection;
        }
    }
}
