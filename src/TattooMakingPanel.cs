/*
 * Runs the tattoo-making screen: the player taps a body portion, picks a category and a tattoo,
 * places it, locks it, picks a colour and paints with the machine, then finishes with Done.
 * Tapping a portion moves the character, freezes the three body colliders and opens the tools.
 * Choosing a tattoo spawns a prefab under that portion's parent and hands its paint target and
 * pattern to the shared GameManager tattooPaint. The fields tattoo, tattooLocked, paintingStarted,
 * activeBodyPortion and currentTattooCategory carry the state between these button handlers. A
 * category must be set before a tattoo item click does anything.
 */
using UnityEngine;
using System;

public class TattooMakingPanel : BasePanel
{
	public Vector3 machinePosition;

	public GameObject handGesture;

	public GameObject doneButton2;
	public GameObject finalScreen;

	public UITexture girlTexture;

	public GameObject tattooPrefab;

	public GameObject tattooParentUpper;
	public GameObject tattooParentMiddle;
	public GameObject tattooParentLower;

	/// <summary>
	/// True until the first tattoo is placed, so the hand gesture appears only once for this panel
	/// instance.
	/// </summary>
	bool gestureShown = true;

	public GameObject tattooGrid;
	public GameObject tattooColorGrid;
	public Color[] tattooColors;
	public GameObject tattooAdjustGrid;
	public GameObject tattooMachinePanel;
	public UIButton tattooColorButton;
	public TweenScale[] buttonTweens;

	public GameObject[] tapGuides;

	public GameObject toolsGrid;

	public UITexture machineSlotColor;

	public GameObject machineDot;
    public GameObject openLockObject;
    public GameObject closeLockObject;

	public GameObject dragHint;

	public Transform paintMachine;

	bool paintingStarted = false;

	public GameObject[] tattoosCategoryGrids;

	public UITexture bgTexture;

	public GameObject bgsGrid;

	public GameObject girlCharacter;
	public Vector3[] girlPositions;
	public Vector3 girlScale;

	/// <summary>
	/// Resets painting state and loads the girl texture chosen by selectedCharacterIndex, for
	/// example index 3 loads Girls/Girl-3. That texture is also the panel's clip texture, so the
	/// asset must be a Texture2D for the cast to succeed. The machine slot starts with
	/// tattooColors[0].
	/// </summary>
	void Start ()
	{
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();

		Singleton<GameManager>.Instance.inPaintingMode = false;

		paintingStarted = false;

		currentTattooCategory = null;

		activeBodyPortion = 0;

		girlTexture.mainTexture = Resources.Load<Texture> ("Girls/Girl-" + Singleton<GameManager>.Instance.selectedCharacterIndex);
		girlCharacter.GetComponent<UIPanel> ().clipTexture = (Texture2D)girlTexture.mainTexture;

		machineSlotColor.color = tattooColors [0];

		tattooColorButton.isEnabled = false;

		Singleton<GameManager>.Instance.tattooPaint.paintMachine = paintMachine;

        UniversalAnalytics.LogScreenView("TattooMakingScreen");
	}


    public BoxCollider[] bodyColliders;
	public GameObject backgroundsButton;
	/// <summary>
	/// 0 is upper, 1 middle and 2 lower. It indexes girlPositions and tapGuides and picks the
	/// tattoo parent.
	/// </summary>
	int activeBodyPortion;

	/// <summary>
	/// Name of the last clicked category object, used as the folder under BodyTattoos. While it is
	/// null, tattoo item clicks are ignored.
	/// </summary>
	string currentTattooCategory;

	public void SetCurrentTattooCategory (GameObject categoryClicked)
	{
		currentTattooCategory = categoryClicked.name;
	}

