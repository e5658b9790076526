// Stands in for the game's Photon server: what it keeps of one account of the run, as its database would.
using System.Collections.Generic;
using Dorvimex.Game.Data;
using Dorvimex.Game.EntityData;

namespace Dorvimex.GameServer
{
    public partial class StandInGameServer
    {
        class Account
        {
            // PlayerKey: the account name in lower case (the client hashes the password with it so).
            public string key;
            // The password as the client sends it: Base64(SHA256(lower(name) + password)).
            public string password;
            public PlayerData document;
            public Session session;
            // The player's multi-flags (player_multi_flag rows; the document holds none).
            public readonly List<PlayerMultiFlagDBEntity> multiFlags = new List<PlayerMultiFlagDBEntity>();
            // The content of each chest of the document, by chest key, made when the chest is made or first opened.
            public readonly Dictionary<int, ChestEssentialRewardData> chestRewards = new Dictionary<int, ChestEssentialRewardData>();
            // When each daily job (DailyRoutine jobClassName) last ran for the account.
            public readonly Dictionary<string, System.DateTime> routinesRun = new Dictionary<string, System.DateTime>();
            // The battle the player is in (kept when it is over, for ResumeGame).
            public StandInBattle battle;
        }

        readonly Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();

        Account FindAccount(string key)
        {
            Account account;
            if (key != null && m_accounts.TryGetValue(key, out account))
            {
                return account;
            }
            return null;
        }

        void Bind(Session session, Account account)
        {
            Unbind(session);
            session.account = account;
            account.session = session;
        }

        void Unbind(Session session)
        {
            if (session.account != null)
            {
                if (session.account.session == session)
                {
                    session.account.session = null;
                }
                session.account = null;
            }
        }
    }
}
