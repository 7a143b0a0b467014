namespace Utils
{
    /// <summary>
    /// A store purchase as InAppBilling hands it to the reception: product, order and signature.
    /// </summary>
    public class InAppTransaction
    {
        public bool success;
        public string productId;
        public string signature;
        public string orderId;
    }
}
