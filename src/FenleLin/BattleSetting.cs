/*
 * A battle configuration sent over protobuf. Only the fields with ProtoMember tags are serialised:
 * room id, map name, player list and arena level. mapData and the three behaviour flags stay local
 * and are set by initAsServer or initAsClient, which load the map named by MapName, so MapName
 * must be set before either call. The static factories build local settings with two bot entries.
 * The first entry always gets the beast race and the second the undead race.
 */
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace FenleLin
{
    [ProtoContract]
    public class BattleSetting
    {
        /// <summary>
        /// The protobuf tag numbers identify each field on the wire. Changing a number breaks
        /// compatibility with data written under the old number.
        /// </summary>
        [ProtoMember(5)]
        public int roomId;
        /// <summary>
        /// Not serialised. Each side rebuilds it from MapName.
        /// </summary>
        public FullMapData mapData;

        [ProtoMember(20)]
        public List<BattlePlayerInfo> playerInfoList;

        public bool shouldDetermineRandomValue;
        public bool shouldShufflePlayers;
        public bool isServer;

        [ProtoMember(10)]
        public string MapName = "metaV2";

        [ProtoMember(30)]
        public int arenaLevel = 1;

        public EGameMode gameMode = EGameMode.Normal;

        /// <summary>
        /// The arena table is looked up on every read. Any exception logs an error and falls back
        /// to the server action time.
        /// </summary>
        public float turnTime
        {
            get
            {
                try
                {
                    ArenaExcelEntity arenaExcelEntity = ArenaExcelManager.Instance.GetDataByLv(this.arenaLevel);
                    return arenaExcelEntity.turnTime;
                }
                catch
                {
                    DorvimexLogger.LogError("No arena excel: Lv" + this.arenaLevel);
                    return GameDefinitions.Instance.PLAYER_ACTION_TIME_SERVER;
                }
            }
        }

        /// <summary>
        /// Checks only that the map and player list exist, not how many players the list holds.
        /// </summary>
        public bool isViable
        {
            get
            {
                bool viable = mapData != null;
                viable &= playerInfoList != null;
                return viable;
            }
        }

        /// <summary>
        /// The server decides random values and shuffles players; the client does neither and
        /// expects these results from elsewhere.
        /// </summary>
        public void initAsServer()
        {
            mapData = MapLoader.Instance.LoadMap(MapName);
            shouldDetermineRandomValue = true;
            shouldShufflePlayers = true;
            isServer = true;
        }

        public void initAsClient()
        {
            mapData = MapLoader.Instance.LoadMap(MapName);
            shouldDetermineRandomValue = false;
            shouldShufflePlayers = false;
            isServer = false;
        }

        /// <summary>
        /// Fixed test setup with a hard-coded map and arena level 5.
        /// </summary>
        public static BattleSetting GetFakeData()
        {
            BattleSetting bs = new BattleSetting();

            bs.MapName = "MetaV3_1";
            bs.shouldShufflePlayers = true;
            bs.shouldDetermineRandomValue = true;
            bs.arenaLevel = 5;

            bs.playerInfoList = new List<BattlePlayerInfo>();
            var info1 = BattlePlayerInfo.GetFakeData(1101);
            info1.belongRace = (int) EGodType.Clan_BEAST;
            info1.playerAccountName = "WalkingBot";
            bs.playerInfoList.Add(info1);
            var info2 = BattlePlayerInfo.GetFakeData(1111);
            info2.belongRace = (int) EGodType.Clan_UNDEAD;
            info2.playerAccountName = "WalkingBot";
            bs.playerInfoList.Add(info2);

            return bs;
        }

        /// <summary>
        /// The map file name and arena level both come from tables keyed by elo, using the Local
        /// connection type.
        /// </summary>
        public static BattleSetting GetFakeData(int elo)
        {
            var mapFilenameExcel =
                ArenaSettingExcelManager.Instance.GetMapFileNameByElo(elo, EBattleConnectionType.Local);

            BattleSetting bs = new BattleSetting();
            bs.MapName = mapFilenameExcel.mapFileName;
            bs.shouldShufflePlayers = true;
            bs.shouldDetermineRandomValue = true;
            bs.arenaLevel = ArenaExcelManager.Instance.GetDataByELO(elo).arenaLv;

            bs.playerInfoList = new List<BattlePlayerInfo>();


            var info1 = BattlePlayerInfo.GetFakeData(1111);
            info1.belongRace = (int) EGodType.Clan_BEAST;
            info1.playerAccountName = "WalkingBot";
            bs.playerInfoList.Add(info1);
            var info2 = BattlePlayerInfo.GetFakeData(1111);
            info2.belongRace = (int) EGodType.Clan_UNDEAD;
            info2.playerAccountName = "WalkingBot";
            bs.playerInfoList.Add(info2);

            return bs;
        }

        /// <summary>
        /// localIndex selects which side the AI takes. If it is 0, the plain fake entry comes first
        /// and the AI entry second; otherwise the AI entry comes first. aIPlayerData always comes
        /// from the AI entry, wherever it sits.
        /// </summary>
        public static BattleSettingAndAI GetFakeAIData(int arenaLv, string personalityID, int localIndex, bool ignoreExcelLv)
        {
            var mapFilenameExcel = ArenaSettingExcelManager.Instance.GetMapFileNameByArenaLv(arenaLv, EBattleConnectionType.Local);

            BattleSettingAndAI bs = new BattleSettingAndAI();

            BattleSetting battleSetting = new BattleSetting();
            battleSetting.MapName = mapFilenameExcel.mapFileName;
            battleSetting.shouldShufflePlayers = true;
            battleSetting.shouldDetermineRandomValue = true;
            battleSetting.arenaLevel = arenaLv;

            battleSetting.playerInfoList = new List<BattlePlayerInfo>();

            if (localIndex == 0)
            {
                var info1 = BattlePlayerInfo.GetFakeData(1111);
                info1.belongRace = (int)EGodType.Clan_BEAST;
                info1.playerAccountName = "WalkingBot";
                battleSetting.playerInfoList.Add(info1);
                var aiPlayerData2 = BattlePlayerInfo.GetAIPlayerInfo(personalityID, ignoreExcelLv);
                var info2 = aiPlayerData2.battlePlayerInfo;
                info2.belongRace = (int)EGodType.Clan_UNDEAD;
                info2.playerAccountName = "WalkingBot";
                battleSetting.playerInfoList.Add(info2);
                bs.aIPlayerData = aiPlayerData2.aIPlayerData;
            }
            else
            {
                var aiPlayerData1 = BattlePlayerInfo.GetAIPlayerInfo(personalityID, ignoreExcelLv);
                var info1 = aiPlayerData1.battlePlayerInfo;
                info1.belongRace = (int)EGodType.Clan_BEAST;
                info1.playerAccountName = "WalkingBot";
                battleSetting.playerInfoList.Add(info1);
                var info2 = BattlePlayerInfo.GetFakeData(1111);
                info2.belongRace = (int)EGodType.Clan_UNDEAD;
                info2.playerAccountName = "WalkingBot";
                battleSetting.playerInfoList.Add(info2);
                bs.aIPlayerData = aiPlayerData1.aIPlayerData;
            }
            bs.battleSetting = battleSetting;


            return bs;
        }

        /// <summary>
        /// This overload runs in Local game mode and leaves arenaLevel at its default of 1.
        /// </summary>
        public static BattleSetting GetFakeData_Demo()
        {
            BattleSetting bs = new BattleSetting();
            bs.MapName = "MetaV3_1_Demo";
            bs.shouldShufflePlayers = true;
            bs.shouldDetermineRandomValue = true;
            bs.gameMode = EGameMode.Local;

            bs.playerInfoList = new List<BattlePlayerInfo>();
            var info1 = BattlePlayerInfo.GetFakeData(1061);
            info1.belongRace = (int) EGodType.Clan_BEAST;
            info1.playerAccountName = "Bot1";
            bs.playerInfoList.Add(info1);
            var info2 = BattlePlayerInfo.GetFakeData(1091);
            info2.belongRace = (int) EGodType.Clan_UNDEAD;
            info2.playerAccountName = "Bot2";
            bs.playerInfoList.Add(info2);

            return bs;
        }

        /// <summary>
        /// Picks two random character cards for the bots. It collects the ids of Normal character
        /// cards, reorders them with GetRandomSortList and takes the first two, so there must be at
        /// least two such cards or ids[1] throws.
        /// </summary>
        public static BattleSetting GetFakeData_Demo(int elo)
        {
            var arenaData = ArenaExcelManager.Instance.GetDataByELO(elo);
            int lv = arenaData.arenaLv;
            var mapFilename = ArenaSettingExcelManager.Instance.GetMapFileNameByElo(elo, EBattleConnectionType.Demo);

            BattleSetting bs = new BattleSetting();
            bs.MapName = mapFilename.mapFileName;
            bs.shouldShufflePlayers = true;
            bs.shouldDetermineRandomValue = true;
            bs.gameMode = EGameMode.Local;
            bs.arenaLevel = lv;

            bs.playerInfoList = new List<BattlePlayerInfo>();
            List<int> ids = new List<int>();

            foreach (BaseCardExcelEntity excelEntity in BaseCardExcelManager.Instance.GetList)
            {
                if (excelEntity.cardType == ECardType.Character &&
                    excelEntity.functionalType == ECardFunctionalType.Normal)
                {
                    ids.Add(excelEntity.id);
                }
            }

            RandomGenerator.GetRandomSortList(ids);

            var info1 = BattlePlayerInfo.GetFakeData(ids[0]);
            info1.belongRace = (int) EGodType.Clan_BEAST;
            info1.playerAccountName = "Bot1";
            bs.playerInfoList.Add(info1);
            var info2 = BattlePlayerInfo.GetFakeData(ids[1]);
            info2.belongRace = (int) EGodType.Clan_UNDEAD;
            info2.playerAccountName = "Bot2";
            bs.playerInfoList.Add(info2);

            return bs;
        }
    }
}
