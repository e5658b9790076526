/*
 * Holds one arena tier per row, keyed by arena level, with gold and ELO bounds, a matchmaking
 * start range, win and loss ratios, per-rarity slot card levels and the allowed wonder types.
 * After base.Init, the manager's Init indexes the rows in m_list by level into LvDataTable. It
 * also records the highest and lowest level, the maxELO of the highest-level row, and the smallest
 * matchmaking start range. The lookup methods read only these fields, so Init must run before any
 * of them. GetDataByELO maps a rating to a tier, and the wonder helpers walk the levels downward
 * to find where a wonder type appears.
 */
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class ArenaExcelEntity : DataWithID<int>
  {
    /// <summary>
    /// The ID is the arena level, so the level also serves as the key in every lookup here.
    /// </summary>
    public override int ID { get { return this.arenaLv; } }

    [ProtoMember(20), CSVData("arenaLv", Translator = "StringToInt")]
    public int arenaLv { get; set; }

    [ProtoMember(30), CSVData("arenaName")]
    public string arenaName { get; set; }

    private static string s_ArenaStyleNameCategory = "ArenaStyleName";
    /// <summary>
    /// Looked up at read time under the ArenaStyleName category, keyed by the level as text; level
    /// 3 uses the key "3".
    /// </summary>
    public string arenaStyleName
    {
      get
      {
        return Localizer.GetLocalization(s_ArenaStyleNameCategory, this.arenaLv.ToString(), true);
      }
    }

    [ProtoMember(50), CSVData("minGold", Translator = "StringToInt")]
    public int minGold { get; set; }

    [ProtoMember(60), CSVData("maxGold", Translator = "StringToInt")]
    public int maxGold { get; set; }

    [ProtoMember(70), CSVData("minELO", Translator = "StringToInt")]
    public int minELO { get; set; }

    [ProtoMember(80), CSVData("maxELO", Translator = "StringToInt")]
    public int maxELO { get; set; }

    [ProtoMember(90), CSVData("matchmakingStartRange", Translator = "StringToInt")]
    public int matchmakingStartRange { get; set; }

    [ProtoMember(100), CSVData("winPlusRatio", Translator = "StringToFloat")]
    public float winPlusRatio { get; set; }

    [ProtoMember(110), CSVData("loseMinusRatio", Translator = "StringToFloat")]
    public float loseMinusRatio { get; set; }

    [ProtoMember(120), CSVData("slotCardLevel", Translator = "StringToIntList")]
    public List<int> slotCardLevel { get; set; }
    /// <summary>
    /// Maps each rarity to a fixed index in slotCardLevel: normal 0, rare 1, epic 2, legendary 3.
    /// The row's list therefore needs four entries in that order. An unlisted rarity is logged and
    /// gets the normal entry.
    /// </summary>
    public int GetSlotCardLevelByRarity(CardRarityType rarity)
    {
      switch (rarity)
      {
        case CardRarityType.normal:
          return slotCardLevel[0];
        case CardRarityType.rare:
          return slotCardLevel[1];
        case CardRarityType.epic:
          return slotCardLevel[2];
        case CardRarityType.legendary:
          return slotCardLevel[3];
        default:
          DorvimexLogger.LogError("Arena excel of slot cards does not contain this rarity: " + rarity);
          return slotCardLevel[0];
      }
    }

    [ProtoMember(130), CSVData("turnTime", Translator = "StringToFloat")]
    public float turnTime { get; set; }

    [ProtoMember(140), CSVData("allowWonderType", Translator = "StringToIntList")]
    public List<int> allowWonderType { get; set; }
    /// <summary>
    /// Keeps only the ints that EWonderType defines, in row order, and logs each undefined value
    /// instead of adding it.
    /// </summary>
    public List<FenleLin.EWonderType> GetAllowWonderType()
    {
      List<FenleLin.EWonderType> WonderTypeList = new List<FenleLin.EWonderType>();
      foreach (int i in this.allowWonderType)
      {
        if (System.Enum.IsDefined(typeof(FenleLin.EWonderType), i))
        {
          WonderTypeList.Add((FenleLin.EWonderType)i);
        }
        else
        {
          DorvimexLogger.LogError("Index not in EWonderType, index=" + i.ToString());
        }
      }
      return WonderTypeList;
    }
  }

  public class ArenaExcelManager : DataWithIDManager<ArenaExcelEntity, int>
  {
    /// <summary>
    /// Maps level to entity and is filled in Init. A later row with the same level replaces an
    /// earlier one.
    /// </summary>
    Dictionary<int, ArenaExcelEntity> LvDataTable = new Dictionary<int, ArenaExcelEntity>();
    
    public static ArenaExcelManager Instance = new ArenaExcelManager();
    private int maxArenaLv;
    private int minArenaLv;
    private int maxRecordELO;
    private int minRange;
    protected override bool Init(bool forceInit = false)
    {
      // Sentinels that the first row always beats. With no rows, maxArenaLv stays -1 and the two
      // minimums stay int.MaxValue.
      this.maxArenaLv = -1;
      this.minArenaLv = int.MaxValue;
      this.minRange = int.MaxValue;
      bool result = base.Init(forceInit);
      foreach (ArenaExcelEntity entity in this.m_list)
      {
        this.LvDataTable[entity.arenaLv] = entity;
        if (entity.arenaLv > this.maxArenaLv)
        {
          this.maxArenaLv = entity.arenaLv;
          // Taken from the highest level's row, not from the largest maxELO in the table.
          this.maxRecordELO = entity.maxELO;
        }
        if (entity.arenaLv < this.minArenaLv)
        {
          this.minArenaLv = entity.arenaLv;
        }
        if (entity.matchmakingStartRange < this.minRange)
        {
          this.minRange = entity.matchmakingStartRange;
        }
      }
      return result;
    }

    /// <summary>
    /// A rating above the top tier's maxELO returns the top tier. Otherwise the method returns the
    /// first row whose inclusive minELO..maxELO range holds the rating, and null if none does.
    /// Example with tier 1 at 0..999 and tier 2 at 1000..1999: a rating of 1000 gives tier 2, and
    /// 5000 gives tier 2 as the top tier.
    /// </summary>
    public ArenaExcelEntity GetDataByELO(int elo)
    {
      if (elo > this.maxRecordELO)
      {
        return this.GetDataByLv(this.maxArenaLv);
      }
      foreach (ArenaExcelEntity entity in this.LvDataTable.Values)
      {
        if (elo >= entity.minELO && elo <= entity.maxELO)
        {
          return entity;
        }
      }
      return null;
    }

    /// <summary>
    /// An unknown level falls back to the first entry the dictionary enumerates rather than
    /// returning null.
    /// </summary>
    public ArenaExcelEntity GetDataByLv(int level) {
      if (this.LvDataTable.ContainsKey(level)) {
        return this.LvDataTable[level];
      }
      return this.LvDataTable.First().Value;
    }

    public int GetMaxLv()
    {
      return this.maxArenaLv;
    }

    public int GetMinLv()
    {
      return this.minArenaLv;
    }

    public int GetMaxRecordELO()
    {
      return this.maxRecordELO;
    }

    public int GetMinRange()
    {
      return this.minRange;
    }

    /// <summary>
    /// Walks down from the top level while each level allows the type and stops at the first level
    /// that doesn't. It returns the lowest level of that unbroken run. Example: a type allowed at
    /// levels 3 to 5 out of 1 to 5 gives 3. If the top level lacks the type, maxArenaLv is
    /// returned. Every level between minArenaLv and maxArenaLv must have a row.
    /// </summary>
    public int GetWonderUnlockLevel(FenleLin.EWonderType type)
    {
      int unlockLv = this.maxArenaLv;
      for (int lv = this.maxArenaLv; lv >= this.minArenaLv; lv--)
      {
        if (this.LvDataTable[lv].allowWonderType.Contains((int)type))
        {
          unlockLv = lv;
        }
        else
        {
          break;
        }
      }
      return unlockLv;
    }

    /// <summary>
    /// Returns the types allowed at lv minus every type allowed at any lower level, which are the
    /// wonders first unlocked at lv. Example: level 1 allows {A} and level 2 allows {A, B}, so
    /// level 2 gives {B}. lv and each lower level down to minArenaLv must have rows.
    /// </summary>
    public List<FenleLin.EWonderType> GetUnlockWonders(int lv)
    {
      List<FenleLin.EWonderType> allUnlockWonders = new List<FenleLin.EWonderType>();
      for (int i = 0; i < this.LvDataTable[lv].allowWonderType.Count; i++)
      {
        allUnlockWonders.Add((FenleLin.EWonderType)this.LvDataTable[lv].allowWonderType[i]);
      }
      for (int preLv = lv - 1; preLv >= this.minArenaLv; preLv--)
      {
        for (int i = 0; i < this.LvDataTable[preLv].allowWonderType.Count; i++)
        {
          FenleLin.EWonderType type = (FenleLin.EWonderType)this.LvDataTable[preLv].allowWonderType[i];
          if (allUnlockWonders.Contains(type))
          {
            allUnlockWonders.Remove(type);
          }
        }
      }
      return allUnlockWonders;
    }


  }
}
