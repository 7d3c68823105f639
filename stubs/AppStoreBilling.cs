// Stand-in for the app store's billing: every purchase answers unpaid. Only a test's own call to
// PayNextPurchase (open to the test assembly alone) makes the next purchase of a product paid.
using System.Collections.Generic;

public static class AppStoreBilling
{
    private static readonly HashSet<string> paidProducts = new HashSet<string>();

    internal static void PayNextPurchase(string productId) {
        paidProducts.Add(productId);
    }

    /// <summary>True when the store answers paid.</summary>
    public static bool Purchase(string productId) {
        return paidProducts.Remove(productId);
    }
}
