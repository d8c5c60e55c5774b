/*
 * Wraps Unity IAP for the game's store. The static constructor maps each Character to a generic
 * product ID, and Start sets up purchasing once, since the controller and extension provider are
 * static and shared. BuyProduct turns a Character into an ID and starts an asynchronous purchase.
 * The store answers through ProcessPurchase or OnPurchaseFailed, which map the ID back to a
 * Character, raise PurchaseProcessEnded and, on success, unlock through StoreManager. A static
 * flag, set only while an Apple restore runs, decides whether a processed purchase shows the
 * restore popup or goes to analytics as a new sale.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

/// <summary>
/// Outcome passed to PurchaseProcessEnded subscribers, separate from the PurchaseProcessingResult
/// returned to Unity IAP.
/// </summary>
public enum PurchaseProcessResult { Success, Fail }

public class UnityIAPManager : MonoBehaviour, IStoreListener {

    /// <summary>
    /// Null until OnInitialized assigns both; being static, they are shared by every instance and
    /// kept after the first setup.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public GameObject restorePopup;
    public Camera uiCamera;

    /// <summary>
    /// Generic product IDs, assigned in the static constructor. They are the IDs the builder
    /// registers, the values in _productDictionary and the strings ProcessPurchase and
    /// OnPurchaseFailed compare against, so they must stay unique.
    /// </summary>
    public static string kSkeletonDrakkar; 
    public static string kSpaceGriffin; 
    public static string KNarwhalRider; 
    public static string kSvenSurfer; 
    public static string kJetmundJetskier; 
    public static string kBundle1 = "6 In 1 Bundle";
    public static string kExtraLevel = "Extra Level - Inside The Serpent";
    public static string kRemoveAds = "Remove Ads";
    /// <summary>
    /// Store-specific IDs for the App Store and Google Play, paired with the generic IDs in
    /// InitializePurchasing.
    /// </summary>
    private static string kSkeletonDrakkarApple = "Skeletondrakkar";
    private static string kSpaceGriffinApple = "Spacegriffin";
    private static string kNarwhalRiderApple = "Nordhildenarwhal";
    private static string kSvenSurferApple = "Sventhesurfer";
    private static string kJetmundJetskierApple = "Jetmundjetski";
    private static string kBundle1Apple = "Bundle1";
    private static string kExtraLevelApple = "Serpentlevel";
    private static string kSkeletonDrakkarAndroid = "skeleton_drakkar";
    private static string kSpaceGriffinAndroid =  "space_griffin";
    private static string kNarwhalRiderAndroid =  "nordhilde_narwhal_rider";
    private static string kSvenSurferAndroid =  "sven_surfer";
    private static string kJetmundJetskierAndroid =  "jetmund_jetskier";
    private static string kBundle1Android = "bundle_1";
    private static string kExtraLevelAndroid = "serpent_level";
    /// <summary>
    /// Remove Ads has only a Google Play ID, so it is registered for that store alone.
    /// </summary>
    private static string kRemoveAdsAndroid = "remove_ads";

    /// <summary>
    /// Raised once per purchase result. It is invoked without a null check, so a subscriber must be
    /// attached before any result arrives or the call throws NullReferenceException.
    /// </summary>
    internal delegate void PurchaseHandler(Character character, PurchaseProcessResult result);
    internal static event PurchaseHandler PurchaseProcessEnded;

    public decimal Price { get; set; }

    /// <summary>
    /// True only while an Apple restore runs: set in RestorePurchases, and cleared in its
    /// completion callback and by every BuyProduct call. ProcessPurchase reads it to choose between
    /// the restore popup and purchase analytics.
    /// </summary>
    private static bool _gotHereThroughRestore = false;
    /// <summary>
    /// Cached in Start from active objects only; BuyProductID re-enables them when a purchase
    /// cannot begin.
    /// </summary>
    private static ButtonTouchHandler[] _buttonTouchHandlers;

    /// <summary>
    /// Character to generic ID, read only by GetPrice.
    /// </summary>
    static Dictionary<Character, string> _productDictionary;

    /// <summary>
    /// Runs once before any static member is used, so the ID strings and the dictionary are ready
    /// even before Start. Dictionary.Add throws on a repeated key, so each Character may appear
    /// once.
    /// </summary>
    static UnityIAPManager()
    {

        kSkeletonDrakkar = "Skeleton Drakkar";
        kSpaceGriffin = "Space Griffin";
        KNarwhalRider = "Nordhilde The Narwhal Rider";
        kSvenSurfer = "Sven The Surfer";
        kJetmundJetskier = "Jetmund The Jet Skier";

        _productDictionary = new Dictionary<Character, string>();
        _productDictionary.Add(Character.SkeletonDrakkar, kSkeletonDrakkar);
        _productDictionary.Add(Character.SpaceGriffin, kSpaceGriffin);
        _productDictionary.Add(Character.NarwhalRider, KNarwhalRider);
        _productDictionary.Add(Character.SvenSurfer, kSvenSurfer);
        _productDictionary.Add(Character.JetmundJetskier, kJetmundJetskier);
        _productDictionary.Add(Character.Bundle1, kBundle1);
        _productDictionary.Add(Character.MidgardSerpent, kExtraLevel);
        _productDictionary.Add(Character.RemoveAds, kRemoveAds);

    }

    // Use this for initialization
    void Start () {

        // Because the controller is static, an instance created after a successful setup skips
        // this; after a failed setup, a new instance tries again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

        _buttonTouchHandlers = FindObjectsOfType<ButtonTouchHandler>();
    }

    /// <summary>
    /// All eight products are NonConsumable, each registered under its generic ID with one ID per
    /// store. Calling again after success returns at once.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add products using the builder method, giving the productID and type of product.
        builder.AddProduct(kSkeletonDrakkar, ProductType.NonConsumable, new IDs
        {
           {kSkeletonDrakkarApple, AppleAppStore.Name },
            {kSkeletonDrakkarAndroid, GooglePlay.Name },
        });
        builder.AddProduct(kSpaceGriffin, ProductType.NonConsumable, new IDs
        {
           {kSpaceGriffinApple, AppleAppStore.Name },
            {kSpaceGriffinAndroid, GooglePlay.Name },
        });
        builder.AddProduct(KNarwhalRider, ProductType.NonConsumable, new IDs
        {
           {kNarwhalRiderApple, AppleAppStore.Name },
            {kNarwhalRiderAndroid, GooglePlay.Name },
        });
        builder.AddProduct(kSvenSurfer, ProductType.NonConsumable, new IDs
        {
           {kSvenSurferApple, AppleAppStore.Name },
            {kSvenSurferAndroid, GooglePlay.Name },
        });
        builder.AddProduct(kJetmundJetskier, ProductType.NonConsumable, new IDs
        {
           {kJetmundJetskierApple, AppleAppStore.Name },
            {kJetmundJetskierAndroid, GooglePlay.Name },
        });
        builder.AddProduct(kBundle1, ProductType.NonConsumable, new IDs
        {
           {kBundle1Apple, AppleAppStore.Name },
            {kBundle1Android, GooglePlay.Name },
        });
        builder.AddProduct(kExtraLevel, ProductType.NonConsumable, new IDs
        {
           {kExtraLevelApple, AppleAppStore.Name },
            {kExtraLevelAndroid, GooglePlay.Name },
        });
        builder.AddProduct(kRemoveAds, ProductType.NonConsumable, new IDs
        {
            {kRemoveAdsAndroid, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are assigned together in OnInitialized, so either both are set or neither
    /// is.
    /// </summary>
    private static bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Needs OnInitialized to have run, and a Character present in _productDictionary;
    /// Character.None is absent, so it throws KeyNotFoundException. Returns the store's localized
    /// display price.
    /// </summary>
    internal static string GetPrice(Character character)
    {
        return m_StoreController.products.WithID(_productDictionary[character]).metadata.localizedPriceString.ToString();
        
    }

    /// <summary>
    /// Maps a Character to its generic ID and starts a purchase. Clearing the restore flag first
    /// makes ProcessPurchase treat the result as a new sale and send analytics.
    /// </summary>
    public static void BuyProduct(Character product)
    {
        string productString = String.Empty;
        switch (product)
        {
            case Character.SkeletonDrakkar:
                productString = kSkeletonDrakkar;
                break;
            case Character.SpaceGriffin:
                productString = kSpaceGriffin;
                break;
            case Character.SvenSurfer:
                productString = kSvenSurfer;
                break;
            case Character.JetmundJetskier:
                productString = kJetmundJetskier;
                break;
            case Character.MidgardSerpent:
                productString = kExtraLevel;
                break;
            case Character.NarwhalRider:
                productString = KNarwhalRider;
                break;
            case Character.Bundle1:
                productString = kBundle1;
                break;
            case Character.RemoveAds:
                productString = kRemoveAds;
                break;
        }
        _gotHereThroughRestore = false;
        BuyProductID(productString);
    }

    private static void BuyProductID(string productId)
    {

        // If Purchasing has been initialized ...
        if (IsInitialized())
        {

            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
               
                // Re-enable the menu buttons so the user is not left stuck.
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                // Besides enabling each cached handler, its uiCamera is reset to Camera.main. No
                // PurchaseProcessEnded event is raised on this path.
                for (int i = 0; i < _buttonTouchHandlers.Length; i++)
                {
                    _buttonTouchHandlers[i].enabled = true;
                    _buttonTouchHandlers[i].uiCamera = Camera.main;
                }
            }
        }
        // Otherwise ...
        else
        {
          
            // Re-enable the menu buttons so the user is not left stuck.
            Debug.Log("BuyProductID FAIL. Not initialized.");
            // Same reset as the not-found branch. An uninitialized store also raises no
            // PurchaseProcessEnded event.
            for (int i = 0; i < _buttonTouchHandlers.Length; i++)
            {
                _buttonTouchHandlers[i].enabled = true;
                _buttonTouchHandlers[i].uiCamera = Camera.main;
            }
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public static void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Returns before the restore flag is touched, so no restore popup can follow.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");
            // Set before RestoreTransactions, so ProcessPurchase calls for restored products show
            // the popup and skip analytics.
            _gotHereThroughRestore = true;

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // Cleared when the restore pass reports completion; any ProcessPurchase after this
                // counts as a new sale.
                _gotHereThroughRestore = false;
            });
        }

        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Both references stay null, so IsInitialized stays false and BuyProductID and
    /// RestorePurchases take their failure paths until a later Start or InitializePurchasing call
    /// succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Matches the generic product ID by ordinal comparison, raises PurchaseProcessEnded with
    /// Success, then unlocks the item through StoreManager; Remove Ads calls StoreManager.RemoveAds
    /// instead. An ID matching no branch raises no event but still reaches the popup or analytics
    /// step. Returning Complete tells Unity IAP the transaction is finished, so it is not delivered
    /// again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kSkeletonDrakkar, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseProcessEnded(Character.SkeletonDrakkar, PurchaseProcessResult.Success);
            // The unlock ID comes from StoreManager.characterPurchaseID, which must hold an entry
            // for every character handled here.
            StoreManager.UnlockProduct(StoreManager.characterPurchaseID[Character.SkeletonDrakkar]);

        }
        else if (String.Equals(args.purchasedProduct.definition.id, kSpaceGriffin, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseProcessEnded(Character.SpaceGriffin, PurchaseProcessResult.Success);
            StoreManager.UnlockProduct(StoreManager.characterPurchaseID[Character.SpaceGriffin]);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, KNarwhalRider, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseProcessEnded(Character.NarwhalRider, PurchaseProcessResult.Success);
            StoreManager.UnlockProduct(StoreManager.characterPurchaseID[Character.NarwhalRider]);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kSvenSurfer, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseProcessEnded(Character.SvenSurfer, PurchaseProcessResult.Success);
            StoreManager.UnlockProduct(StoreManager.characterPurchaseID[Character.SvenSurfer]);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kJetmundJetskier, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseProcessEnded(Character.JetmundJetskier, PurchaseProcessResult.Success);
            StoreManager.UnlockProduct(StoreManager.characterPurchaseID[Character.JetmundJetskier]);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kBundle1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseProcessEnded(Character.Bundle1, PurchaseProcessResult.Success);
            StoreManager.UnlockProduct(StoreManager.characterPurchaseID[Character.Bundle1]);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kExtraLevel, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseProcessEnded(Character.MidgardSerpent, PurchaseProcessResult.Success);
            StoreManager.UnlockProduct(StoreManager.characterPurchaseID[Character.MidgardSerpent]);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kRemoveAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PurchaseProcessEnded(Character.RemoveAds, PurchaseProcessResult.Success);
            StoreManager.RemoveAds();
        }
        // During a restore the popup is activated once per restored product, always on the same
        // object; outside a restore, each purchase goes to analytics by its generic ID.
        if (_gotHereThroughRestore)
        {
            restorePopup.SetActive(true);
        }
        else //send event on new bought 
        {
            GoogleAnalytics.Client.SendEventHit("Shop Action", "Product Purchased", args.purchasedProduct.definition.id, -1, false);
        }
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Reports the failure to analytics, maps the generic ID back to a Character and raises
    /// PurchaseProcessEnded with Fail. An unrecognised ID reaches subscribers as Character.None, so
    /// they must handle it.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {  
        GoogleAnalytics.Client.SendEventHit("Shop Action", "Product Purchase Failed", product.definition.id, -1, false);
        // The log shows the store-specific ID, while the analytics event above uses the generic
        // one.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        Character character = Character.None;

        if (product.definition.id == kSkeletonDrakkar)
        {
            character = Character.SkeletonDrakkar;
        }
        else if (product.definition.id == kSpaceGriffin)
        {
            character = Character.SpaceGriffin;
        }
        else if (product.definition.id == KNarwhalRider)
        {
            character = Character.NarwhalRider;
        }
        else if (product.definition.id == kSvenSurfer)
        {
            character = Character.SvenSurfer;
        }
        else if (product.definition.id == kJetmundJetskier)
        {
            character = Character.JetmundJetskier;
        }
        else if (product.definition.id == kBundle1)
        {
            character = Character.Bundle1;
        }
        else if (product.definition.id == kExtraLevel)
        {
            character = Character.MidgardSerpent;
        }
        else if (product.definition.id == kRemoveAds)
        {
            character = Character.RemoveAds;
        }
        PurchaseProcessEnded(character, PurchaseProcessResult.Fail);
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user.
    }
}
