// Stand-in for the app store's billing: every product is unpaid unless a test's own call marked it bought.
using System;
using System.Collections.Generic;

public static class AppStore
{
    internal static readonly HashSet<string> bought = new HashSet<string>();

    public static void Buy(string productId, Action<bool, string> done)
    {
        Console.WriteLine($"Store: {productId} {(bought.Contains(productId) ? "bought" : "not paid")}");
        done(bought.Contains(productId), productId);
    }

    public static void Restore(Action<bool, string> done)
    {
        foreach (string id in bought)
        {
            Console.WriteLine("Store: restored " + id);
            done(true, id);
        }
    }
}
