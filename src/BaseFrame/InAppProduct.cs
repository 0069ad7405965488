namespace BaseFrame
{
    /// <summary>A product of the store as the shop shows it.</summary>
    public class InAppProduct
    {
        public InAppProduct(UM_InAppProduct product)
        {
            Id = product.id;
            Title = product.Title;
            LocalizedPrice = product.LocalizedPrice;
            PriceAmount = product.ActualPrice;
            CurrencyCode = product.CurrencyCode;
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
        /// <summary>The price as the store writes it, e.g. "₩1,000".</summary>
        public string LocalizedPrice { get; private set; }
        public float PriceAmount { get; private set; }
        public string CurrencyCode { get; private set; }
    }

    /// <summary>A purchase reported to Facebook app events.</summary>
    public class FBPurchaseParam
    {
        public string productId;
        public float priceAmount;
        public string priceCurrency;
    }

    /// <summary>A local push to schedule: its id (a later one with the same id replaces it), texts and delay.</summary>
    public class LocalPushDesc
    {
        public int PushId;
        public string Title;
        public string Message;
        public int Seconds;
    }
}
