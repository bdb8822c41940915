/*
 * Character picker that shows the main-menu ad on start.
 */
using UnityEngine;
using Defective.JSON;

public class SelectionScreenPanel : BasePanel
{
	int index = 0;

	// Use this for initialization
	void Start ()
	{
        UniversalAnalytics.LogScreenView("SelectionScreen");

        AdsManager.ShowGameStateAd(eGameStates.MAINMENU);
	}

	public void OnCharacterClicked (GameObject selectedCharacter)
	{
		// Taps are ignored while a Chartboost ad shows; otherwise the object's name, parsed as an
		// integer, becomes the selected index.
		if (!ChartboostSDK.Chartboost.isImpressionVisible()) 
		{
			Singleton<GameManager>.Instance.selectedCharacterIndex = int.Parse (selectedCharacter.name);

			GameNavigationController.Instance.PushPanel (GameNavigationController.GameState.TattooMakerPanel);
		}
	}
}
