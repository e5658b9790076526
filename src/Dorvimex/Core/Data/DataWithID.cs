namespace Dorvimex.Core.Data
{
    /// <summary>
    /// A row of a data table, found by its ID.
    /// </summary>
    public abstract class DataWithID<TKey>
    {
        /// <summary>
        /// The ID is the table key. The manager skips rows whose ID is null or whose getter throws.
        /// </summary>
        public abstract TKey ID { get; }
    }
}
