using System;
using UnityEngine;
using UnityEngine.Purchasing;
#if (UNITY_ANDROID || UNITY_IOS)

namespace CompleteProject
{
    
    
    public class Purchases : MonoBehaviour, IStoreListener
    {

        private static IStoreController m_StoreController;          // Reference to the Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // Reference to store-specific Purchasing subsystems.
        public static string doubleCoinsPurchaseString = "frozenlakedoublecoins";
        public static string unlimitedShieldsPurchaseString = "frozenlakeunlimitedshields";
        public static string unlimitedVisionsPurchaseString = "frozenlakeunlimitedvisions";
        public static string unlimitedWealthPurchaseString = "frozenlakeunlimitedwealth";

        void Start()
        {
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {
                InitializePurchasing(); // Begin to configure our connection to Purchasing     
            }          
        }

        public void GetPrices()
        {
            if (GameManager.doubleCoinsPriceFloat < 0.1f)
            {
                GameManager.doubleCoinsPriceFloat = (float)m_StoreController.products.WithID(doubleCoinsPurchaseString).metadata.localizedPrice;
            }
            if (GameManager.unlimitedShieldsPriceFloat < 0.1f)
            {
                GameManager.unlimitedShieldsPriceFloat = (float)m_StoreController.products.WithID(unlimitedShieldsPurchaseString).metadata.localizedPrice;
            }
            if (GameManager.unlimitedVisionsPriceFloat < 0.1f)
            {
                GameManager.unlimitedVisionsPriceFloat = (float)m_StoreController.products.WithID(unlimitedVisionsPurchaseString).metadata.localizedPrice;
            }
            if (GameManager.unlimitedWealthPriceFloat < 0.1f)
            {
                GameManager.unlimitedWealthPriceFloat = (float)m_StoreController.products.WithID(unlimitedWealthPurchaseString).metadata.localizedPrice;
            }
        }

        public void PurchaseItem()
        {
            if (GameManager.currentIapItemIdentifierSelectedForPurchase == "doubleCoins")
            {
                BuyProductID(doubleCoinsPurchaseString);
            }
            if (GameManager.currentIapItemIdentifierSelectedForPurchase == "unlimitedShields")
            {
                BuyProductID(unlimitedShieldsPurchaseString);
            }
            if (GameManager.currentIapItemIdentifierSelectedForPurchase == "unlimitedVisions")
            {
                BuyProductID(unlimitedVisionsPurchaseString);
            }
            if (GameManager.currentIapItemIdentifierSelectedForPurchase == "unlimitedWealth")
            {
                BuyProductID(unlimitedWealthPurchaseString);
            }

        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }
            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.
            builder.AddProduct(doubleCoinsPurchaseString, ProductType.NonConsumable);
            builder.AddProduct(unlimitedShieldsPurchaseString, ProductType.NonConsumable);
            builder.AddProduct(unlimitedVisionsPurchaseString, ProductType.NonConsumable);
            builder.AddProduct(unlimitedWealthPurchaseString, ProductType.NonConsumable);
            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        private void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);
                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void ClickRestoreFromSettings()
        {
            RestorePurchases();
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
            GetPrices();
            
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // A non-consumable product has been purchased by this user.
             if (String.Equals(args.purchasedProduct.definition.id, unlimitedVisionsPurchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("hasPurchasedUnlimitedVisions"))
                {
                    PlayerPrefs.SetInt("hasPurchasedUnlimitedVisions", 1);
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        SoundManager.instance.PurchaseSound();
                        GameManager.instance.ClosePurchaseScreen();
                        GameManager.instance.UpdateStoreTabs();
                    }
                    if (GameManager.instance.gameOverScreen.activeInHierarchy)
                    {
                        GameManager.instance.DetermineEndscreenMonetiseAd();
                    }
                    PlayerPrefs.SetInt("AdsOn", 0);
                }
                PlayerPrefs.SetInt("hasPurchasedUnlimitedVisions", 1);
                GameManager.unlimitedVisionsActivated = true;
                GameManager.instance.UpdateBoosters();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, unlimitedShieldsPurchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("hasPurchasedUnlimitedShields"))
                {
                    PlayerPrefs.SetInt("hasPurchasedUnlimitedShields", 1);
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        SoundManager.instance.PurchaseSound();
                        GameManager.instance.ClosePurchaseScreen();
                        GameManager.instance.UpdateStoreTabs();
                    }
                    if (GameManager.instance.gameOverScreen.activeInHierarchy)
                    {
                        GameManager.instance.DetermineEndscreenMonetiseAd();
                    }
                    PlayerPrefs.SetInt("AdsOn", 0);
                }
                PlayerPrefs.SetInt("hasPurchasedUnlimitedShields", 1);
                GameManager.unlimitedShieldsActivated = true;
                GameManager.instance.UpdateBoosters();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, unlimitedWealthPurchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("hasPurchasedUnlimitedWealth"))
                {
                    PlayerPrefs.SetInt("hasPurchasedUnlimitedWealth", 1);
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        SoundManager.instance.PurchaseSound();
                        GameManager.instance.ClosePurchaseScreen();
                        GameManager.instance.UpdateStoreTabs();
                    }
                    if (GameManager.instance.gameOverScreen.activeInHierarchy)
                    {
                        GameManager.instance.DetermineEndscreenMonetiseAd();
                    }
                    PlayerPrefs.SetInt("AdsOn", 0);
                }
                PlayerPrefs.SetInt("hasPurchasedUnlimitedWealth", 1);
                GameManager.unlimitedWealthsActivated = true;
                GameManager.instance.UpdateBoosters();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, doubleCoinsPurchaseString, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerPrefs.SetInt("PurchasedSomething", 1);
                if (!PlayerPrefs.HasKey("hasPurchasedDoubleCoins"))
                {
                    PlayerPrefs.SetInt("hasPurchasedDoubleCoins", 1);
                    if (GameManager.instance.purchaseScreen.activeInHierarchy)
                    {
                        SoundManager.instance.PurchaseSound();
                        GameManager.instance.ClosePurchaseScreen();
                        GameManager.instance.UpdateStoreTabs();
                        GameManager.instance.doubleCoinsIndicator.SetActive(true);
                    }
                    if (GameManager.instance.gameOverScreen.activeInHierarchy)
                    {
                        GameManager.instance.DetermineEndscreenMonetiseAd();
                    }
                    PlayerPrefs.SetInt("AdsOn", 0);
                }
                GameManager.doubleCoinsActivated = true;
                PlayerPrefs.SetInt("hasPurchasedDoubleCoins", 1);
            }
            // Or ... an unknown product has been purchased by this user.
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }


        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
#endif
