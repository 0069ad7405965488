// Stand-in for Stan's Assets Ultimate Mobile billing, UM_InAppPurchaseManager / UM_InAppProduct (not the real
// asset). The store knows the products the game registers (as the asset's settings list them). Billing answers
// unpaid: every purchase fails, unless a test sets PurchasesSucceedForTests.
using System;
using System.Collections.Generic;
using System.Globalization;
using SA.Common.Pattern;

public class UM_InAppProduct
{
    public UM_InAppProduct(string id, string displayName, string description, float price, string currencyCode)
    {
        this.id = id;
        AndroidId = id;
        DisplayName = displayName;
        Description = description;
        ActualPrice = price;
        CurrencyCode = currencyCode;
    }

    public string id { get; private set; }
    public string AndroidId { get; private set; }
    public string DisplayName { get; private set; }
    public string Title => DisplayName;
    public string Description { get; private set; }
    public string CurrencyCode { get; private set; }
    /// <summary>Price in the currency's unit.</summary>
    public float ActualPrice { get; private set; }
    public string ActualPriceValue => ActualPrice.ToString(CultureInfo.InvariantCulture);
    public long PriceAmountMicros => (long)Math.Round(ActualPrice * 1000000.0);
    /// <summary>The store's price tier: tiers step by one dollar (or 1000 won).</summary>
    public int PriceTier => (int)Math.Ceiling(CurrencyCode == "KRW" ? ActualPrice / 1000f : ActualPrice);
    public string LocalizedPrice => CurrencyCode == "KRW"
        ? "₩" + ActualPrice.ToString("N0", CultureInfo.InvariantCulture)
        : ActualPrice.ToString("0.00", CultureInfo.InvariantCulture) + " " + CurrencyCode;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
    public string TransactionId;
    public string Error;
}

public class UM_InAppPurchaseManager : Singleton<UM_InAppPurchaseManager>
{
    /// <summary>Switch for tests only: when true, purchases succeed; otherwise billing answers unpaid.</summary>
    public static bool PurchasesSucceedForTests;

    public static readonly SA_CallLog Calls = new SA_CallLog("UM_InAppPurchaseManager");

    private readonly List<UM_InAppProduct> _products = new List<UM_InAppProduct>();
    private int _transactions;

    public bool IsConnected { get; private set; }

    /// <summary>Products the store sells, in the order they were registered.</summary>
    public List<UM_InAppProduct> InAppProducts => new List<UM_InAppProduct>(_products);

    public void AddProduct(UM_InAppProduct product)
    {
        _products.RemoveAll(p => p.id == product.id);
        _products.Add(product);
    }

    public UM_InAppProduct GetProduct(string productId) => _products.Find(p => p.id == productId);

    public void Connect(Action<bool> onResult)
    {
        IsConnected = true;
        Calls.Record("Connect");
        onResult?.Invoke(IsConnected);
    }

    public void Purchase(string productId, Action<UM_PurchaseResult> onResult)
    {
        var result = new UM_PurchaseResult { product = GetProduct(productId) };
        if (!IsConnected)
            result.Error = "billing not connected";
        else if (result.product == null)
            result.Error = "unknown product " + productId;
        else if (!PurchasesSucceedForTests)
            result.Error = "payment declined (unpaid)";
        else
        {
            result.isSuccess = true;
            result.TransactionId = "local-" + (++_transactions);
        }
        Calls.Record("Purchase " + productId + (result.isSuccess ? " ok " + result.TransactionId : " failed: " + result.Error));
        onResult?.Invoke(result);
    }
}
