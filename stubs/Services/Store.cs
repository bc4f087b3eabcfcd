// Stand-in for the app store's in-app purchasing: no payment can be made here, so every purchase
// answers unpaid. Only a test's own call to SetPaidForTest makes it answer paid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool paid;

        public static void SetPaidForTest(bool value) => paid = value;

        // True when the product was paid for.
        public static bool Purchase(string productId)
        {
            Console.WriteLine("[store] purchase of " + productId + (paid ? ": paid" : ": not paid"));
            return paid;
        }
    }
}
