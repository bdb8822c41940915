using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Utilities;
/// <summary>
/// Store screen, pushed from the main menu. Closing it pops back to the previous panel.
/// </summary>
public class StorePanel : BasePanel
{
    void Start()
    {
        UniversalAnalytics.LogScreenView("StoreScreen");
    }

    public void OnUnlockEmeldaButtonClicked()
    {
        
    }

    public void OnUnlockTattoosButtonClicked()
    {
        
    }

    public void OnUnlockBackgroundsButtonClicked()
    {
        
    }

    public void OnUnlockEverythingButtonClicked()
    {
        
    }

    public void OnCloseButtonClicked()
    {
        GameNavigationController.Instance.PopMenu();
    }

    public void OnRestoreButtonClicked()
    {
        
    }
}
