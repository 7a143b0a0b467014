// Stand-ins for the mobile plug-ins: Ultimate Mobile (UM_*, SA_Singleton), Android billing,
// ads (UnityEngine.Advertisements, GoogleMobileAd), Fabric.Answers, GoogleAnalytics, and the
// namespaces the files import (UnionAssets.FLE, UM_Example, UM_ExampleScene).
// No store, ad network, game service or analytics is reached: the store is connected but unpaid
// (it holds no purchase unless a test adds one, and every purchase flow fails), ads are never
// ready, the game service signs in when asked to connect (it holds the sign-in, nothing else),
// and achievement, share and analytics calls only print what they were asked.
using System;
using System.Collections.Generic;

// Stands in for the plug-ins' singleton base: one instance, created on first use.
public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
    private static T s_instance;

    public static T Instance
    {
        get { return s_instance ?? (s_instance = new T()); }
    }
}

// Stands in for Ultimate Mobile's cross-platform store: connects, knows no catalogue, sells nothing.
public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    // The result code of a purchase flow that ended without payment.
    private const int NotPaid = 1;

    public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
    public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

    private readonly List<UM_InAppProduct> m_products = new List<UM_InAppProduct>();

    public bool IsInited { get; private set; }

    // The products known to the store: only those a test added a purchase of.
    public List<UM_InAppProduct> InAppProducts
    {
        get { return m_products; }
    }

    /// <summary>
    /// Test hook: the store then holds a purchase of sku (and knows the product), as if paid.
    /// </summary>
    public static void AddPurchaseForTest(string sku)
    {
        if (Instance.GetProductById(sku) == null)
        {
            Instance.m_products.Add(new UM_InAppProduct(sku));
        }
        AndroidInAppPurchaseManager.Instance.Inventory.Purchases.Add(new GooglePurchaseTemplate { SKU = sku, orderId = "TEST-ORDER." + sku, signature = "TEST-SIGNATURE" });
    }

    public void Init()
    {
        Console.WriteLine("UM_InAppPurchaseManager.Init: billing connected (no purchases)");
        IsInited = true;
        OnBillingConnectFinishedAction?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
    }

    public UM_InAppProduct GetProductById(string id)
    {
        return m_products.Find(p => p.id == id);
    }

    public bool IsProductPurchased(string id)
    {
        return AndroidInAppPurchaseManager.Instance.Inventory.Purchases.Exists(p => p.SKU == id);
    }

    public void Purchase(string id)
    {
        Console.WriteLine("UM_InAppPurchaseManager.Purchase " + id + ": not paid");
        UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = false, product = GetProductById(id) ?? new UM_InAppProduct(id), ResponceCode = NotPaid };
        OnPurchaseFlowFinishedAction?.Invoke(result);
    }

    public void RestorePurchases()
    {
        Console.WriteLine("UM_InAppPurchaseManager.RestorePurchases: nothing to restore");
    }
}

// Stands in for Ultimate Mobile's store product (price data as the store would report it).
public class UM_InAppProduct
{
    public string id;
    public string LocalizedPrice = "";
    public float ActualPriceValue;
    public string CurrencyCode = "";
    public GoogleProductTemplate AndroidTemplate;

    public UM_InAppProduct(string productId)
    {
        id = productId;
        AndroidTemplate = new GoogleProductTemplate { SKU = productId };
    }
}

// Stands in for Ultimate Mobile's purchase flow result.
public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
    public GooglePurchaseTemplate Google_PurchaseInfo;
    public int ResponceCode;
}

// Stands in for Ultimate Mobile's billing connection result.
public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

// Stands in for the Android (Google Play) billing manager: its inventory and consumption.
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
    private readonly AndroidInventory m_inventory = new AndroidInventory();

    public AndroidInventory Inventory
    {
        get { return m_inventory; }
    }

    public void Consume(string sku)
    {
        Console.WriteLine("AndroidInAppPurchaseManager.Consume " + sku);
        m_inventory.Purchases.RemoveAll(p => p.SKU == sku);
    }
}

