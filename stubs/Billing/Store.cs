// Stand-in for the app store that eIAP sells through; no billing service is reached. It knows the
// product ids it is started with. A purchase answers unpaid, unless a test's own call marked the
// product paid; a restore gives back the products marked paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Billing
{
    public static class Store
    {
        static List<string> products = new List<string>();
        static HashSet<string> paid = new HashSet<string>();

        public static void Start(string[] productIds) => products = productIds.ToList();

        /// <summary>For tests only.</summary>
        public static void MarkPaid(string productId) => paid.Add(productId);

        public static void Purchase(string productId, Action<bool> done)
        {
            bool isPaid = products.Contains(productId) && paid.Contains(productId);
            Console.WriteLine("Store: " + productId + (isPaid ? " paid" : " not paid"));
            done(isPaid);
        }

        public static void Restore(Action<string> restored)
        {
            foreach (string productId in products.Where(paid.Contains))
                restored(productId);
        }
    }
}
