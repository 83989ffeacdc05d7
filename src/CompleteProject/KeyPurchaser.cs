using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CompleteProject
{    
    public class KeyPurchaser : MonoBehaviour, IStoreListener
    {
        private static IStoreController m_StoreController;         
        private static IExtensionProvider m_StoreExtensionProvider; 

        public UnityEngine.UI.Button k500Button;
        public UnityEngine.UI.Text k500ButtonPrice;

        public UnityEngine.UI.Button k1500Button;
        public UnityEngine.UI.Text k1500ButtonPrice;

        public UnityEngine.UI.Button k3000Button;
        public UnityEngine.UI.Text k3000ButtonPrice;


        private bool activationsDone = false;

        public static string kProductIDConsumable500key = ("keys_500");  
	    public static string kProductIDConsumable1500key = ("keys_1500");
        public static string kProductIDConsumable3000key = ("keys_3000");

        public static string prefsKeyConsumable = ("prefsKeyConsumable");    
        
        private static Action<bool> jm;
        
        private void myBottonActivations() {
            //500           
            if (k500Button != null && k500ButtonPrice!=null)
            {
                k500Button.interactable = true;
                k500ButtonPrice.text = m_StoreController.products.WithID(kProductIDConsumable500key).metadata.localizedPriceString;
            }

            //1500
            if (k1500Button != null && k1500ButtonPrice != null)
            {
                k1500Button.interactable = true;
                k1500ButtonPrice.text = m_StoreController.products.WithID(kProductIDConsumable1500key).metadata.localizedPriceString;

            }

            //3000
            if (k3000Button != null && k3000ButtonPrice != null)
            {
                k3000Button.interactable = true;
                k3000ButtonPrice.text = m_StoreController.products.WithID(kProductIDConsumable3000key).metadata.localizedPriceString;

            }

        }

        private void Update()
        {
            if (IsInitialized() && !activationsDone)
            {
                myBottonActivations();
                activationsDone = true;               
            }
        }
        
        void Start()
        {        
            // If we haven't set up the Unity Purchasing reference
            if (m_StoreController == null)
            {                
                InitializePurchasing();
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
                       
           
            // Add keys
            builder.AddProduct(kProductIDConsumable500key, ProductType.Consumable);
            builder.AddProduct(kProductIDConsumable1500key, ProductType.Consumable);
            builder.AddProduct(kProductIDConsumable3000key, ProductType.Consumable);
            UnityPurchasing.Initialize(this, builder);
        }

        
        private bool IsInitialized()
        {            
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }                
        
        public void BuyConsumable500Keys()
        {
            BuyProductID(kProductIDConsumable500key);           
        }

        public void BuyConsumable1500Keys()
        {
            BuyProductID(kProductIDConsumable1500key);            
        }

        public void BuyConsumable3000Keys()
        {
            BuyProductID(kProductIDConsumable3000key);           
        }

        
        void BuyProductID(string productId)
        {            
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);
                                
                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {                               
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                
                // Otherwise ...
                else
                {                    
                    Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }    
            // Otherwise ...
            else
            {                
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        
        
        // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
        // A product purchased by a user's Apple ID will be available to all of that user's devices.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {                
                // ... report the situation and stop restoring. Consider either waiting longer or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            
            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {                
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
        
        

        // --- IStoreListener

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {            
            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;

        }
        

        public void OnInitializeFailed(InitializationFailureReason error)
        {            
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // The 500 keys pack has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable500key, StringComparison.Ordinal))
            {
                KeyBank.addKeysPurchased(500);
            }

            // The 1500 keys pack has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1500key, StringComparison.Ordinal))
            {
                KeyBank.addKeysPurchased(1500);
            }

            // The 3000 keys pack has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3000key, StringComparison.Ordinal))
            {
                KeyBank.addKeysPurchased(3000);
            }
         
            // We return Complete, informing IAP that the processing on our side is done and the transaction can be closed.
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
