/*
 * Main menu screen: on start it logs a screen view and frees unused assets, then each button
 * pushes its panel onto GameNavigationController, except more-games, which hands off to
 * Chartboost.
 */
using UnityEngine;
using UnityEngine.UI;
using Defective.JSON;
using WingsAssets;
public class MainMenuPanel : BasePanel {

    private void Start()
    {
        UniversalAnalytics.LogScreenView("MainMenu");
        // Frees loaded assets that nothing references any more, so memory from screens left
        // earlier can be reclaimed.
        Resources.UnloadUnusedAssets();
    }

    public void OnPlayButtonClicked()
    {
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.SelectionPanel);
    }

    public void OnStoreButtonClicked()
    {
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.Store);
    }

    public void OnFeedbackButtonClicked()
    {
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.RateUsPopup);
    }

    public void OnMoreGamesButtonClicked()
    {
        // Shows more apps only when Chartboost reports some ready for the default location;
        // otherwise the button does nothing.
        if (ChartboostSDK.Chartboost.hasMoreApps(ChartboostSDK.CBLocation.Default))
            ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
    }

    public void OnPrivacyButtonClicked()
    {
        GameNavigationController.Instance.PushPanel(GameNavigationController.GameState.PrivacyPolicy);
    }
}
