/*
 * Defines rows read from CSV tables and serialized with protobuf, plus managers that look those
 * rows up. Each CSVData attribute maps a CSV column to a property, and its Translator names the
 * conversion used. ProtoMember numbers fix the wire order. The chest cycle and chest info managers
 * override Init: the base load fills m_list, and then they copy its rows into their own
 * dictionaries. Their custom lookups therefore return null until Init has run. The #define makes
 * DORVIMEX_DEBUG_LOG visible to conditional code in this file only.
 */
#define DORVIMEX_DEBUG_LOG

using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Data;

using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Core.Libraries;


namespace Dorvimex.Game.Entity
{
    //CHARACTER_CARD_LEVEL_EXCEL
    [ProtoContract]
    public class CharCardLevelExcelEntity : DataWithID<string> 
    {
        /// <summary>
        /// Lazily built caches, created on first read and never cleared. paramList holds the values
        /// as they were at first access, so later changes to Life, AttackIncRatio or
        /// WonderPowerLevel do not appear in it.
        /// </summary>
        private List<string> mParamNameList;
		private List<string> mParamNameListNoLocalization;
        private List<float> mParamList;


        public CharCardLevelExcelEntity()
        {
        }

        public override string ID
        {
            // The composite key joins the two ints with an underscore, e.g. charCardId 12 and
            // cardLevel 3 give "12_3". GetDataByIdLevel builds the same format, so both must
            // change together.
            get { return this.charCardId + "_" + this.cardLevel; }
        }

        [ProtoMember(10)]
        [CSVData("charCardId",Translator="StringToInt")] 
        public int charCardId{get;set;} 


        [ProtoMember(20)]
        [CSVData("cardLevel",Translator="StringToInt")] 
        public int cardLevel{get;set;} 


        [ProtoMember(30)]
        [CSVData("Life",Translator="StringToFloat")] 
        public float Life{get;set;} 


        [ProtoMember(40)]
        [CSVData("AttackIncRatio",Translator="StringToFloat")] 
        public float AttackIncRatio{get;set;} 


        [ProtoMember(50)]
        [CSVData("ActiveSkillID",Translator="StringToInt")] 
        public int ActiveSkillID{get;set;} 


        [ProtoMember(60)]
        [CSVData("ActiveSkillLv",Translator="StringToInt")] 
        public int ActiveSkillLv{get;set;} 


        [ProtoMember(70)]
        [CSVData("PassiveSkillID",Translator="StringToInt")] 
        public int PassiveSkillID{get;set;} 


        [ProtoMember(80)]
        [CSVData("PassiveSkillLv",Translator="StringToInt")] 
        public int PassiveSkillLv{get;set;} 


        [ProtoMember(90)]
        [CSVData("WonderPowerLevel",Translator="StringToInt")] 
        public int WonderPowerLevel{get;set;} 

		/// <summary>
		/// The localization category used to turn attribute keys into display names for
		/// paramNameList.
		/// </summary>
		private static string s_CardAttrNameCategory = "AttrNameCategory";

		public List<string> paramNameList
		{
			get
			{
				if (mParamNameList == null)
				{
					List<string> rArray = new List<string>();

					// Entries are added in the same order as in paramNameListNoLocalization and
					// paramList, so index i in each list refers to the same attribute.
					rArray.Add("Life");
					rArray.Add("AttackIncRatio");
					rArray.Add("WonderPowerLevel");

					mParamNameList = new List<string >();
					foreach (string localName in rArray)
					{
						string localization = Localizer.GetLocalization(s_CardAttrNameCategory, localName, false);
						// When the localizer returns an empty string, the raw key is shown
						// instead. For example, a missing "Life" entry displays as "Life".
						if (localization == string.Empty)
						{
							mParamNameList.Add(localName);
						}
						else
						{
							mParamNameList.Add(localization);
						}
					}
				}
				return mParamNameList;
			}
		}

		/// <summary>
		/// The unlocalized key list, in the same order as paramNameList, so callers can match names
		/// to paramList values by position.
		/// </summary>
		public List<string> paramNameListNoLocalization
		{
			get
			{
				if (mParamNameListNoLocalization == null)
				{
					mParamNameListNoLocalization = new List<string >();

					mParamNameListNoLocalization.Add("Life");
					mParamNameListNoLocalization.Add("AttackIncRatio");
					mParamNameListNoLocalization.Add("WonderPowerLevel");
				}
				return mParamNameListNoLocalization;
			}
		}

		public List<float> paramList
		{
			get
			{
				if (mParamList == null)
				{
					mParamList = new List <float>();

					mParamList.Add(Life);
					mParamList.Add(AttackIncRatio);
					// WonderPowerLevel is an int, so it is cast to fit into the float list
					// alongside the two float stats.
					mParamList.Add((float)WonderPowerLevel);
				}

				return mParamList;
			}
		}

    }

	public class CharCardLevelExcelManager : DataWithIDManager<CharCardLevelExcelEntity, string>
    {
        /// <summary>
        /// Shared instance, created when the type is initialized.
        /// </summary>
        public static CharCardLevelExcelManager Instance = new CharCardLevelExcelManager();

