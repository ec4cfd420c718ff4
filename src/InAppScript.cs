/*
 * Sets up in-app purchasing for five consumable token packs and adds tokens to the player's
 * balance when a purchase completes. Awake builds the product catalog once, starts asynchronous
 * initialization with this object as the listener, and keeps the first instance alive across scene
 * loads while later copies destroy themselves. OnInitialized stores the store controller that
 * BuyProduct depends on, so purchases can only start after initialization has succeeded.
 * ProcessPurchase maps the product id to a token amount, logs an analytics event, unpauses the
 * game and finishes the transaction; a failed purchase either returns to the main menu or
 * unpauses.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

public class InAppScript : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set by the first Awake to run; any later instance sees it non-null and destroys its own game
    /// object.
    /// </summary>
    public static InAppScript intance;
    /// <summary>
    /// Stays null until OnInitialized runs, and BuyProduct calls it without a check.
    /// </summary>
    private IStoreController m_Controller;
    private IAppleExtensions m_AppleExtensions;
    private int m_SelectedItemIndex = -1; 


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        Debug.Log("Available items:");
        // Only products flagged available are logged, each on one line with id, title,
        // description, currency code, numeric price and formatted price joined by " - ".
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                    new[]
                    {
                        item.definition.storeSpecificId,
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString
                    }));
            }           
        }
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Ids are compared ordinally against the cross-store ids given to AddProduct in Awake; for
        // example "Buy_Token_13800" raises a balance of 2000 to 15800.
        if (String.Equals(e.purchasedProduct.definition.id, "Buy_Token_5000", StringComparison.Ordinal))
        {
			GameManager.setToken(GameManager.getToken() + 5000);
        }
        else if (String.Equals(e.purchasedProduct.definition.id, "Buy_Token_13800", StringComparison.Ordinal))
        {
			GameManager.setToken(GameManager.getToken() + 13800);
        }
        else if (String.Equals(e.purchasedProduct.definition.id, "Buy_Token_58000", StringComparison.Ordinal))
        {
			GameManager.setToken(GameManager.getToken() + 58000);
        }
        else if(String.Equals(e.purchasedProduct.definition.id, "Buy_Token_91000", StringComparison.Ordinal))
        {
                GameManager.setToken(GameManager.getToken() + 91000);
        }
        else if (String.Equals(e.purchasedProduct.definition.id, "Buy_Token_170000", StringComparison.Ordinal))
        {
			GameManager.setToken(GameManager.getToken() + 170000);
        }	
        // Runs for every purchase, including an id that matches none of the branches above and so
        // adds no tokens.
        Amplitude.Instance.logEvent(e.purchasedProduct.definition.id);
        GameManager.isPause = false;
        // Complete tells the purchasing system the consumable has been delivered, so it is
        // finished and not handed back again.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
		Debug.Log (r);
		// Outside the home scene a failed purchase sends the player to the main menu; inside it,
		// only the pause flag is cleared.
		if (!Application.loadedLevelName.Equals ("HomeScene")) {
			GeneralFunctions.instance.loadMainMenu ();
		} else {
			GameManager.isPause = false;
		}		
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        // Reasons without a case here produce only the general log line above.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    public void Awake()
    {
        if (intance == null)
        {
            var module = StandardPurchasingModule.Instance();
            module.useMockBillingSystem = true;

            var builder = ConfigurationBuilder.Instance(module);
            // Each pack uses the same store-specific id on both stores; the first argument is the
            // id that ProcessPurchase and BuyProduct use.
            builder.AddProduct("Buy_Token_5000", ProductType.Consumable, new IDs() {
            {"kc.5000", "AppleAppStore"},{"kc.5000", "GooglePlay"}
            });
            builder.AddProduct("Buy_Token_13800", ProductType.Consumable, new IDs() {
            {"kc.13800", "AppleAppStore"},{"kc.13800", "GooglePlay"}
            });
            builder.AddProduct("Buy_Token_58000", ProductType.Consumable, new IDs() {
            {"kc.58000", "AppleAppStore"},{"kc.58000", "GooglePlay"}
            });
            builder.AddProduct("Buy_Token_91000", ProductType.Consumable, new IDs() {
            {"kc.91000", "AppleAppStore"},{"kc.91000", "GooglePlay"}
            });
            builder.AddProduct("Buy_Token_170000", ProductType.Consumable, new IDs() {
            {"kc.170000", "AppleAppStore"},{"kc.170000", "GooglePlay"}
            });
            // Returns at once; the result arrives later through OnInitialized or
            // OnInitializeFailed on this object.
            UnityPurchasing.Initialize(this, builder);
            intance = this;
            // Keeps the listener alive across scene changes so asynchronous store callbacks still
            // reach it.
            DontDestroyOnLoad(gameObject);
        }
        else {
            Destroy(gameObject);
        }
    }
    void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");

    }
    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);

    }
    /// <summary>
    /// The id is the cross-store product id, such as "Buy_Token_5000".
    /// </summary>
    public void BuyProduct(string id)
    {
        // Buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
        m_Controller.InitiatePurchase(id);
    }
}
