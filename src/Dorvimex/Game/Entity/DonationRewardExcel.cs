/*
 * Loads the exp, money and donation points granted for donating a card of a given rarity. Init
 * indexes the rows by rarity, keeping the first row seen for each one. GetEntityByRarity returns
 * that row, or null when the rarity has no row.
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
  public class DonationRewardExcelEntity : DataWithID<int>
  {
    public override int ID { get { return this.id; } }
    
    [ProtoMember(1), CSVData("id", Translator = "StringToInt")]
    public int id { get; set; }

    /// <summary>
    /// The cell text is converted into a CardRarityType value by the StringToEnumObject translator.
    /// </summary>
    [ProtoMember(10), CSVData("donateCardRarityType", Translator = "StringToEnumObject", EnumType = typeof(CardRarityType))]
    public CardRarityType donateCardRarityType { get; set; }

    [ProtoMember(20), CSVData("gainExp", Translator = "StringToInt")]
    public int gainExp { get; set; }

    [ProtoMember(30), CSVData("gainMoney", Translator = "StringToInt")]
    public int gainMoney { get; set; }
    
    [ProtoMember(40), CSVData("gainDonationPoint", Translator = "StringToInt")]
    public int gainDonationPoint { get; set; }
    
    public override string ToString()
    {
      return string.Empty;
    }
  }

  public class DonationRewardExcelManager : DataWithIDManager<DonationRewardExcelEntity, int>
  {
    Dictionary<CardRarityType, DonationRewardExcelEntity> RarityDic = new Dictionary<CardRarityType, DonationRewardExcelEntity>();
    
    public static DonationRewardExcelManager Instance = new DonationRewardExcelManager();

    protected override bool Init(bool forceInit = false)
    {
      bool result = base.Init(forceInit);
      // Cleared so that a repeated Init rebuilds the index from the current list.
      this.RarityDic.Clear();
      foreach (DonationRewardExcelEntity entity in this.m_list)
      {
        // The first row per rarity is kept, and later rows with the same rarity are ignored.
        if (!this.RarityDic.ContainsKey(entity.donateCardRarityType))
        {
          this.RarityDic.Add(entity.donateCardRarityType, entity);
        }
      }
      return result;
    }

    public DonationRewardExcelEntity GetEntityByRarity(CardRarityType rarityType)
    {
      if (RarityDic.ContainsKey(rarityType))
      {
        return RarityDic[rarityType];
      }
      return null;
    }
  }
}
