// Stands in for the game's Photon server: the tutorial's cheats, purchases, the test cheats and the sample.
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
        void RegisterOtherHandlers()
        {
            On<TutorialCheatRequest>(TutorialCheat);
            OnAnyone<GooglePlayPurchaseGetTokenRequest>(GooglePlayPurchaseGetToken);
            OnAnyone<GooglePlayPurchaseVerifyRequest>(GooglePlayPurchaseVerify);
            OnAnyone<IosPurchaseVerifyRequest>(IosPurchaseVerify);
            // The test cheats have no cheat class of the first commit: refused.
            Refused<Test_BattleRequest>();
            Refused<Test_DayPassRequest>();
            Refused<Test_HourPassRequest>();
            Refused<Test_RevertToStartRequest>();
            Refused<Test_SendSomeMailRequest>();
            OnAnyone<SampleRequest>(Sample);
            OnAnyone<UpdatePayloadRequest>(UpdatePayload);
        }

        // The cheat class of the code (the ones the client's TutorialCheat handler knows) runs its cheat; a chest it
        // makes gets its key and joins the document.
        ResponseBase TutorialCheat(Account account, TutorialCheatRequest request)
        {
            TutorialCheatGOPBase cheat = MakeTutorialCheat(request.cheatCode, request.skipFlag);
            if (cheat == null)
            {
                return new TutorialCheatResponse(GameOPResultCode.ThisFunctionIsNotExist, request.cheatCode, null, false);
            }
            cheat.execute(account.document);
            TutorialCheatResponse response = cheat.GenerateResponse();
            if (response.result.IsGeneralSuccsess() && response.chest != null)
            {
                response.chest.Key = NextKey();
                account.document.playerChest[response.chest.Key] = response.chest;
            }
            return response;
        }

        static TutorialCheatGOPBase MakeTutorialCheat(string cheatCode, bool skipFlag)
        {
            if (cheatCode == Tutorial_FinishBattle_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishBattle_CheatGOP(skipFlag);
            if (cheatCode == Tutorial_FinishEconomic_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishEconomic_CheatGOP();
            if (cheatCode == Tutorial_LevelupCard_Before_CheatGOP.FLAG_NAME)
                return new Tutorial_LevelupCard_Before_CheatGOP();
            if (cheatCode == Tutorial_FinishEconomic_New_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishEconomic_New_CheatGOP();
            if (cheatCode == Tutorial_FinishBattle_2_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishBattle_2_CheatGOP(skipFlag);
            if (cheatCode == Tutorial_FinishBattle_3_CheatGOP.FLAG_NAME)
                return new Tutorial_FinishBattle_3_CheatGOP();
            return null;
        }

        ResponseBase GooglePlayPurchaseGetToken(Session session, GooglePlayPurchaseGetTokenRequest request)
        {
            return new GooglePlayPurchaseGetTokenResponse("token" + NextKey());
        }

        // Purchases are never paid here.
        ResponseBase GooglePlayPurchaseVerify(Session session, GooglePlayPurchaseVerifyRequest request)
        {
            return new GooglePlayPurchaseVerifyResponse(GooglePlayPurchaseVerifyResultCode.NotPaid, string.Empty);
        }

        ResponseBase IosPurchaseVerify(Session session, IosPurchaseVerifyRequest request)
        {
            return new IosPurchaseVerifyResponse(IosPurchaseVerifyResultCode.NotPaid, string.Empty);
        }

        ResponseBase Sample(Session session, SampleRequest request)
        {
            SampleGOP gop = new SampleGOP(request.NumberOne, request.NumberTwo);
            GameOPResultCode result = gop.execute(session.account == null ? null : session.account.document);
            return new SampleResponse(result, gop.plusResult);
        }

        ResponseBase UpdatePayload(Session session, UpdatePayloadRequest request)
        {
            return new UpdatePayloadResponse(GameOPResultCode.Success);
        }
    }
}
