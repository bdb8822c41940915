/*
 * Store screen whose unlock buttons each buy a fixed product id through Billing, marking it owned
 * in PlayerPrefs with value 1 when billing reports success; restore marks every id Billing returns
 * the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Utilities;
public class StorePanel : BasePanel
{
    void Start()
    {
        UniversalAnalytics.LogScreenView("StoreScreen");
    }

    public void OnUnlockEmeldaButtonClicked()
    {
        Buy("emelda");
    }

    public void OnUnlockTattoosButtonClicked()
    {
        Buy("tattoos");
    }

    public void OnUnlockBackgroundsButtonClicked()
    {
        Buy("backgrounds");
    }

    public void OnUnlockEverythingButtonClicked()
    {
        Buy("everything");
    }

    public void OnCloseButtonClicked()
    {
        GameNavigationController.Instance.PopMenu();
    }

    public void OnRestoreButtonClicked()
    {
        // Each restored id gets the same key and value Buy writes, so restored and new purchases
        // look alike.
        foreach (string productId in Billing.Restore())
            PlayerPrefs.SetInt(productId, 1);
    }

    /// <summary>
    /// A purchase that billing answers as paid is kept under its product id, so the unlock lasts.
    /// </summary>
    void Buy(string productId)
    {
        if (Billing.Buy(productId))
            PlayerPrefs.SetInt(productId, 1);
    }
}