        public CharCardLevelExcelManager()
        {

        }

        /// <summary>
        /// 因現在暫時沒用到流水號所以我們直接用 char id + level 來搜尋
        /// </summary>
        /// <returns>The data by identifier level.</returns>
        /// <param name="id">識別ID</param>
        /// <param name="level">等級</param>
        public CharCardLevelExcelEntity GetDataByIdLevel(int id, int level)
        {
            // Rebuilds the "id_level" key that CharCardLevelExcelEntity.ID produces, e.g. id 12,
            // level 3 looks up "12_3".
            return GetDataByID(id + "_" + level);
        }
    }
    //CHEST_CYCLE_EXCEL
    [ProtoContract]
    public class ChestCycleExcelEntity : DataWithID<int> 
    {
        public ChestCycleExcelEntity()
        {
        }
        public override int ID
        {
            // The key comes straight from the id column.
            get { return this.id; }
        }
        [ProtoMember(1)]
        [CSVData("id",Translator="StringToInt")] 
        public int id{get;set;} 


        [ProtoMember(10)]
        [CSVData("CycleIndex")] 
        public string chestTypeName{get;set;} 

        /// <summary>
        /// Always returns an empty string, so logging this row prints nothing.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }

    public class ChestCycleExcelManager : DataWithIDManager<ChestCycleExcelEntity, int>
    {
        public static ChestCycleExcelManager Instance = new ChestCycleExcelManager();

		/// <summary>
		/// Number of rows with a non-negative ID, set in Init; GetNextChestID uses it as the cycle
		/// length.
		/// </summary>
		private int cycleNum = 0;
		private Dictionary<int ,ChestCycleExcelEntity> IdTable = new Dictionary<int, ChestCycleExcelEntity>();

        public ChestCycleExcelManager()
        {

        }

		protected override bool Init (bool forceInit = false)
		{
			// base.Init runs first so that m_list is filled before it is indexed. Its result is
			// returned unchanged, and indexing runs whatever that result is.
			var flag = base.Init (forceInit);
            foreach (var date in m_list)
            {
                // Rows with negative IDs still go into IdTable but do not count toward the cycle
                // length.
                if (date.ID >= 0)
                {
                    cycleNum++;
                }
				// Assigning through the indexer means a later row with a repeated ID replaces the
				// earlier one instead of throwing.
				IdTable[date.ID] = date;
            }
			return flag;
		}

		/// <summary>
		/// Looks up this manager's own IdTable, and returns null for an unknown id or before Init.
		/// </summary>
		public ChestCycleExcelEntity getDataByID(int id)
		{
			if (IdTable.ContainsKey (id)) {
				return IdTable [id];
			}
			return null;
		}

        public int GetNextChestID(int nowID)
        {
			// Advances and wraps within 0..cycleNum-1, e.g. with cycleNum 5, nowID 4 gives 5 % 5 =
			// 0, and nowID -1 gives 0. For nowID -3 the result -2 is negative, so it is returned
			// without wrapping.
			int next = nowID + 1;
			if (next >= 0) {
				next = next % cycleNum;
			}

			return next;
        }
    }
    //CHEST_INFO_EXCEL
    [ProtoContract]
    public class ChestInfoExcelEntity : DataWithID<string> 
    {
        public ChestInfoExcelEntity()
        {
        }
        public override string ID
        {
            // The key is the type and the level joined with no separator, e.g. chestType "Gold"
            // and lv 2 give "Gold2".
            get { return this.chestType + this.lv.ToString(); }
        }

        [ProtoMember(5)]
        [CSVData("chestType")] 
        public string chestType{get;set;} 


        [ProtoMember(10)]
        [CSVData("lv",Translator="StringToInt")] 
        public int lv{get;set;} 

        [ProtoMember(20)]
        [CSVData("minGold",Translator="StringToInt")] 
        public int minGold{get;set;} 

        [ProtoMember(21)]
        [CSVData("maxGold",Translator="StringToInt")] 
        public int maxGold{get;set;} 

        [ProtoMember(22)]
        [CSVData("minDiamond",Translator="StringToInt")] 
        public int minDiamond{get;set;} 

        [ProtoMember(23)]
        [CSVData("maxDiamond",Translator="StringToInt")] 
        public int maxDiamond{get;set;}

        [ProtoMember(24)]
        [CSVData("diamondChance",Translator="StringToInt")]
        public int diamondChance{get;set;}

        [ProtoMember(30)]
        [CSVData("totalCard",Translator="StringToInt")] 
        public int totalCard{get;set;} 


        [ProtoMember(90)]
        [CSVData("normal_must",Translator="StringToInt")] 
        public int normal_must{get;set;} 

        [ProtoMember(95)]
        [CSVData("rare_must",Translator="StringToInt")] 
        public int rare_must{get;set;}

        [ProtoMember(100)]
        [CSVData("epic_must",Translator="StringToInt")] 
        public int epic_must{get;set;} 


        [ProtoMember(105)]
        [CSVData("legendary_must",Translator="StringToInt")] 
        public int legendary_must{get;set;} 


