/*
 * Validates and applies claiming a mail's rewards. check fetches the mail by key into the mail
 * field. It refuses a missing mail, one whose reward list is null or empty, and one already
 * claimed. execute reruns check and, only on success, flags the rewards received and the mail
 * read.
 */
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.GameOP
{
    /// <summary>
    /// Marks the rewards of a mail as received (the rewards themselves, made from mail.RewardListInMail,
    /// are given apart) and the mail as read
    /// </summary>
    public class GetAllRewardFromSingleMailGOP : GameOPBase
    {
        public int mailKey;
        public MailDBEntity mail;

        public GetAllRewardFromSingleMailGOP(int mailKey)
        {
            this.mailKey = mailKey;
        }

        public override GameOPResultCode check(PlayerData playerData)
        {
            // TryGetValue sets mail to null when the key is absent, so the null test below covers
            // both a missing key and a stored null.
            playerData.playerMail.TryGetValue(mailKey, out mail);
            if (mail == null) {
                return GameOPResultCode.CantFindMailError;
            }

            if (mail.RewardListInMail == null || mail.RewardListInMail.Count == 0) {
                return GameOPResultCode.MailHasNoRewardError;
            }

            if (mail.isRewardReceived) {
                return GameOPResultCode.MailRewardAlreadyReceivedError;
            }

            return GameOPResultCode.Success;
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            result = check(playerData);

            if (result.IsGeneralSuccsess()) {
                mail.isRewardReceived = true;
                mail.isMailRead = true;
            }

            return result;
        }
    }
}
