/*
 * Describes one cut-in message and builds its display text. The full constructor looks up the
 * name, icon and numeric parameters in the wonder or card tables, chosen by the cut-in type.
 * GetReplacedContent later fills the content template's placeholders with those values, the caster
 * and receiver names, the level and the configured turn countdown.
 */
using System.Collections.Generic;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using FenleLin;

namespace Dorvimex.Game.Data
{
    [ProtoContract]
    public class CutInData
    {
        [ProtoMember(1)]
        public ECutInType cutInType;
        [ProtoMember(2)]
        public ECutInDisplayType displayType;
        [ProtoMember(3)]
        public string dataId;
        [ProtoMember(4)]
        public int level;
        [ProtoMember(11)]
        public string content;

        [ProtoMember(12)]
        public string name;
        [ProtoMember(13)]
        public string iconName;

        [ProtoMember(14)]
        public List<float> paramList;
        [ProtoMember(15)]
        public List<string> staticParamList;

        /// <summary>
        /// Content starts empty rather than null so GetReplacedContent has a string to call Replace
        /// on. This constructor does not run InitData, so name, icon and parameter lists come only
        /// from assignment or deserialization.
        /// </summary>
        public CutInData()
        {
            content = string.Empty;
        }

        public CutInData(ECutInType cutInType, ECutInDisplayType displayType, string dataId, int level,
            string content)
        {
            this.cutInType = cutInType;
            this.displayType = displayType;
            this.dataId = dataId;
            this.level = level;
            this.content = content;

            InitData(cutInType, dataId, level);
        }

        /// <summary>
        /// Wonder cut-ins are looked up by the string id directly. The five card-based types parse
        /// dataId as an int first, so a non-numeric id throws FormatException there. Any other type
        /// leaves name, icon and both parameter lists null.
        /// </summary>
        private void InitData(ECutInType type, string dataId, int level)
        {
            if (type == ECutInType.Wonder)
            {
                name = WonderExcelManager.Instance.GetDataByID(dataId).wonderName;
                iconName = WonderExcelManager.Instance.GetDataByID(dataId).iconName;
                paramList = WonderLevelExcelManager.Instance.GetDataBy_WonderID_Level(dataId, level).paramList;
            }
            else if (type == ECutInType.God || type == ECutInType.Reaction || type == ECutInType.Ultimate ||
                     type == ECutInType.Card || type == ECutInType.SecretCard)
            {
                name = BaseCardExcelManager.Instance.GetDataByID(int.Parse(dataId)).cardName;
                iconName = BaseCardExcelManager.Instance.GetDataByID(int.Parse(dataId)).imageName;
                paramList = CardLevelExcelManager.Instance.GetDataBy_CardID_Level(int.Parse(dataId), level).paramList;
                staticParamList = BaseCardExcelManager.Instance.GetDataByID(int.Parse(dataId)).staticParamList;
            }
        }

        public string GetReplacedContent(string caster, string receiver, bool isCaster, bool isReceiver)
        {
            string result = content;

            // Uses the ally colour when the flag is set and the enemy colour otherwise; the
            // three-argument Replace receives that colour along with the name.
            string casterBecolor = isCaster ? GameDefinitions.Instance.Ally_Name_Color : GameDefinitions.Instance.Enemy_Name_Color;
            string receiverBecolor = isReceiver ? GameDefinitions.Instance.Ally_Name_Color : GameDefinitions.Instance.Enemy_Name_Color;

            result = result.Replace("{caster}", caster, casterBecolor);
            result = result.Replace("{receiver}", receiver, receiverBecolor);
            // {owner} is filled with the receiver's name and colour.
            result = result.Replace("{owner}", receiver, receiverBecolor);
            // If name is null, the {name} token is removed.
            result = result.Replace("{name}", name);
            result = result.Replace("{level}", level.ToString());
            result = result.Replace("{turn}", GameDefinitions.Instance.REMINDER1_DISPLAY_TURN_COUNTDOWN.ToString());

            if (paramList != null)
            {
                // Tokens are 1-based: with paramList [5, 2.5], {p1} becomes 5 and {p2} becomes 2.5
                // in current-culture formatting. {s1}, {s2} and so on work the same way for
                // staticParamList.
                for (int index = 0; index < paramList.Count; ++index)
                {
                    result = result.Replace("{p" + (index + 1).ToString() + "}",
                        paramList[index].ToString());
                }
            }

            if (staticParamList != null)
            {
                for (int index = 0; index < staticParamList.Count; ++index)
                {
                    result = result.Replace("{s" + (index + 1).ToString() + "}",
                        staticParamList[index]);
                }
            }

            return result;
        }
    }
}