    /// <summary>
    /// Matches the clicked object by name. An unknown name leaves activeBodyPortion as it was but
    /// still runs the common tail below, which enters painting mode.
    /// </summary>
    public void OnGirlBodyClicked(GameObject bodyPartClicked)
    {
        if (bodyPartClicked.name.Equals("UpperTattooContainer"))
        {
            activeBodyPortion = 0;

            girlCharacter.transform.localPosition = girlPositions[0];
            Invoke("SetGirlScale", 0.03f);

			// All three portions stop taking taps until OnDoneButtonClicked enables them again.
			bodyColliders [0].enabled = false;
			bodyColliders [1].enabled = false;
			bodyColliders [2].enabled = false;
			tapGuides [0].SetActive (false);
			toolsGrid.SetActive (true);

            UniversalAnalytics.LogScreenView("TattooMakingTop");
        }
        else if (bodyPartClicked.name.Equals("MiddleTattooContainer"))
        {
            activeBodyPortion = 1;

            girlCharacter.transform.localPosition = girlPositions[1];
            Invoke("SetGirlScale", 0.03f);

			bodyColliders [0].enabled = false;
			bodyColliders [1].enabled = false;
			bodyColliders [2].enabled = false;
			tapGuides [1].SetActive (false);
			toolsGrid.SetActive (true);
            
            UniversalAnalytics.LogScreenView("TattooMakingMiddle");
        }
        else if (bodyPartClicked.name.Equals("LowerTattooContainer"))
        {
            activeBodyPortion = 2;

            girlCharacter.transform.localPosition = girlPositions[2];
            Invoke("SetGirlScale", 0.03f);

			bodyColliders [0].enabled = false;
			bodyColliders [1].enabled = false;
			bodyColliders [2].enabled = false;
			tapGuides [2].SetActive (false);
			toolsGrid.SetActive (true);
            
            UniversalAnalytics.LogScreenView("TattooMakingBottom");
        }

		// Shared by every branch: hides the second Done button, starts only the first button
		// tween, disables colour choice and hides the backgrounds and adjust grids.
		doneButton2.SetActive (false);
		buttonTweens [0].enabled = true;
		buttonTweens [1].enabled = false;

		tattooColorButton.isEnabled = false;

		backgroundsButton.SetActive (false);

		tattooAdjustGrid.SetActive (false);

        Singleton<GameManager>.Instance.inPaintingMode = true;
    }

	/// <summary>
	/// Called 0.03 seconds after the character is moved, and leaves its scale at one.
	/// </summary>
	void SetGirlScale ()
	{
		girlCharacter.transform.localScale = Vector3.one * 1.2f;
		girlCharacter.transform.localScale = Vector3.one;
	}

	public void OnDoneButtonClicked ()
	{
        UniversalAnalytics.LogScreenView("TattooMakingScreen");

		// paintingStarted is set only by locking a tattoo. Finishing with a locked tattoo keeps it,
		// lets go of it and clears the flag. Finishing without locking deletes the current tattoo and
		// hides the category grids.
		if (paintingStarted) {
			paintingStarted = false;
			// The locked tattoo stays in the scene. Dropping the reference means Delete, resize
			// and rotate can no longer reach it.
			tattoo = null;
		} else {
			OnDeleteButtonClicked ();

			foreach (GameObject t in tattoosCategoryGrids) {
				t.SetActive (false);
			}
		}

		bodyColliders [0].enabled = true;
		bodyColliders [1].enabled = true;
		bodyColliders [2].enabled = true;

		tattooGrid.SetActive (false);

		tattooColorGrid.SetActive (false);

		toolsGrid.SetActive (false);
		tattooMachinePanel.SetActive (false);

		doneButton2.SetActive (true);

		backgroundsButton.SetActive (true);

		Singleton<GameManager>.Instance.inPaintingMode = false;

		EmitShineParticles.Instance.EmitTheParticles ();

		// The overview pose is a fixed local position of (-35, -50, 0) with the inspector scale
		// girlScale.
		girlCharacter.transform.localPosition = new Vector3 (-35f, -50f, 0);
		girlCharacter.transform.localScale = girlScale;

		girlCharacter.transform.localScale += Vector3.right * 0.01f;
		girlCharacter.transform.localScale -= Vector3.right * 0.01f;
	}

	void SetGirlScaleBackToDefault ()
	{
		girlCharacter.transform.localScale = girlScale;

		girlCharacter.transform.localScale += Vector3.right * 0.01f;
		girlCharacter.transform.localScale -= Vector3.right * 0.01f;
	}

	/// <summary>
	/// Returns to pattern choice: hides every category grid, stops both tweens, disables the colour
	/// button and hides the machine panel.
	/// </summary>
	public void OnTattooPatternButtonClicked ()
	{
		foreach (GameObject t in tattoosCategoryGrids) {
			t.SetActive (false);
		}

		buttonTweens [0].enabled = false;
		buttonTweens [1].enabled = false;

		tattooColorButton.isEnabled = false;

		tattooMachinePanel.SetActive (false);
	}

	public void OnColorGridButtonClicked ()
	{
		buttonTweens [1].enabled = false;

		tattooAdjustGrid.SetActive (false);
	}

	public void OnTattooGridClosedClicked ()
	{
		tattooAdjustGrid.SetActive (false);
	}

	/// <summary>
	/// The tattoo being edited. Only one is held at a time, and earlier ones remain as children of
	/// their parents.
	/// </summary>
	GameObject tattoo;

