using System;
using Billing;

/// <summary>
/// In-app purchases through the store. Nothing is bought unless the store answers paid; each event
/// carries the product id.
/// </summary>
public static class eIAP
{
    public static bool ready;

    public static event Action<string> onStoreSuccess;
    public static event Action<string> onStoreFailed;
    public static event Action<string> onStoreRestore;

    #region PUBLIC

    public static void Initialize(string[] products)
    {
        Store.Start(products);
        ready = true;
    }

    public static void Buy(string productID)
    {
        Store.Purchase(productID, paid =>
        {
            if (paid)
            {
                if (onStoreSuccess != null)
                    onStoreSuccess(productID);
            }
            else if (onStoreFailed != null)
                onStoreFailed(productID);
        });
    }

    public static void Restore()
    {
        Store.Restore(productID =>
        {
            if (onStoreRestore != null)
                onStoreRestore(productID);
        });
    }
    #endregion
}
