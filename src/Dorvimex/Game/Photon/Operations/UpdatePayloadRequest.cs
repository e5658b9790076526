/*
 * Request for the UpdatePayload operation with an int under tag 10 and a private list of string
 * and time pairs under tag 1, which starts empty in each instance.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{

    [ProtoContract]
    public class UpdatePayloadRequest : RequestBase
    {

        [ProtoMember(10)]
        public int dummy;

        /// <summary>
        /// Private constructor reserved for the serializer.
        /// </summary>
        private UpdatePayloadRequest()
        {
        }

        public UpdatePayloadRequest(int dummy)
        {
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.UpdatePayload;
            }
        }

        [ProtoMember(1)]   // 1은 필드의 번호이다. 이 번호는 유니크해야한다.
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
    }
}
