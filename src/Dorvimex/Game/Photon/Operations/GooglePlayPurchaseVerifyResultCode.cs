namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// The answer of the server to the verification of a Google Play purchase.
    /// </summary>
    public enum GooglePlayPurchaseVerifyResultCode
    {
        /// <summary>
        /// Implicit values: None is 0, the field default, then Success is 1 and NotPaid is 2.
        /// Reordering the members changes these numbers.
        /// </summary>
        None,
        Success,
        NotPaid,
    }
}
