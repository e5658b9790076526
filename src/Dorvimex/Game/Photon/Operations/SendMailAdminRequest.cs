/*
 * Request for the SendMailAdmin operation that carries one mail data object under tag 20.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Data;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SendMailAdminRequest : RequestBase
    {
        [ProtoMember(20)]
        public SendMailData MailData;

        private SendMailAdminRequest()
        {
        }

        /// <summary>
        /// Stores the mail data as given, with no validation.
        /// </summary>
        public SendMailAdminRequest(SendMailData MailData)
        {
            this.MailData = MailData;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.SendMailAdmin;
            }
        }
    }
}
