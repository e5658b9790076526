/*
 * Defines the wonder row, loaded from CSV and serialized with protobuf, and a singleton manager
 * that looks rows up by id. Name, description and info text are fetched from Localizer on every
 * read. The six parameter labels are localized once and then cached. The description builders join
 * this row with the rows from WonderLevelExcelManager and WonderPowerExcelManager for the same id,
 * multiply their parameters pairwise and write the results into {pN} and {bpN} placeholders. Both
 * managers must have loaded their tables first; otherwise their lookups return null and the plain
 * localized text is used.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;


using System.Collections.Generic;
using FenleLin;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity {
    /// <summary>
    /// 卡片
    /// </summary> 
    [ProtoContract]
    public class WonderExcelEntity : DataWithID<string> {
        /// <summary>
        /// Primary key of the row, read from the wonderID CSV column. ID, every localization key
        /// and both manager lookups go through it.
        /// </summary>
        [ProtoMember(1)]
        [CSVDataAttribute("wonderID")]
        public string id { get; set; }//ID
        public override string ID {
            get { return id; }
        }

        private static string s_WonderNameCategory = "WonderNameCategory";
        /// <summary>
        /// Fetched from Localizer on every read with the row id as key; nothing is stored on the
        /// row.
        /// </summary>
        public string wonderName {
            get {
                return Localizer.GetLocalization(s_WonderNameCategory, id.ToString(), true);
            }
        }

        private static string s_WonderDescCategory = "WonderDescCategory";
        public string wonderDesc {
            get {
				return Localizer.GetLocalization(s_WonderDescCategory, id.ToString(), true);
            }
        }

        private static string s_WonderDescInfoCategory = "WonderInfoDescCategory";
        public string wonderInfoDesc {
            get {
                return Localizer.GetLocalization(s_WonderDescInfoCategory, id.ToString(), true);
            }
        }

        [ProtoMember(10)]
        [CSVDataAttribute("iconName")]
        public string iconName { get; set; }
        [ProtoMember(20)]
        [CSVDataAttribute("textureName")]
        public string textureName { get; set;}

        [ProtoMember(190)]
        [CSVDataAttribute("param1Name")]
        public string param1Name { get; set; }
        [ProtoMember(200)]
        [CSVDataAttribute("param2Name")]
        public string param2Name { get; set; }
        [ProtoMember(210)]
        [CSVDataAttribute("param3Name")]
        public string param3Name { get; set; }
        [ProtoMember(220)]
        [CSVDataAttribute("param4Name")]
        public string param4Name { get; set; }
        [ProtoMember(230)]
        [CSVDataAttribute("param5Name")]
        public string param5Name { get; set; }
        [ProtoMember(240)]
        [CSVDataAttribute("param6Name")]
        public string param6Name { get; set; }

        private static string s_CardAttrNameCategory = "AttrNameCategory"; 
        /// <summary>
        /// Cache for paramNameList. It stays null until the first read; after that, later changes
        /// to param1Name..param6Name are not reflected.
        /// </summary>
        private List<string> mParamNameList;
        public List<string> paramNameList {
            get {
                // Builds the list once, always with six entries in param1..param6 order. A label
                // with no translation, where Localizer returns string.Empty, is kept as its raw
                // param name.
                if (mParamNameList == null) {
                    List<string> attrTypeStrList = new List<string>();
                    attrTypeStrList.Add(param1Name);
                    attrTypeStrList.Add(param2Name);
                    attrTypeStrList.Add(param3Name);
                    attrTypeStrList.Add(param4Name);
                    attrTypeStrList.Add(param5Name);
                    attrTypeStrList.Add(param6Name);

                    mParamNameList = new List<string>();
                    foreach (string s in attrTypeStrList) {
                        string tempS = Localizer.GetLocalization(s_CardAttrNameCategory, s, false);
                        if (tempS == string.Empty) {
                            mParamNameList.Add(s);
                        } else {
                            mParamNameList.Add(tempS);
                        }
                    }
                }

                return mParamNameList;
            }
        }

        public WonderExcelEntity() {
        }

        public override string ToString() {
            return string.Empty;
        }

        /// <summary>
        /// Replaces each {pN} with level param N times power param N, truncated to int, and removes
        /// each {bpN}. Example: level param1 1.5 and power param1 3 give 4.5, written as 4. If
        /// either row is missing, the untranslated placeholders stay and the plain description is
        /// returned.
        /// </summary>
        public string GetDescWithLevel(int level, int power) {
            WonderLevelExcelEntity entity_level = WonderLevelExcelManager.Instance.GetDataBy_WonderID_Level(id, level);
            WonderPowerExcelEntity entity_power = WonderPowerExcelManager.Instance.GetDataBy_WonderID_Power(id, power);
            if (entity_level != null && entity_power != null) {
                string retDesc = (string)wonderDesc.Clone();
                // Both paramList getters return six values, so index i is valid for the power row
                // as well.
                for(int i = 0; i < entity_level.paramList.Count; ++i) {
                    retDesc = retDesc.Replace("{p" + (i + 1) + "}", ((int)(entity_level.paramList[i] * entity_power.paramList[i])).ToString());
                    retDesc = retDesc.Replace("{bp" + (i + 1) + "}", string.Empty);
                }
                return retDesc;
            }
            else {
                return GetDescWithoutLevel();
            }
        }

        /// <summary>
        /// Same substitution as GetDescWithLevel, except that {bpN} becomes the player-adjusted
        /// value in parentheses. Without a player, or without either row, the plain description is
        /// returned.
        /// </summary>
        public string GetDescWithLevelInBattle(int level, int power, PlayerBase player) {
            WonderLevelExcelEntity entity_level = WonderLevelExcelManager.Instance.GetDataBy_WonderID_Level(id, level);
            WonderPowerExcelEntity entity_power = WonderPowerExcelManager.Instance.GetDataBy_WonderID_Power(id, power);
            DamageData damageData = default(DamageData);
            if (player != null) {
                // The player's ratios are read once. With defencePercentage forced to 0, only
                // originValue changes per parameter in the loop below.
                damageData = player.GetAllRatio();
                damageData.defencePercentage = 0;
            }
            if (entity_level != null && entity_power != null && player != null) {
                string retDesc = (string)wonderDesc.Clone();
                for (int i = 0; i < entity_level.paramList.Count; ++i) {
                    retDesc = retDesc.Replace("{p" + (i + 1) + "}", ((int)(entity_level.paramList[i] * entity_power.paramList[i])).ToString());
                    // originValue receives the same truncated product as {pN}, so the bracketed
                    // number is getFinalValue applied to that figure.
                    damageData.originValue = (int)(entity_level.paramList[i] * entity_power.paramList[i]);
                    retDesc = retDesc.Replace("{bp" + (i + 1) + "}", "(" + damageData.getFinalValue() + ")");
                }
                return retDesc;
            }
            else {
                return GetDescWithoutLevel();
            }
        }

        public string GetDescWithoutLevel() {
            return wonderDesc;
        }

        /// <summary>
        /// Builds the info text for all levels of this wonder at one power. {ID} becomes the
        /// localized name, then :lvN markers are stripped and {pN}/{bpN} are filled in.
        /// </summary>
        public string GetInfoDescWithPower(int power) {
            System.Collections.Generic.SortedDictionary<int,WonderLevelExcelEntity> levelExcelDict = WonderLevelExcelManager.Instance.GetLevelTableWithWonderId(this.ID);
            WonderPowerExcelEntity entity_power = WonderPowerExcelManager.Instance.GetDataBy_WonderID_Power(id, power);
            string retInfoDesc = (string)wonderInfoDesc.Clone();
            retInfoDesc = retInfoDesc.Replace("{" + this.ID + "}", wonderName);
            // Without a level table or a power row, only the name substitution is applied; both
            // branches return the same string.
            if (levelExcelDict!=null && entity_power != null) {
                // The level table iterates in ascending level order. Replace substitutes every
                // occurrence, so the lowest level fills all {pN} placeholders and higher levels
                // only remove their own :lvN markers.
                foreach (var pair in levelExcelDict) {
                    for (int i = 0; i < pair.Value.paramList.Count; ++i) {
                        retInfoDesc = retInfoDesc.Replace(":lv"+pair.Key,string.Empty);
                        retInfoDesc = retInfoDesc.Replace("{p" + (i + 1) + "}", ((int)(pair.Value.paramList[i] * entity_power.paramList[i])).ToString());
                        retInfoDesc = retInfoDesc.Replace("{bp" + (i + 1) + "}", string.Empty);
                    }
                }

                return retInfoDesc;
            } else {
                return retInfoDesc;
            }   
        }
    }

    /// <summary>
    /// Singleton table of WonderExcelEntity rows keyed by id. The description builders reach the
    /// level and power tables through those managers' own Instance fields.
    /// </summary>
    public class WonderExcelManager : DataWithIDManager<WonderExcelEntity, string> {

        public static WonderExcelManager Instance = new WonderExcelManager();
     
        public WonderExcelManager() {
        }
    }
}
