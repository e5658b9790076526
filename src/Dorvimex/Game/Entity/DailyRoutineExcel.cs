/*
 * Loads rows that pair a job class name with a time of day, and Init groups the times by class
 * into ClassSpanTable. The lookups use TimeControl's current time to pick the class's next
 * scheduled time, rolling times already past today over to tomorrow, and to measure how long
 * remains until it. Unknown class names give an empty list or a zero TimeSpan.
 */
using System.Collections.Generic;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Libraries;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class DailyRoutineExcelEntity : DataWithID<int>
  {
    public override int ID { get { return this.id; } }
    
    [ProtoMember(1), CSVData("id", Translator = "StringToInt")]
    public int id { get; set; }

    [ProtoMember(30), CSVData("jobClassName")]
    public string jobClassName { get; set; }

    /// <summary>
    /// An offset from midnight, such as 06:30:00, at which the class's routine is due.
    /// </summary>
    [ProtoMember(40), CSVData("updateTimeSpan", Translator = "StringToTimeSpan")]
    public System.TimeSpan updateTimeSpan { get; set; }
    
    public override string ToString()
    {
      return string.Empty;
    }
  }

  public class DailyRoutineExcelManager : DataWithIDManager<DailyRoutineExcelEntity, int>
  {
    public static DailyRoutineExcelManager Instance = new DailyRoutineExcelManager();

    protected override bool Init(bool forceInit = false)
    {
      bool result = base.Init(forceInit);
      // Cleared first so that a repeated Init does not append the same times again.
      this.ClassSpanTable.Clear();
      foreach (DailyRoutineExcelEntity entity in this.m_list)
      {
        if (!this.ClassSpanTable.ContainsKey(entity.jobClassName))
        {
          this.ClassSpanTable.Add(entity.jobClassName, new List<System.TimeSpan>());
        }
        this.ClassSpanTable[entity.jobClassName].Add(entity.updateTimeSpan);
      }
      return result;
    }

    /// <summary>
    /// Returns the stored list itself, so changes a caller makes show up in later lookups. An
    /// unknown name gets a new empty list.
    /// </summary>
    public List<System.TimeSpan> GetAllTimeSpanByClassName(string className)
    {
      if (this.ClassSpanTable.ContainsKey(className))
      {
        return this.ClassSpanTable[className];
      }
      return new List<System.TimeSpan>();
    }
    Dictionary<string, List<System.TimeSpan>> ClassSpanTable = new Dictionary<string, List<System.TimeSpan>>();

    // 取得最接近现在的时间（考虑明天）
    public System.TimeSpan GetNearestTimeSpanByClassName(string className)
    {
      if (this.ClassSpanTable.ContainsKey(className))
      {
        // A class key is only added together with a time, so index 0 always exists. The first time
        // seeds the running best.
        System.TimeSpan nearestSpan = this.ClassSpanTable[className][0];
        
        foreach (System.TimeSpan span in this.ClassSpanTable[className])
        {
          // Both candidates are placed on today's date, and any that is already past moves to
          // tomorrow before they are compared.
          System.DateTime now = TimeControl.GetNowTime();
          System.DateTime targetTimeA = now.Date + span;
          System.DateTime targetTimeB = now.Date + nearestSpan;
          // 若为负代表今天已过，应该加一天
          if (targetTimeA - now < System.TimeSpan.Zero)
          {
            targetTimeA = targetTimeA.AddDays(1);
          }
          if (targetTimeB - now < System.TimeSpan.Zero)
          {
            targetTimeB = targetTimeB.AddDays(1);
          }
          // 若此span小于最近span，就修改最近span
          if (targetTimeA - now < targetTimeB - now)
          {
            nearestSpan = span;
          }
        }
        return nearestSpan;
      }
      return new System.TimeSpan();
    }

    // 取得距离某一时间还有多久
    public System.TimeSpan GetTimeToNearestTimeSpan(string className)
    {
      if (this.ClassSpanTable.ContainsKey(className))
      { 
        System.TimeSpan nearestSpan = this.GetNearestTimeSpanByClassName(className);
        System.DateTime now = TimeControl.GetNowTime();
        // Keeps only hours, minutes and seconds, so the comparison ignores the date and
        // milliseconds.
        System.TimeSpan nowSpan = new System.TimeSpan(now.Hour, now.Minute, now.Second);
        // 若已经超过此时间则返回 明天距离 + 最近距离
        if (nowSpan > nearestSpan)
        {
          // Example: at 23:00 with a nearest time of 06:00, the result is 24h − 23h + 6h = 7h.
          // When the current time equals nearestSpan exactly, the method falls through and returns
          // zero.
          return new System.TimeSpan(24, 0, 0) - nowSpan + nearestSpan;
        }
        return nearestSpan - nowSpan;
      }
      return new System.TimeSpan();
    }

  }
}
