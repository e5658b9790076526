/*
 * Event that pushes a mail record along with a result code under tags 10 and 20. It is sent with
 * the UpdateMail code, while the request and response use SendMailAdmin.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SendMailAdminEvent : EventBase
    {
        [ProtoMember(10)]
        public GameOPResultCode Result;

        [ProtoMember(20)]
        public MailDBEntity Mail;

        private SendMailAdminEvent()
        {
        }

        /// <summary>
        /// Stores both values as given; the mail record may be null.
        /// </summary>
        public SendMailAdminEvent(GameOPResultCode result, MailDBEntity mailDBEntity)
        {
            Result = result;
            Mail = mailDBEntity;
        }


        public override byte Code
        {
            get
            {
                return (byte)OperationCode.UpdateMail;
            }
        }
    }
}
