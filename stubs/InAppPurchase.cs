// Stand-in for the in-app purchase SDK: there is no store here, so every purchase answers unpaid.
// Only a test's own call may set paysForTest.
using System;

public static class InAppPurchase
{
    public static bool paysForTest;

    public static void Buy(string productId, Action<bool> done)
    {
        Console.WriteLine("  purchase " + productId + (paysForTest ? ": paid" : ": unpaid"));
        done(paysForTest);
    }
}
