// Stands in for the game's Photon server: friends and unions. What a request addresses to another account or to a
// union is carried there: into the other documents, and as an event to those logged in.
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;
using Dorvimex.Game.GameOP;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.GameServer
{
    public partial class StandInGameServer
    {
        readonly Dictionary<string, UnionDBEntity> m_unions = new Dictionary<string, UnionDBEntity>();

        void RegisterSocialHandlers()
        {
            On<SendAddFriendRequest>(SendAddFriend);
            On<ReplyFriendInviteRequest>(ReplyFriendInvite);
            On<DeleteFriendRequest>(DeleteFriend);
            On<GetFriendListRequest>(GetFriendList);
            On<CreateUnionRequest>(CreateUnion);
            On<SendJoinUnionRequest>(SendJoinUnion);
            On<DeterminePendingUnionMemberRequest>(DeterminePendingUnionMember);
            On<AskForCardRequest>(AskForCard);
            On<DonateCardRequest>(DonateCard);
        }

        #region Friends
        void RefreshFriendsOnline(PlayerData document)
        {
            foreach (FriendStatus friend in document.friendStatus.Values)
            {
                Account other = FindAccount(friend.friendID);
                friend.isOnline = other != null && other.session != null;
            }
        }

        // The invitation waits in the other player's document.
        ResponseBase SendAddFriend(Account account, SendAddFriendRequest request)
        {
            // The player is named as typed (any case).
            Account other = FindAccount(request.player2ID == null ? null : request.player2ID.ToLowerInvariant());
            if (other == null)
            {
                return new SendAddFriendResponse(GameOPResultCode.CantFindFriendError);
            }
            if (!other.document.pendingFriend.ContainsKey(account.key))
            {
                other.document.pendingFriend[account.key] = new PendingFriendDBEntity()
                {
                    Key = NextKey(),
                    SendPlayer = account.key,
                    ReceivePlayer = other.key
                };
                SendEvent(other, new SendAddFriendEvent(GameOPResultCode.Success, account.key));
            }
            return new SendAddFriendResponse(GameOPResultCode.Success);
        }

        // An accepted invitation makes both friends; the inviter hears it.
        ResponseBase ReplyFriendInvite(Account account, ReplyFriendInviteRequest request)
        {
            GameOPResultCode result = new ReplyFriendInviteGOP(request.player2ID, request.AccectOrRefuse).execute(account.document);
            if (!result.IsGeneralSuccsess())
            {
                return new ReplyFriendInviteResponse(result, account.document.friendStatus);
            }

            Account inviter = FindAccount(request.player2ID);
            if (request.AccectOrRefuse && inviter != null)
            {
                if (!inviter.document.friendStatus.ContainsKey(account.key))
                {
                    inviter.document.friendStatus.Add(account.key, new FriendStatus(account.key, true));
                }
                RefreshFriendsOnline(inviter.document);
                SendEvent(inviter, new ReplyFriendInviteEvent(GameOPResultCode.Success, account.key, inviter.document.friendStatus));
            }
            RefreshFriendsOnline(account.document);
            return new ReplyFriendInviteResponse(GameOPResultCode.Success, account.document.friendStatus);
        }

        // Both stop being friends; the other hears its new friend list.
        ResponseBase DeleteFriend(Account account, DeleteFriendRequest request)
        {
            GameOPResultCode result = new DeleteFriendGOP(request.FriendID).execute(account.document);
            Account other = FindAccount(request.FriendID);
            if (result.IsGeneralSuccsess() && other != null && other.document.friendStatus.Remove(account.key))
            {
                RefreshFriendsOnline(other.document);
                SendEvent(other, new GetFriendListEvent(GameOPResultCode.Success, other.document.friendStatus));
            }
            return new DeleteFriendResponse(result);
        }

        ResponseBase GetFriendList(Account account, GetFriendListRequest request)
        {
            RefreshFriendsOnline(account.document);
            return new GetFriendListResponse(GameOPResultCode.Success, account.document.friendStatus);
        }
        #endregion

        #region Unions
        // The union is one object held by the documents of all its members.
        UnionDBEntity UnionOf(Account account)
        {
            return account.document.playerUnion == null ? null : account.document.playerUnion.union;
        }

        // The union's members (the one who changed it too) hear its new state.
        void TellUnion(UnionDBEntity union)
        {
            foreach (UnionMemberDBEntity member in union.unionMembers)
            {
                Account other = member == null ? null : FindAccount(member.MemberKey);
                if (other != null && UnionOf(other) == union)
                {
                    SendEvent(other, new UpdateUnionDataEvent(GameOPResultCode.Success, other.document.playerUnion));
                }
            }
        }

        // A union needs a name no other union has, and a founder in no union.
        ResponseBase CreateUnion(Account account, CreateUnionRequest request)
        {
            if (UnionOf(account) != null || string.IsNullOrEmpty(request.unionName) || m_unions.ContainsKey(request.unionName))
            {
                return new CreateUnionResponse(GameOPResultCode.NotExcute, account.document.playerUnion);
            }
            UnionDBEntity union = new UnionDBEntity()
            {
                Key = NextKey(),
                UnionName = request.unionName,
                UnionDescription = string.Empty
            };
            union.unionMembers.Add(new UnionMemberDBEntity()
            {
                Key = NextKey(),
                UnionKey = union.Key,
                MemberKey = account.key,
                MemberName = account.document.playerDBEntity.AccountName,
                Title = UnionTitle.Leader
            });
            m_unions[union.UnionName] = union;
            account.document.playerUnion = new UnionData() { union = union };
            return new CreateUnionResponse(GameOPResultCode.Success, account.document.playerUnion);
        }

        // The request waits in the union's pending members.
        ResponseBase SendJoinUnion(Account account, SendJoinUnionRequest request)
        {
            UnionDBEntity union;
            if (request.unionName == null || !m_unions.TryGetValue(request.unionName, out union))
            {
                return new SendJoinUnionResponse(GameOPResultCode.NotExcute);
            }
            if (union.pendingMember.Add(account.key))
            {
                TellUnion(union);
            }
            return new SendJoinUnionResponse(GameOPResultCode.Success);
        }

        // An accepted player's document gets the union.
        ResponseBase DeterminePendingUnionMember(Account account, DeterminePendingUnionMemberRequest request)
        {
            DeterminePendingMemberGOP gop = new DeterminePendingMemberGOP(request.playerID, request.AccectOrRefuse);
            GameOPResultCode result = gop.execute(account.document);
            if (result.IsGeneralSuccsess())
            {
                UnionDBEntity union = UnionOf(account);
                Account joiner = FindAccount(request.playerID);
                if (request.AccectOrRefuse && joiner != null && UnionOf(joiner) == null)
                {
                    joiner.document.playerUnion = new UnionData() { union = union };
                }
                TellUnion(union);
            }
            return new DeterminePendingUnionMemberResponse(result);
        }

        ResponseBase AskForCard(Account account, AskForCardRequest request)
        {
            GameOPResultCode result = new AskForCardGOP(request.cardID, request.numberOfCard).execute(account.document);
            if (result.IsGeneralSuccsess())
            {
                TellUnion(UnionOf(account));
            }
            return new AskForCardResponse(result);
        }

        // The donated piece goes into the asker's document; the asker hears the donation.
        ResponseBase DonateCard(Account account, DonateCardRequest request)
        {
            DonateCardGOP gop = new DonateCardGOP(request.askingRecordKey);
            GameOPResultCode result = gop.execute(account.document);
            if (result.IsGeneralSuccsess())
            {
                Account asker = FindAccount(gop.askingCard.AskingPlayerID);
                if (asker != null)
                {
                    SingleFinalRewardData piece = new SingleFinalRewardData()
                    {
                        rewardType = FinalRewardType.SpecificCard,
                        intParam = gop.askingCard.CardID,
                        quantity = 1
                    };
                    new ApplyFinalRewardGOP(piece).execute(asker.document);
                    SendEvent(asker, new ReceiveDonationEvent(GameOPResultCode.Success, gop.askingCard.CardID));
                }
                TellUnion(UnionOf(account));
            }
            return new DonateCardResponse(result);
        }
        #endregion
    }
}
