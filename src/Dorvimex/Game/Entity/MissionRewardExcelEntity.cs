/*
 * Row for a mission reward: its id and the RewardContent ids parsed from the contentList column by
 * StringToContentList, the translator named on that column.
 */
namespace Dorvimex.Game.Entity
{
    using System.Collections.Generic;
    using Dorvimex.Core.Data;
    using ProtoBuf;
    using Dorvimex.Core.Libraries.CSV;

    /// <summary>
    /// The reward of a mission: a list of RewardContent ids
    /// </summary>
    [ProtoContract]
    public class MissionRewardExcelEntity : DataWithID<string>
    {
        public MissionRewardExcelEntity() { }

        public override string ID { get { return id; } }

        [ProtoMember(1)]
        [CSVData("id")]
        public string id { get; set; }

        /// <summary>
        /// RewardContent ids, written ".id1.id2." in the table
        /// </summary>
        [ProtoMember(10)]
        [CSVData("contentList", Translator = "StringToContentList")]
        public List<string> contentList { get; set; }

        public object StringToContentList(string str)
        {
            List<string> output = new List<string>();
            // Null or empty text gives an empty list, never null.
            if (string.IsNullOrEmpty(str)) {
                return output;
            }

            // Splits on dots, trims spaces and single quotes, drops empty pieces: ".12. 'a' .."
            // gives "12" and "a".
            foreach (string content in str.Split('.')) {
                string trimmed = content.Trim(' ', '\'');
                if (trimmed != string.Empty) {
                    output.Add(trimmed);
                }
            }
            return output;
        }
    }
}