        [ProtoMember(115)]
        [CSVData("character_must",Translator="StringToInt")] 
        public int character_must{get;set;} 


        [ProtoMember(120)]
        [CSVData("SelectableCards",Translator="StringToInt")] 
        public int numberOfSelectableCard{get;set;} 


        [ProtoMember(130)]
        [CSVData("TotalChangeTime",Translator="StringToInt")] 
        public int totalChangeTime{get;set;}

        /// <summary>
        /// Wraps the input in brackets, e.g. "abc" becomes "[abc]".
        /// </summary>
        public System.Object MyTranslator(string str)
        {
            return "[" + str + "]";
        }
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public override string ToString()
        {
            var debugString = "";
            return debugString;
        }
    }

    public class ChestInfoExcelManager : DataWithIDManager<ChestInfoExcelEntity, string>
    {
        public static ChestInfoExcelManager Instance = new ChestInfoExcelManager();

        /// <summary>
        /// Secondary index keyed by (chestType, lv). Tuple compares by value, so a newly built
        /// tuple with the same parts finds the stored row.
        /// </summary>
        Dictionary<Tuple<string, int>, ChestInfoExcelEntity> TypeTierTable = new Dictionary<Tuple<string, int>, ChestInfoExcelEntity>();

        public ChestInfoExcelManager()
        {
            
        }

        /// <summary>
        /// As in ChestCycleExcelManager, the base load runs first, then every row is indexed; a
        /// repeated type and tier pair keeps the last row.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            var isSuccess = base.Init(forceInit);

            foreach (var item in m_list)
            {
                Tuple<string, int> typeTier = new Tuple<string, int>(item.chestType, item.lv);
                TypeTierTable[typeTier] = item;
            }

            return isSuccess;
        }

        public ChestInfoExcelEntity getDataByTypeTier(string type, int tier)
        {
            Tuple<string, int> typeTier = new Tuple<string, int>(type, tier);
            
            if (TypeTierTable.ContainsKey(typeTier))
            {
                return TypeTierTable[typeTier];
            }
            // A miss is logged as an error and null is returned, so callers must check for null.
            DorvimexLogger.LogError(string.Format("Cannot find chest with type={0}, tier={1}",type,tier));
            return null;
        }

        /// <summary>
        /// Returns the number of distinct type and tier pairs indexed by Init, which can be fewer
        /// than the rows loaded when pairs repeat.
        /// </summary>
        public int DicNum()
        {
            return TypeTierTable.Count;
        }
    }
    //CHEST_MAIN_EXCEL
    [ProtoContract]
    public class ChestMainExcelEntity : DataWithID<string> 
    {
        public ChestMainExcelEntity()
        {
        }
        public override string ID
        {
            // Chest type alone is the key, so each type has one row here.
            get { return this.chestType; }
        }
        [ProtoMember(3)]
        [CSVData("chestType")] 
        public string chestType{get;set;} 


        /// <summary>
        /// The StringToTimeSpan translator converts the requireTime column into a TimeSpan.
        /// </summary>
        [ProtoMember(10)]
        [CSVData("requireTime",Translator="StringToTimeSpan")] 
        public TimeSpan requireTime{get;set;} 


        [ProtoMember(20)]
        [CSVData("closeImageName")] 
        public string closeImageName{get;set;} 


        [ProtoMember(30)]
        [CSVData("openImageName")] 
        public string openImageName{get;set;} 

		private static string s_ChestNameCategory = "ChestNameCategory";

		public string chestName
		{
			get
			{
				// Looked up on every read and not cached, using chestType as the key in the chest
				// name category.
				return Localizer.GetLocalization(s_ChestNameCategory, this.chestType, true);
			}
		}

		[ProtoMember(50)]
		[CSVData("topChestImageName")]
		public string topChestImageName { get; set; }

		[ProtoMember(60)]
		[CSVData("botChestImageName")]
		public string botChestImageName { get; set; }
    }

    public class ChestMainExcelManager : DataWithIDManager<ChestMainExcelEntity, string>
    {
        public static ChestMainExcelManager Instance = new ChestMainExcelManager();

        public ChestMainExcelManager()
        {

        }
    }

    /// <summary>
    /// Unlike the chest and card managers, this one has no static Instance, so callers must create
    /// and hold their own.
    /// </summary>
    public class AssetBundleExcelManager : DataWithIDManager<AssetBundleExcelEntity, string>
    {
        public AssetBundleExcelManager()
        {

        }
    }
    //CONSTANTS2_EXCEL
    [ProtoContract]
    public class ParamExcelEntity : DataWithID<string> 
    {
        public ParamExcelEntity()
        {
        }
        public override string ID
        {
            get { return this.paramId; }
        }
        [ProtoMember(10)]
        [CSVData("paramId")] 
        public string paramId{get;set;} 


        /// <summary>
        /// Kept as raw text; callers convert it to whatever type the parameter needs.
        /// </summary>
        [ProtoMember(20)]
        [CSVData("paramValue")] 
        public string paramValue{get;set;} 

    }

    public class ParamExcelManager : DataWithIDManager<ParamExcelEntity, string>
    {
        public ParamExcelManager()
        {

        }
    }

}
