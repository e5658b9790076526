/*
 * Describes one card read from a CSV row and serialized with protobuf-net, keyed by its integer
 * card ID. The display name and description are not stored; each read looks them up in the
 * localization table by ID. A level-specific description fetches that card's level row from
 * CardLevelExcelManager.Instance and puts its six numbers into placeholders, with an optional
 * battle-adjusted figure taken from a PlayerBase. Parameter names are localized once and cached,
 * while the static range and target parameters are rebuilt as parallel collections on every read.
 */
using System;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;
using FenleLin;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class BaseCardExcelEntity : DataWithID<Int32>
    {
        #region 构造器
        public BaseCardExcelEntity()
        {
        }
        #endregion

        /// <summary>
        /// Localization categories. Names and descriptions use the card ID as the key, and
        /// parameter names use the raw param name as the key.
        /// </summary>
        private static string s_CardNameCategory = "CardNameCategory";
        private  static string s_CardDescCategory = "CardDescCategory";
        private static string s_CardAttrNameCategory = "AttrNameCategory";

        #region 属性方法
        public override int ID
        {
            get
            {
                return id;
            }
        }


        /// <summary>
        /// The ProtoMember numbers are the serialized field tags, so changing one makes data
        /// serialized earlier read into the wrong member or not at all. CSVData names the column
        /// that each value is read from.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        [CSVData("cardID", Translator = "StringToInt")]
        public Int32 id { get; set; }


        /// <summary>
        /// Localized on every access with the ID as the text key, so card 1001 reads key "1001"
        /// from CardNameCategory; nothing is cached.
        /// </summary>
        public string cardName
        {
            get
            {
                return Localizer.GetLocalization(s_CardNameCategory, id.ToString());
            }
        }

        public string cardDesc
        {
            get
            {
                return Localizer.GetLocalization(s_CardDescCategory, this.id.ToString());
            }
        }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("rarityType", Translator = "StringToEnumObject", EnumType = typeof(CardRarityType))]
        public CardRarityType rarityType { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("requiredArenaLevel", Translator = "StringToInt")]
        public Int32 requiredArenaLevel { get; set; }

        [ProtoBuf.ProtoMember(100)]
        [CSVData("cardFunctionID")]
        public String cardFunctionID { get; set; }

        [ProtoBuf.ProtoMember(110)]
        [CSVData("cardType", Translator = "StringToEnumObject", EnumType = typeof(ECardType))]
        public ECardType cardType { get; set; }

        [ProtoBuf.ProtoMember(115)]
        [CSVData("cardFuncType", Translator = "StringToEnumObject", EnumType = typeof(ECardFuncType))]
        public ECardFuncType cardFuncType { get; set; }

        [ProtoBuf.ProtoMember(120)]
        [CSVData("distanceRule", Translator = "StringToEnumObject", EnumType = typeof(EDistanceRule))]
        public EDistanceRule distanceRule { get; set; }

        [ProtoBuf.ProtoMember(130)]
        [CSVData("distance", Translator = "StringToInt")]
        public Int32 distance { get; set; }

        [ProtoBuf.ProtoMember(140)]
        [CSVData("targetType", Translator = "StringToEnumObject", EnumType = typeof(EBattleTargetType))]
        public EBattleTargetType targetType { get; set; }

        [ProtoBuf.ProtoMember(150)]
        [CSVData("areaRule", Translator = "StringToEnumObject", EnumType = typeof(EDistanceRule))]
        public EDistanceRule areaRule { get; set; }

        [ProtoBuf.ProtoMember(160)]
        [CSVData("areaDistance", Translator = "StringToInt")]
        public Int32 areaDistance { get; set; }

        [ProtoBuf.ProtoMember(170)]
        [CSVData("functionalType", Translator = "StringToEnumObject", EnumType = typeof(ECardFunctionalType))]
        public ECardFunctionalType functionalType { get; set; }

        [ProtoBuf.ProtoMember(180)]
        [CSVData("imageName")]
        public String imageName { get; set; }

        [ProtoBuf.ProtoMember(185)]
        [CSVData("voiceName")]
        public String voiceName { get; set; }

        [ProtoBuf.ProtoMember(190)]
        [CSVData("param1Name")]
        public String param1Name { get; set; }

        [ProtoBuf.ProtoMember(200)]
        [CSVData("param2Name")]
        public String param2Name { get; set; }

        [ProtoBuf.ProtoMember(210)]
        [CSVData("param3Name")]
        public String param3Name { get; set; }

        [ProtoBuf.ProtoMember(220)]
        [CSVData("param4Name")]
        public String param4Name { get; set; }

        [ProtoBuf.ProtoMember(230)]
        [CSVData("param5Name")]
        public String param5Name { get; set; }

        [ProtoBuf.ProtoMember(240)]
        [CSVData("param6Name")]
        public String param6Name { get; set; }

        /// <summary>
        /// Cache for paramNameList. Once filled it is never reset, so later edits to the paramXName
        /// properties do not show up in it.
        /// </summary>
        private List<string> mParamNameList;

        /// <summary>
        /// Always holds six entries in param1..param6 order, matching the six values of
        /// CardLevelExcelEntity.paramList. Each raw name is looked up in AttrNameCategory with
        /// error logging off. When the lookup returns an empty string, the raw name is kept
        /// instead, so a param1Name of "atk" with no text for that key leaves entry 0 as "atk".
        /// </summary>
        public List<string> paramNameList {
            get
            {
                if (mParamNameList == null)
                {
                    List<string> oldParamName = new List<string> { param1Name, param2Name, param3Name, param4Name, param5Name, param6Name};
                    mParamNameList = new List<string> { };
                    foreach (var paramName in oldParamName)
                    {
                        var newName= Localizer.GetLocalization(s_CardAttrNameCategory, paramName, isShowErrorLog: false);
                        if(newName == string.Empty)
                        {
                            mParamNameList.Add(paramName);
                        }
                        else
                        {
                            mParamNameList.Add(newName);
                        }
                    }
                }
                return mParamNameList;
            }
        }

        private List<string> mParamNameListNoLocalization;
        /// <summary>
        /// Holds the same six raw names without any lookup and is cached on first access, like
        /// paramNameList.
        /// </summary>
        public List<string> paramNameListNoLocalization
        {
            get
            {
                if (mParamNameListNoLocalization == null)
                {
                    mParamNameListNoLocalization = new List<string>();
                    mParamNameListNoLocalization.Add(this.param1Name);
                    mParamNameListNoLocalization.Add(this.param2Name);
                    mParamNameListNoLocalization.Add(this.param3Name);
                    mParamNameListNoLocalization.Add(this.param4Name);
                    mParamNameListNoLocalization.Add(this.param5Name);
                    mParamNameListNoLocalization.Add(this.param6Name);
                }
                return mParamNameListNoLocalization;
            }
        }

        /// <summary>
        /// Built fresh on each read. The keys are the property names and the values are their
        /// ToString forms, so enums give member names and a distance of 3 gives "3". The five keys
        /// are fixed, so Add never meets a duplicate.
        /// </summary>
        public Dictionary<string,string> staticParamDic
        {
            get
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("distanceRule", this.distanceRule.ToString());
                dic.Add("distance", this.distance.ToString());
                dic.Add("targetType", this.targetType.ToString());
                dic.Add("areaRule", this.areaRule.ToString());
                dic.Add("areaDistance", this.areaDistance.ToString());

                return dic;
            } 
        }

        /// <summary>
        /// Holds the same five values as staticParamDic in the same order, so index i here pairs
        /// with index i of staticParamNameList.
        /// </summary>
        public List<string> staticParamList
        {
            get
            {
                List<string> paramList = new List<string>();
                paramList.Add(this.distanceRule.ToString());
                paramList.Add(this.distance.ToString());
                paramList.Add(this.targetType.ToString());
                paramList.Add(this.areaRule.ToString());
                paramList.Add(this.areaDistance.ToString());

                return paramList;
            }
        }

        /// <summary>
        /// Gives the names for staticParamList, position for position. Adding a parameter means
        /// adding it to all three members at the same position.
        /// </summary>
        public List<string> staticParamNameList
        {
            get
            {
                List<string> paramList = new List<string>();
                paramList.Add("distanceRule");
                paramList.Add("distance");
                paramList.Add("targetType");
                paramList.Add("areaRule");
                paramList.Add("areaDistance");

                return paramList;
            }
        }


        #endregion

        /// <summary>
        /// Returns an empty string, so logging a card prints nothing about it.
        /// </summary>
        public override string ToString()
        {
            return String.Empty;
        }

        /// <summary>
        /// 根据卡牌等级获取对于等级的卡牌描述
        /// </summary>
        public string GetDescWithLevel(int level)
        {
            // Level rows are indexed by card ID and level. A missing row falls back to the raw
            // description with its placeholders left in.
            CardLevelExcelEntity cardLevel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(id, level);
            if (cardLevel != null)
            {
                // Replace returns a new string each time, so cardDesc itself is never changed. For
                // i from 0 to 5, {p(i+1)} becomes the level value and {bp(i+1)} is removed. With
                // param1 = 12.5, "Deal {p1}{bp1} damage" becomes "Deal 12.5 damage".
                string tempDesc = (string)this.cardDesc.Clone();
                for (int i = 0; i < cardLevel.paramList.Count; i++)
                {
                    tempDesc = tempDesc.Replace("{p" + (i + 1).ToString() + "}", cardLevel.paramList[i].ToString());
                    tempDesc = tempDesc.Replace("{bp" + (i + 1).ToString() + "}", string.Empty);
                }
                return tempDesc;
            }
            else
            {
                return this.GetDescWithoutLevel();
            }
        }

        public string GetDescWithLevelInBattle(int level,PlayerBase player)
        {
            // Stays at its default when player is null; that case still returns the raw
            // description below.
            DamageData damageData = default(DamageData);
            if (player != null)
            {
                damageData = player.GetAllRatio();
                // The figures below are computed with defencePercentage at 0, whatever GetAllRatio
                // returned for it.
                damageData.defencePercentage = 0;
            }

            CardLevelExcelEntity cardLevel = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(id, level);
            // Needs both a level row and a player; if either is missing, the raw description is
            // returned.
            if (cardLevel != null && player != null)
            {
                string tempDesc = (string)this.cardDesc.Clone();
                for (int i = 0; i < cardLevel.paramList.Count; i++)
                {
                    tempDesc = tempDesc.Replace("{p" + (i + 1).ToString() + "}", cardLevel.paramList[i].ToString());
                    // The cast truncates toward zero. A level value of 12.7 shows as "12.7" for
                    // {p1} but is fed to getFinalValue as 12, and that result replaces {bp1} in
                    // parentheses.
                    damageData.originValue = (int)cardLevel.paramList[i];
                    tempDesc = tempDesc.Replace("{bp" + (i + 1).ToString() +"}", "("+ damageData.getFinalValue() +")");
                }
                return tempDesc;
            }
            else
            {
                return this.GetDescWithoutLevel();
            }
        }

        /// <summary>
        /// 获取卡牌原始描述
        /// </summary>
        public string GetDescWithoutLevel()
        {
            // Returns the plain localized description, placeholders included.
            return this.cardDesc;
        }
    }
}