	/// <summary>
	/// Ignored until a category is set. It spawns a fresh prefab under the active portion's parent.
	/// Child 0 becomes the paint target and child 1 shows the pattern, so the prefab needs at least
	/// two children. It then initialises painting, zooms the main camera and opens the adjust tools
	/// with the tattoo unlocked.
	/// </summary>
	public void OnTattooItemClicked (GameObject tattooClicked)
	{
		if (currentTattooCategory != null) {
			// Freezes the previous tattoo so that it can no longer be dragged or hit once the new
			// one appears.
			if (tattoo != null) {
				tattoo.GetComponent<Collider> ().enabled = false;
				tattoo.GetComponent<UIDragObject> ().enabled = false;
			}

			if (activeBodyPortion == 0) {
				tattoo = null;

				tattoo = NGUITools.AddChild (tattooParentUpper, tattooPrefab);
			} else if (activeBodyPortion == 1) {
				tattoo = null;

				tattoo = NGUITools.AddChild (tattooParentMiddle, tattooPrefab);
			} else if (activeBodyPortion == 2) {
				tattoo = null;

				tattoo = NGUITools.AddChild (tattooParentLower, tattooPrefab);
			}
			
			tattoo.name = "TattooOnBody";

			tattoo.SetActive (true);
			Singleton<GameManager>.Instance.tattooPaint.tattooObject = null;

			Singleton<GameManager>.Instance.tattooPaint.tattooObject = tattoo.transform.GetChild (0).gameObject;

			// The item object's name is the file name. Category Cat and item 5 load
			// BodyTattoos/Cat/5.
			Singleton<GameManager>.Instance.tattooPaint.customPatterns [0] = Resources.Load<Texture2D>("BodyTattoos/" + currentTattooCategory + "/" + tattooClicked.name);
			tattoo.transform.GetChild (1).GetComponent<UITexture> ().mainTexture = Singleton<GameManager>.Instance.tattooPaint.customPatterns [0];

			tattooGrid.SetActive (false);
			// The flag is set before InitializeEverything runs.
			Singleton<GameManager>.Instance.tattooPaint.isInitialized = true;

			Singleton<GameManager>.Instance.tattooPaint.InitializeEverything ();

			Camera.main.orthographicSize = 1f;

			tattooAdjustGrid.SetActive (true);

            // A new tattoo starts unlocked: draggable, with the open-lock icon showing.
            OnLockCloseButtonClicked();

            dragHint.SetActive (true);
			// DisableDragHint hides the hint after three seconds.
			Invoke ("DisableDragHint", 3);

			if (gestureShown) {
				gestureShown = false;
				handGesture.SetActive (true);
			}

			paintMachine.localPosition = machinePosition;
		}
	}

	public void DisableDragHint ()
	{
		dragHint.SetActive (false);
	}

	public void OnTattooColorClicked (GameObject colorIndex)
	{
		// The clicked object's name is the colour index, so "2" selects tattooColors[2]. A
		// non-numeric name makes int.Parse throw, and an out-of-range number throws on the array.
		Singleton<GameManager>.Instance.tattooPaint.paintColor = tattooColors [int.Parse (colorIndex.name)];
		machineSlotColor.color = tattooColors [int.Parse (colorIndex.name)];

		tattooColorGrid.SetActive (false);

		tattooMachinePanel.SetActive (true);
	}

	/// <summary>
	/// Clears the old texture and runs a collection before loading Backgrounds/ plus the clicked
	/// object's name.
	/// </summary>
	public void OnBackgroundClicked (GameObject bgIndex)
	{
		bgTexture.mainTexture = null;
		System.GC.Collect ();

		bgTexture.mainTexture = Resources.Load<Texture> ("Backgrounds/" + bgIndex.name);

		bgsGrid.SetActive (false);
	}

	/// <summary>
	/// Sets machinePressed, which tattooPaint reads while painting, shows the machine dot and
	/// starts the machine sound. Nothing happens when tattooPaint is null.
	/// </summary>
	public void OnMachinePressed ()
	{
		if (Singleton<GameManager>.Instance.tattooPaint != null) {
			Singleton<GameManager>.Instance.tattooPaint.machinePressed = true;
			machineDot.SetActive (true);
            Singleton<SoundManager>.Instance.PlayMachineSound();
        }
	}

	/// <summary>
	/// Mirrors OnMachinePressed: clears the flag, hides the dot and stops the loop sound.
	/// </summary>
	public void OnMachineReleased ()
	{
		if (Singleton<GameManager>.Instance.tattooPaint != null) {
			Singleton<GameManager>.Instance.tattooPaint.machinePressed = false;
			machineDot.SetActive (false);
            Singleton<SoundManager>.Instance.StopInGameLoop();
        }
	}

