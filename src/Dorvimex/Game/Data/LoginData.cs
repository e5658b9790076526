/*
 * Carries a player's key, password, login token and login method for protobuf serialization. Clone
 * makes a shallow MemberwiseClone copy, so the copy shares the same string instances.
 */
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Data
{
    [ProtoContract]
    public class LoginData
    {
        [ProtoMember(10)]
        public string PlayerKey;
        [ProtoMember(20)]
        public string Pwd;
        [ProtoMember(30)]
        public string LoginToken;
        [ProtoMember(40)]
        public LoginType LoginMethod;

        public LoginData()
        {

        }

        public LoginData Clone()
        {
            return (LoginData)this.MemberwiseClone();
        }
    }
}
