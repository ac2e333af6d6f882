// Stand-in for the NeatPlug Smart IAP billing plugin (SmartIAP, SmartIAPItem): no store here,
// so it knows no product and every purchase answers "not purchased".
using System;

public class SmartIAPItem
{
    public string title;
    public string description;
    public string currency;
}

public class SmartIAP
{
    static SmartIAP instance;
    static bool testPurchasesSucceed;

    public static SmartIAP Instance()
    {
        if (instance == null)
            instance = new SmartIAP();
        return instance;
    }

    // No product is known: no price, no item info.
    public float GetItemPrice(string sku)
    {
        return 0f;
    }

    public SmartIAPItem GetItemInfo(string sku)
    {
        return null;
    }

    // A buy request; answers not purchased unless a test has called TestOnly_SetPurchasesSucceed(true).
    public void Purchase(string sku, Action<bool> done)
    {
        done(testPurchasesSucceed);
    }

    // Test hook only: never called by the game or the start program.
    public static void TestOnly_SetPurchasesSucceed(bool succeed)
    {
        testPurchasesSucceed = succeed;
    }
}