	/// <summary>
	/// Destroys the current tattoo at once and clears both references, so painting has no target.
	/// It does nothing when no tattoo is held.
	/// </summary>
	public void OnDeleteButtonClicked ()
	{
		if (tattoo != null) {
			DestroyImmediate (tattoo);

			tattoo = null;

			Singleton<GameManager>.Instance.tattooPaint.tattooObject = null;

			tattooAdjustGrid.SetActive (false);
		}
	}

	public void OnExpandButtonClicked ()
	{
		// Each press adds 0.1 while x is at most 1.5, so from 1.0 float rounding stops it just above 1.5.
		// Y and z change with it.
		if (tattoo != null && !tattooLocked)
        {
            if (tattoo.transform.localScale.x <= 1.5f)
            {
                tattoo.transform.localScale = tattoo.transform.localScale + (Vector3.one * 0.1f);
            }
		}
	}

	public void OnShrinkButtonClicked ()
	{
		// Each press subtracts 0.1 on all axes while x is above 0.3, so from 1.0 it stops near
		// 0.3.
		if (tattoo != null && !tattooLocked)
        {
            if (tattoo.transform.localScale.x > 0.3f)
            {
                tattoo.transform.localScale = tattoo.transform.localScale - (Vector3.one * 0.1f);
            }
		}
	}

	public void OnRotateLefButtonClicked ()
	{
		// Each press turns the tattoo 15 degrees about z. Right subtracts the same amount.
		if (tattoo != null && !tattooLocked)
        {
            tattoo.transform.localEulerAngles = tattoo.transform.localEulerAngles + (Vector3.forward * 15f);
		}
	}

	public void OnRotateRightButtonClicked ()
	{
		if (tattoo != null && !tattooLocked)
        {
            tattoo.transform.localEulerAngles = tattoo.transform.localEulerAngles - (Vector3.forward * 15f);
        }
	}

	/// <summary>
	/// While true, resize and rotate are ignored, and the tattoo's collider and drag are off.
	/// </summary>
	bool tattooLocked = false;

	/// <summary>
	/// Fixes the tattoo in place and unlocks the next step. It enables the colour button and the
	/// second tween, hides the hand gesture and sets paintingStarted, which makes Done keep the
	/// tattoo.
	/// </summary>
	public void OnLockOpenButtonClicked ()
    {
        if (tattoo != null)
        {
            tattoo.GetComponent<Collider>().enabled = false;
            tattoo.GetComponent<UIDragObject>().enabled = false;

            tattooLocked = true;

            openLockObject.SetActive(false);
            closeLockObject.SetActive(true);

            buttonTweens[1].enabled = true;

            tattooColorButton.isEnabled = true;

            handGesture.SetActive(false);

            paintingStarted = true;
        }
    }

	/// <summary>
	/// Makes the tattoo draggable and resizable again and swaps the lock icons back.
	/// </summary>
	public void OnLockCloseButtonClicked ()
    {
        if (tattoo != null)
        {
            tattoo.GetComponent<Collider>().enabled = true;
            tattoo.GetComponent<UIDragObject>().enabled = true;

            tattooLocked = false;

            openLockObject.SetActive(true);
            closeLockObject.SetActive(false);
        }
    }

	/// <summary>
	/// Shows the final screen with an ad request and particles, and hides the tap guides, tools and
	/// the remaining buttons.
	/// </summary>
	public void OnDoneButton2Clicked ()
	{
        UniversalAnalytics.LogScreenView("FinalScreen");
        
        AdsManager.ShowGameStateAd(eGameStates.GAMEOVER);
        
		tapGuides [0].SetActive (false);
		tapGuides [1].SetActive (false);
		tapGuides [2].SetActive (false);

		toolsGrid.SetActive (false);

		EmitShineParticles.Instance.EmitTheParticles ();

		finalScreen.SetActive (true);

		doneButton2.SetActive (false);

		backgroundsButton.SetActive (false);
	}

	public void OnNextCharacterButtonClicked ()
	{
		// Navigates only when no Chartboost impression is visible, so taps behind an ad are
		// ignored.
		if (!ChartboostSDK.Chartboost.isImpressionVisible ()) {
			GameNavigationController.Instance.PopMenuToState (GameNavigationController.GameState.SelectionPanel);
		}
	}

	public void OnHomeButtonClicked ()
	{
		if (!ChartboostSDK.Chartboost.isImpressionVisible ()) {
			GameNavigationController.Instance.PopMenuToState (GameNavigationController.GameState.MainMenu);
		}
	}

	public void OnShareButtonClicked ()
	{
		// Follows the same ad check before sharing a screenshot with a fixed text.
		if (!ChartboostSDK.Chartboost.isImpressionVisible ()) {
			NativeShare.Instance.ShareScreenshotWithText ("Hi, Check out my Christmas Tattoo Maker...");
		}
	}
}
