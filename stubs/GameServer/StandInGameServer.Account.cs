// Stands in for the game's Photon server: version check, accounts, login and the player's own settings.
using System;
using System.Collections.Generic;
using Dorvimex.Core;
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
        void RegisterAccountHandlers()
        {
            OnAnyone<VersionCheckRequest>(VersionCheck);
            OnAnyone<RegisterRequest>(Register);
            OnAnyone<LogInRequest>(LogIn);
            OnAnyone<LogOutRequest>(LogOut);
            On<GetAllPlayerDataRequest>(GetAllPlayerData);
            Refused<CheatGetAllPlayerDataRequest>();
            OnAnyone<GetLoginPlayersRequest>(GetLoginPlayers);
            On<BindingWithFacebookRequest>(BindingWithFacebook);
            OnAnyone<GetPreviusBindingAccountDataRequest>(GetPreviusBindingAccountData);
            On<ChangePlayerNameRequest>(ChangePlayerName);
            On<ChangePlayerPortraitRequest>(ChangePlayerPortrait);
            On<ChangePlayerSelfIntroductionRequest>(ChangePlayerSelfIntroduction);
            On<SetPlayerFlagRequest>(SetPlayerFlag);
            On<SetPlayerMultiFlagRequest>(SetPlayerMultiFlag);
        }

        ResponseBase VersionCheck(Session session, VersionCheckRequest request)
        {
            VersionCheckResponse response = new VersionCheckResponse(VersionCheckResultCode.Success, request.Version, null, new Dictionary<string, byte[]>());
            response.ServerVersionText = request.VersionText ?? string.Empty;
            return response;
        }

        ResponseBase Register(Session session, RegisterRequest request)
        {
            LoginData loginData = request.loginData;
            if (loginData == null || string.IsNullOrEmpty(loginData.LoginToken) || FindAccount(loginData.LoginToken.ToLowerInvariant()) != null)
            {
                return new RegisterResponse(GameOPResultCode.NoAccountOrPasswordError, null);
            }
            Account account = CreateAccount(loginData);
            return new RegisterResponse(GameOPResultCode.Success, account.document.loginData.Clone());
        }

        // The first login of a name makes its account; later ones must bring the same password.
        ResponseBase LogIn(Session session, LogInRequest request)
        {
            LoginData loginData = request.loginData;
            if (loginData == null || string.IsNullOrEmpty(loginData.LoginToken))
            {
                return new LogInResponse(GameOPResultCode.NoAccountOrPasswordError, null, TimeControl.GetNowTime());
            }

            Account account = FindAccount(loginData.LoginToken.ToLowerInvariant());
            if (account == null)
            {
                account = CreateAccount(loginData);
            }
            else if (account.password != loginData.Pwd)
            {
                return new LogInResponse(GameOPResultCode.NoAccountOrPasswordError, null, TimeControl.GetNowTime());
            }

            // The account logged in elsewhere is logged out there.
            if (account.session != null && account.session != session)
            {
                SendEvent(account, new ForceLogOutEvent(GameOPResultCode.Success));
                Unbind(account.session);
            }
            Bind(session, account);

            LoginData answer = loginData.Clone();
            answer.PlayerKey = account.key;
            return new LogInResponse(GameOPResultCode.Success, answer, TimeControl.GetNowTime());
        }

        // A new account: what revert type 0 does (no cards, chests nor decks, then NewPlayerDataGOP_Starting).
        Account CreateAccount(LoginData loginData)
        {
            string key = loginData.LoginToken.ToLowerInvariant();
            PlayerData document = new PlayerData();
            document.loginData = new LoginData()
            {
                PlayerKey = key,
                LoginToken = loginData.LoginToken,
                Pwd = loginData.Pwd,
                LoginMethod = loginData.LoginMethod,
            };
            document.playerDBEntity = new PlayerDBEntity()
            {
                PlayerKey = key,
                AccountName = loginData.LoginToken,
                LoginMethod = loginData.LoginMethod,
                AccountPwdHashed = loginData.Pwd,
                AccountLevel = 1,
                IsFirstTimeToChangeName = true,
                SelfIntroduction = string.Empty,
            };
            document.playerCard.Clear();
            document.playerChest.Clear();
            document.playerDeck.Clear();
            new NewPlayerDataGOP_Starting().execute(document);
            // The database gives the starting decks their keys (the GOP leaves them at 0, which no saved deck has).
            List<DeckDBEntity> startingDecks = new List<DeckDBEntity>(document.playerDeck.Values);
            document.playerDeck.Clear();
            foreach (DeckDBEntity deck in startingDecks)
            {
                deck.Key = NextKey();
                document.playerDeck[deck.Key] = deck;
            }
            // The GOP sets no portrait; the client shows the portrait's character (CharCardExtend): the starting one.
            foreach (DeckDBEntity deck in document.playerDeck.Values)
            {
                document.playerDBEntity.PortraitID = deck.CharacterCardId;
                break;
            }

            Account account = new Account() { key = key, password = loginData.Pwd, document = document };
            m_accounts[key] = account;
            GiveWaitingMails(account);
            return account;
        }

        ResponseBase LogOut(Session session, LogOutRequest request)
        {
            Unbind(session);
            return new LogOutResponse(GameOPResultCode.Success);
        }

        // The whole document; an unfinished battle is offered for resuming.
        ResponseBase GetAllPlayerData(Account account, GetAllPlayerDataRequest request)
        {
            RefreshFriendsOnline(account.document);
            if (account.battle != null && !account.battle.isOver)
            {
                SendEvent(account, new ResumeGameEvent(account.battle.roomId));
            }
            return new GetAllPlayerDataResponse(GameOPResultCode.Success, account.document);
        }

        ResponseBase GetLoginPlayers(Session session, GetLoginPlayersRequest request)
        {
            int count = 0;
            foreach (Session each in m_sessions.Values)
            {
                if (each.account != null)
                {
                    ++count;
                }
            }
            return new GetLoginPlayersResponse(GameOPResultCode.Success, count);
        }

        ResponseBase BindingWithFacebook(Account account, BindingWithFacebookRequest request)
        {
            LoginData binding = request.bindingData;
            if (binding == null || string.IsNullOrEmpty(binding.LoginToken))
            {
                return new BindingWithFacebookResponse(GameOPResultCode.NoAccountOrPasswordError, null);
            }
            PlayerDBEntity player = account.document.playerDBEntity;
            player.LoginMethod = binding.LoginMethod;
            player.LongToken = binding.LoginToken;
            player.AccountPwdHashed = binding.Pwd;
            account.document.loginData.LoginMethod = binding.LoginMethod;
            return new BindingWithFacebookResponse(GameOPResultCode.Success, player);
        }

        ResponseBase GetPreviusBindingAccountData(Session session, GetPreviusBindingAccountDataRequest request)
        {
            foreach (Account account in m_accounts.Values)
            {
                PlayerDBEntity player = account.document.playerDBEntity;
                if (!string.IsNullOrEmpty(request.userFBID) && player.LongToken == request.userFBID)
                {
                    return new GetPreviusBindingAccountDataResponse(GameOPResultCode.Success, player);
                }
            }
            return new GetPreviusBindingAccountDataResponse(GameOPResultCode.NoAccountOrPasswordError, null);
        }

        ResponseBase ChangePlayerName(Account account, ChangePlayerNameRequest request)
        {
            account.document.playerDBEntity.AccountName = request.nameToChange;
            account.document.playerDBEntity.IsFirstTimeToChangeName = false;
            return new ChangePlayerNameResponse(GameOPResultCode.Success);
        }

        ResponseBase ChangePlayerPortrait(Account account, ChangePlayerPortraitRequest request)
        {
            account.document.playerDBEntity.PortraitID = request.portraitToChange;
            return new ChangePlayerPortraitResponse(GameOPResultCode.Success);
        }

        ResponseBase ChangePlayerSelfIntroduction(Account account, ChangePlayerSelfIntroductionRequest request)
        {
            account.document.playerDBEntity.SelfIntroduction = request.selfInroductionToChange;
            return new ChangePlayerSelfIntroductionResponse(GameOPResultCode.Success);
        }

        // As the client's SetPlayerFlag handler changes its copy.
        ResponseBase SetPlayerFlag(Account account, SetPlayerFlagRequest request)
        {
            Dictionary<string, PlayerFlagDBEntity> flags = account.document.playerFlag;
            if (request.isClearFlag)
            {
                flags.Remove(request.flagKeyName ?? string.Empty);
            }
            else if (request.flagKeyName != null)
            {
                flags[request.flagKeyName] = new PlayerFlagDBEntity()
                {
                    PlayerFlagKey = NextKey(),
                    playerKey = account.key,
                    flagName = request.flagKeyName,
                    flagValue = request.flagValue,
                };
            }
            return new SetPlayerFlagResponse(GameOPResultCode.Success);
        }

        ResponseBase SetPlayerMultiFlag(Account account, SetPlayerMultiFlagRequest request)
        {
            account.multiFlags.Add(new PlayerMultiFlagDBEntity()
            {
                PlayerFlagKey = NextKey(),
                playerKey = account.key,
                flagName = request.flagKeyName,
                flagValue = request.flagValue,
                lastUpdateTime = TimeControl.GetNowTime(),
            });
            return new SetPlayerMultiFlagResponse(GameOPResultCode.Success);
        }
    }
}
