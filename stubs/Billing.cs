// Stand-in for the store's billing service, which can't be had here. It prints what it is asked and
// answers unpaid: only a test's own call may add a product to paid.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Billing
{
    public static readonly HashSet<string> paid = new HashSet<string>();

    public static bool Buy(string productId)
    {
        Console.WriteLine("billing: buy " + productId);
        return paid.Contains(productId);
    }

    public static string[] Restore()
    {
        Console.WriteLine("billing: restore");
        return paid.ToArray();
    }
}
