/*
 * Table row for one asset bundle, read from the bundleName column and keyed by that same name.
 */
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// An asset bundle
    /// </summary>
    [ProtoContract]
    public class AssetBundleExcelEntity : DataWithID<string>
    {
        public AssetBundleExcelEntity()
        {
        }

        /// <summary>
        /// The ID and bundleName are the same value, so rows are looked up by bundle name.
        /// </summary>
        public override string ID
        {
            get { return this.bundleName; }
        }

        [ProtoMember(10)]
        [CSVData("bundleName")]
        public string bundleName { get; set; }
    }
}
