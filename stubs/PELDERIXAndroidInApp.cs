// Stand-in for the in-app billing SDK: no store is reached. The store answers unpaid: it logs the request and
// never calls back, unless a test's own call sets AnswerPaidForTests; nothing outside the tests sets it.
using System;

namespace PELDERIXAndroidInApp
{
    public interface IinAppPurchaseEvents
    {
        void PurchaseSuccessful(string Id);
    }

    public static class AndroidInAppPurchases
    {
        public static bool AnswerPaidForTests;

        public static void PurchaseItem(string id, IinAppPurchaseEvents listener)
        {
            Console.WriteLine("In-app purchase asked: " + id + (AnswerPaidForTests ? " (paid)" : " (unpaid)"));
            if (AnswerPaidForTests) listener.PurchaseSuccessful(id);
        }
    }
}
