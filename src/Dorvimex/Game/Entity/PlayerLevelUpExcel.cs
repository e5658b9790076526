/*
 * Loads per-player-level data: life and attack ratios, exp required, deck size bounds and the
 * normal mission cap. Init indexes the rows by level, finds the highest level, and derives
 * gainMissionSlotLevel from the mission caps. GetDataByLv returns null for an unknown level, so
 * GetNextLevelDataByLv returns null at the top level.
 */
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class PlayerLevelUpExcelEntity : DataWithID<int>
  {
    public override int ID { get { return this.lv; } }

    [ProtoMember(30), CSVData("lv", Translator = "StringToInt")]
    public int lv { get; set; }
    
    [ProtoMember(32), CSVData("LifeIncRatio", Translator = "StringToFloat")]
    public float LifeIncRatio { get; set; }
    [ProtoMember(34), CSVData("AttackIncRatio", Translator = "StringToFloat")]
    public float AttackIncRatio { get; set; }

    [ProtoMember(40), CSVData("requireExp", Translator = "StringToInt")]
    public int requireExp { get; set; }

    [ProtoMember(50), CSVData("cumulativeExp", Translator = "StringToInt")]
    public int cumulativeExp { get; set; }

    [ProtoMember(60), CSVData("minNumberOfDeck", Translator = "StringToInt")]
    public int minNumberOfDeck { get; set; }

    [ProtoMember(70), CSVData("maxNumberOfDeck", Translator = "StringToInt")]
    public int maxNumberOfDeck { get; set; }

    [ProtoMember(80), CSVData("maxNormalMissionCount", Translator = "StringToInt")]
    public int maxNormalMissionCount { get; set; }
    
    public override string ToString()
    {
      return string.Empty;
    }
  }

  public class PlayerLevelUpExcelManager : DataWithIDManager<PlayerLevelUpExcelEntity, int>
  {
    Dictionary<int, PlayerLevelUpExcelEntity> LvDataTable = new Dictionary<int, PlayerLevelUpExcelEntity>();
    
    public static PlayerLevelUpExcelManager Instance = new PlayerLevelUpExcelManager();

    /// <summary>
    /// Maps each mission slot number to the first level that grants it. Example: caps of 1, 1 and 3
    /// at levels 1 to 3 give {1→1, 2→3, 3→3}.
    /// </summary>
    public Dictionary<int, int> gainMissionSlotLevel = new Dictionary<int, int>();

    private int maxLv;
    protected override bool Init(bool forceInit = false)
    {
      this.maxLv = -1;
      bool result = base.Init(forceInit);
      foreach (PlayerLevelUpExcelEntity entity in this.m_list)
      {
        this.LvDataTable[entity.lv] = entity;
        if (entity.lv > this.maxLv)
        {
          this.maxLv = entity.lv;
        }
      }
      // Reads levels 1 through maxLv via Instance, so every one of those levels needs a row and
      // Init must run on Instance itself.
      this.gainMissionSlotLevel = new Dictionary<int,int>();
      int lastMissionCount = 0;
      for (int i=1; i<=this.maxLv; ++i)
      {
        PlayerLevelUpExcelEntity entity = PlayerLevelUpExcelManager.Instance.GetDataByLv(i);
        // Only a rise in the cap adds slots, numbered from the previous cap plus one up to the new
        // cap.
        if (lastMissionCount < entity.maxNormalMissionCount)
        {
          for (int j=lastMissionCount+1; j <= entity.maxNormalMissionCount;++j)
          {
            this.gainMissionSlotLevel.Add(j, i);
          }
        }
        lastMissionCount = entity.maxNormalMissionCount;
      }
      return result;
    }

    public PlayerLevelUpExcelEntity GetDataByLv(int level) {
      if (this.LvDataTable.ContainsKey(level)) {
        return this.LvDataTable[level];
      }
      return null;
    }

    public PlayerLevelUpExcelEntity GetNextLevelDataByLv(int level) {
      return this.GetDataByLv(level+1);
    }

    public int GetMaxLv()
    {
      return this.maxLv;
    }


  }
}
