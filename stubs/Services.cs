// Stand-ins for the ad service (Unity Ads) and the app store (Unity IAP): no network, no money.
// Showing an ad prints it and counts it. The store answers every purchase unpaid; only the tests may set it paid.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int shown;

        public static void Show() => Console.WriteLine($"[ad {++shown}]");
    }
}

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        internal static bool paid;

        public static bool Buy(string productId)
        {
            Debug.Log($"[store: {productId} {(paid ? "paid" : "unpaid")}]");
            return paid;
        }
    }
}
