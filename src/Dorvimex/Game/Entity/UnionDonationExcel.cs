/*
 * Loads union donation limits per arena level: a daily donation point cap, plus per-donation
 * limits and request counts for normal and rare cards. Init indexes the rows by arenaLv, keeping
 * the first row for each level. GetEntityByArenaLv returns that row, or null when the level has
 * none.
 */
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class UnionDonationExcelEntity : DataWithID<int>
  {
    public override int ID { get { return this.id; } }
    
    [ProtoMember(1), CSVData("id", Translator = "StringToInt")]
    public int id { get; set; }

    /// <summary>
    /// The lookup key, separate from id. Several rows may share a level, but only the first one is
    /// indexed.
    /// </summary>
    [ProtoMember(10), CSVData("arenaLv", Translator = "StringToInt")]
    public int arenaLv { get; set; }

    [ProtoMember(20), CSVData("dailyDonateLimitPoint", Translator = "StringToInt")]
    public int dailyDonateLimitPoint { get; set; }

    [ProtoMember(30), CSVData("singleDonateLimit_Normal", Translator = "StringToInt")]
    public int singleDonateLimit_Normal { get; set; }

    [ProtoMember(40), CSVData("singleDonateLimit_Rare", Translator = "StringToInt")]
    public int singleDonateLimit_Rare { get; set; }

    [ProtoMember(50), CSVData("singleRequestNumber_Normal", Translator = "StringToInt")]
    public int singleRequestNumber_Normal { get; set; }

    [ProtoMember(60), CSVData("singleRequestNumber_Rare", Translator = "StringToInt")]
    public int singleRequestNumber_Rare { get; set; }
    
    public override string ToString()
    {
      return string.Empty;
    }
  }

  public class UnionDonationExcelManager : DataWithIDManager<UnionDonationExcelEntity, int>
  {
    Dictionary<int, UnionDonationExcelEntity> ArenaLvDic = new Dictionary<int, UnionDonationExcelEntity>();
    
    public static UnionDonationExcelManager Instance = new UnionDonationExcelManager();

    protected override bool Init(bool forceInit = false)
    {
      bool result = base.Init(forceInit);
      // Cleared so that a repeated Init rebuilds the index from the current list.
      this.ArenaLvDic.Clear();
      foreach (UnionDonationExcelEntity entity in this.m_list)
      {
        if (!this.ArenaLvDic.ContainsKey(entity.arenaLv))
        {
          this.ArenaLvDic.Add(entity.arenaLv, entity);
        }
      }
      return result;
    }

    /// <summary>
    /// Matches the level exactly and does not fall back to a nearby level.
    /// </summary>
    public UnionDonationExcelEntity GetEntityByArenaLv(int arenaLv)
    {
      if (ArenaLvDic.ContainsKey(arenaLv))
      {
        return ArenaLvDic[arenaLv];
      }
      return null;
    }
  }
}
