/*
 * A sample table showing the pattern: a string-keyed entity whose MyValue column is read through a
 * translator method named in CSVData. Init adds a second index for IDs that start with "id",
 * stripping that text and parsing the rest as an int. For example, "id12" can then be found with
 * getDataByIntID(12).
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using System;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class SampleExcelEntity : DataWithID<string>
  {
    public override string ID { get { return this.id; } }

    [ProtoMember(10), CSVData("id")]
    public string id { get; set; }

    [ProtoMember(20), CSVData("intValue", Translator = "StringToInt")]
    public int intValue { get; set; }

    [ProtoMember(30), CSVData("MyValue", Translator = "MyTranslator")]
    public string MyValue { get; set; }

    /// <summary>
    /// Named by MyValue's CSVData attribute; it wraps the cell text in brackets, so "abc" becomes
    /// "[abc]".
    /// </summary>
    public object MyTranslator(string str)
    {
      return "[" + str + "]";
    }

    public override string ToString()
    {
      return string.Format("[SampleExcelEntity] : id={0},intValue={1},MyValue={2}", this.id, this.intValue.ToString(), this.MyValue);
    }

  }

  public class SampleExcelManager : DataWithIDManager<SampleExcelEntity, string>
  {
    public static SampleExcelManager Instance = new SampleExcelManager();
    
    Dictionary<int, SampleExcelEntity> intIdTable = new Dictionary<int, SampleExcelEntity>();
    
    protected override bool Init(bool forceInit = false)
    {
      bool result = base.Init(forceInit);
      foreach (SampleExcelEntity entity in this.m_list)
      {
        if (entity.id.StartsWith("id"))
        {
          // Replace removes every occurrence of "id", not just the prefix. Convert.ToInt32 throws
          // when what remains is not an integer.
          string id = entity.id.Replace("id", System.String.Empty);
          int intId = Convert.ToInt32(id);
          intIdTable[intId] = entity;
        }
      }
      return result;
    }
    
    /// <summary>
    /// Returns null when no row mapped to this number.
    /// </summary>
    public SampleExcelEntity getDataByIntID(int id)
    {
      if (intIdTable.ContainsKey(id))
      {
        return intIdTable[id];
      }
      return null;
    }
  }
}
