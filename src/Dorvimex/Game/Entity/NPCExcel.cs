/*
 * Loads battle NPC rows holding an ID and an icon name. The display name and description are not
 * stored but fetched from localization on every read, keyed by npcID under the BattleNPCName and
 * BattleNPCDesc categories. The manager adds nothing beyond its shared Instance.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class NPCExcelEntity : DataWithID<string>
  {
    public override string ID { get { return this.npcID; } }

    [ProtoMember(10), CSVData("npcID")]
    public string npcID { get; set; }

    [ProtoMember(20), CSVData("iconName")]
    public string iconName { get; set; }

    public string npcName
    {
      get
      {
        return Localizer.GetLocalization(s_NPCNameCategory, npcID, true);
      }
    }

    public string npcDesc
    {
      get
      {
        return Localizer.GetLocalization(s_NPCDescCategory, npcID, true);
      }
    }

    private static string s_NPCNameCategory = "BattleNPCName";
    private static string s_NPCDescCategory = "BattleNPCDesc";
  }

  public class NPCExcelManager : DataWithIDManager<NPCExcelEntity, string>
  {
    public static NPCExcelManager Instance = new NPCExcelManager();
  }
}
