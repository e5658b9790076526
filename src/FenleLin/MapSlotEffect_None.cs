/*
 * Empty slot effect that keeps every default hook from the base.
 */
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class MapSlotEffect_None : MapSlotEffectBase
    {
        public MapSlotEffect_None()
        {

        }
    }
}
