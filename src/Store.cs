using Midelio;

/// <summary>
/// The game's side of the app store. Restored purchases come back through the purchase
/// event that ShopController handles.
/// </summary>
public class Store : Singleton<Store>
{
    public void RestoreTransactions()
    {
        UM_InAppPurchaseManager.instance.RestorePurchases();
    }
}
