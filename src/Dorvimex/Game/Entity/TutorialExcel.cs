/*
 * Loads single-step tutorial prompts keyed by tutorialId, holding a portrait picture and an ID for
 * the speaker's name. The speaker name and the prompt text are fetched from localization on each
 * read, keyed by portraitNameId and tutorialId respectively. The manager declares no Instance and
 * no extra lookups.
 */
using System.Timers;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class TutorialExcelEntity : DataWithID<string>
  {
    public override string ID { get { return tutorialId; } }

    [ProtoMember(10), CSVData("tutorialId")]
    public string tutorialId { get; set; }

    [ProtoMember(20), CSVData("portraitNameId")]
    public string portraitNameId { get; set; }

    private static string s_TutorialNameCategory = "TutorialNameCategory";

    public string portraitName
    {
      get
      {
        return Localizer.GetLocalization(s_TutorialNameCategory, portraitNameId, true);
      }
    }

    [ProtoMember(30), CSVData("portraitPic")]
    public string portraitPic { get; set; }

    private static string s_TutorialContextCategory = "TutorialContextCategory";

    public string context
    {
      get
      {
        return Localizer.GetLocalization(s_TutorialContextCategory, tutorialId, true);
      }
    }
  }
  public class TutorialExcelManager : DataWithIDManager<TutorialExcelEntity, string>
  {
  }
}