// Stands in for the Android billing inventory (the purchases the store holds).
public class AndroidInventory
{
    private readonly List<GooglePurchaseTemplate> m_purchases = new List<GooglePurchaseTemplate>();

    public List<GooglePurchaseTemplate> Purchases
    {
        get { return m_purchases; }
    }
}

// Stands in for an Android billing purchase record.
public class GooglePurchaseTemplate
{
    public string SKU;
    public string orderId;
    public string signature;
}

// Stands in for an Android billing product record.
public class GoogleProductTemplate
{
    public string SKU;
}

// Stands in for Ultimate Mobile's game service (sign-in, achievements): Connect signs in.
public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        Console.WriteLine("UM_GameServiceManager.Connect: signed in");
    }

    public void ShowAchievementsUI()
    {
        Console.WriteLine("UM_GameServiceManager.ShowAchievementsUI");
    }

    public void UnlockAchievement(string id)
    {
        Console.WriteLine("UM_GameServiceManager.UnlockAchievement " + id);
    }
}

// Stands in for Ultimate Mobile's social sharing.
public static class UM_ShareUtility
{
    public static void FacebookShare(string message)
    {
        Console.WriteLine("UM_ShareUtility.FacebookShare " + message);
    }

    public static void ShareMedia(string caption, string message, UnityEngine.Texture2D texture)
    {
        Console.WriteLine("UM_ShareUtility.ShareMedia " + caption + " " + message);
    }
}

// Stands in for Ultimate Mobile's ad manager.
public static class UM_AdManager
{
    public static void ShowInterstitialAd()
    {
        Console.WriteLine("UM_AdManager.ShowInterstitialAd: no ad network");
    }
}

// Stands in for the Google Mobile Ads plug-in: no interstitial is ever loaded.
public static class GoogleMobileAd
{
    public static bool IsInterstitialReady
    {
        get { return false; }
    }
}

namespace UnityEngine.Advertisements
{
    // Stands in for Unity Ads: unsupported, never ready, never rewards.
    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return false; }
        }

        public static bool IsReady(string placementId = null)
        {
            return false;
        }

        // Nothing is shown; a caller's result callback hears Failed, so no reward is given.
        public static void Show(string placementId = null, ShowOptions options = null)
        {
            System.Console.WriteLine("Advertisement.Show " + placementId + ": no ad");
            options?.resultCallback?.Invoke(ShowResult.Failed);
        }
    }

    // Stands in for Unity Ads' show options: only the result callback.
    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback;
    }

    // Stands in for Unity Ads' show result.
    public enum ShowResult
    {
        Failed,
        Finished,
    }
}

namespace Fabric.Answers
{
    // Stands in for Fabric Answers analytics: prints the logged event.
    public static class Answers
    {
        public static void LogLogin(string method, bool success)
        {
            System.Console.WriteLine("Answers.LogLogin " + method + " " + success);
        }

        public static void LogShare(string method)
        {
            System.Console.WriteLine("Answers.LogShare " + method);
        }

        public static void LogPurchase(decimal price, string currency, bool success, string itemName, string itemType, string itemId, System.Collections.Generic.Dictionary<string, object> customAttributes)
        {
            System.Console.WriteLine("Answers.LogPurchase " + itemId + " " + price + " " + currency + " " + success);
        }
    }
}

namespace GoogleAnalytics
{
    // Stands in for the Google Analytics client: prints the event hit.
    public static class Client
    {
        public static void SendEventHit(string category, string action, string label, int value, bool nonInteraction = false)
        {
            System.Console.WriteLine("GoogleAnalytics " + category + "/" + action + "/" + label + " " + value);
        }
    }
}

namespace UnionAssets.FLE
{
    // Placeholder: the plug-in namespace is imported, nothing in it is used.
    public static class FleNamespace
    {
    }
}

namespace UM_Example
{
    // Placeholder: the plug-in's example namespace is imported, nothing in it is used.
    public static class UM_ExampleNamespace
    {
    }
}

namespace UM_ExampleScene
{
    // Placeholder: the plug-in's example namespace is imported, nothing in it is used.
    public static class UM_ExampleSceneNamespace
    {
    }
}
