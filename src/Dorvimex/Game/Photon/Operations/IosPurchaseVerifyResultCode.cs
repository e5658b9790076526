namespace Dorvimex.Game.Photon.Operations
{
    /// <summary>
    /// The answer of the server to the verification of an iOS purchase.
    /// </summary>
    public enum IosPurchaseVerifyResultCode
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
