/*
 * Loads multi-step tutorial dialogue, where each row is one step identified by tutorialId and
 * sequence number. Each step holds a speaker side, a portrait, and a name and text fetched from
 * localization. Init groups the steps into idTable by tutorialId, using a SortedDictionary keyed
 * by sequence. GetListOfSingleID therefore returns one tutorial's steps in ascending sequence
 * order.
 */
using System.Timers;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class LargeTutorialExcelEntity : DataWithID<string>
  {
    /// <summary>
    /// A composite key: tutorialId "intro" with sequence 2 gives "intro_2". The step's text is
    /// localized under this same key.
    /// </summary>
    public override string ID { get { return tutorialId + "_" + sequence.ToString(); } }

    [ProtoMember(10), CSVData("tutorialId")]
    public string tutorialId { get; set; }

    [ProtoMember(20), CSVData("sequence", Translator = "StringToInt")]
    public int sequence { get; set; }

    [ProtoMember(30), CSVData("isLeft", Translator = "StringToTFBool")]
    public bool isLeft { get; set; }

    [ProtoMember(40), CSVData("portraitNameId")]
    public string portraitNameId { get; set; }

    private static string s_TutorialNameCategory = "TutorialNameCategory";

    public string portraitName
    {
      get
      {
        return Localizer.GetLocalization(s_TutorialNameCategory, portraitNameId, true);
      }
    }

    [ProtoMember(50), CSVData("portraitPic")]
    public string portraitPic { get; set; }

    private static string s_TutorialContextCategory = "TutorialContextCategory";

    public string context
    {
      get
      {
        // Keyed by the composite ID, so each step has its own text while the speaker name is
        // shared through portraitNameId.
        return Localizer.GetLocalization(s_TutorialContextCategory, ID, true);
      }
    }
  }
  public class LargeTutorialExcelManager : DataWithIDManager<LargeTutorialExcelEntity, string>
  {
    public static LargeTutorialExcelManager Instance = new LargeTutorialExcelManager();

    /// <summary>
    /// Not cleared in Init, so a repeated Init overwrites steps that have the same tutorialId and
    /// sequence.
    /// </summary>
    public Dictionary<string, SortedDictionary<int, LargeTutorialExcelEntity>> idTable = new Dictionary<string, SortedDictionary<int, LargeTutorialExcelEntity>>();
    protected override bool Init(bool forceInit = false)
    {
      bool result = base.Init(forceInit);

      foreach(LargeTutorialExcelEntity entity in this.m_list)
      {
        if (!idTable.ContainsKey(entity.tutorialId))
        {
          idTable.Add(entity.tutorialId, new SortedDictionary<int, LargeTutorialExcelEntity>());
        }
        // If a tutorial lists the same sequence twice, the later row replaces the earlier one.
        idTable[entity.tutorialId][entity.sequence] = entity;
      }
      return result;
    }

    /// <summary>
    /// Builds a new list on each call; an unknown id gives an empty list.
    /// </summary>
    public List<LargeTutorialExcelEntity> GetListOfSingleID(string id)
    {
      List<LargeTutorialExcelEntity> retVal = new List<LargeTutorialExcelEntity>();

      if (idTable.ContainsKey(id))
      {
        foreach (KeyValuePair<int, LargeTutorialExcelEntity> kvp in idTable[id])
        {
          retVal.Add(kvp.Value);
        }  
      }
      return retVal;
    }

  }
}
