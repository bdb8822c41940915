// The host's part, what Unity does when it loads the game: it builds the scene (objects and panel prefabs,
// with the fields the Inspector would set), runs frames, and turns typed taps into the buttons' calls.
using System;
using System.Linq;
using UnityEngine;
using State = GameNavigationController.GameState;
using Object = UnityEngine.Object;

public static class Example
{
    /// <summary>
    /// Each frame adds this step to Time.time; 1/32 is exact in binary, so "wait 0.5" counts down
    /// to 0 in exactly 16 frames.
    /// </summary>
    const float FrameTime = 1 / 32f;

    public static void Main()
    {
        BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
            Tap(line);
    }

    public static void BuildScene()
    {
        // Clearing the scene list and the pending Invokes lets BuildScene run again, as each test
        // does, with no objects or calls left over from before; Time.time is not reset.
        GameObject.all.Clear();
        Time.invokes.Clear();
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject root = new GameObject("UI Root");
        root.AddComponent<GameManager>().tattooPaint = root.AddComponent<TattooPaint>();
        root.AddComponent<SoundManager>().machineLoop = Child(root, "MachineSound").AddComponent<AudioSource>();
        root.AddComponent<EmitShineParticles>().shineParticles = Child(root, "ShineParticles").AddComponent<ParticleSystem>();
        // The prefab objects have no parent and stay inactive, so FindObjectsOfType skips them and
        // RunFrame neither starts nor updates them; only the controller's copies run.
        root.AddComponent<GameNavigationController>().panelPrefabs = new BasePanel[]
        {
            Panel<MainMenuPanel>(State.MainMenu), Panel<SelectionScreenPanel>(State.SelectionPanel),
            TattooMaker(), Panel<StorePanel>(State.Store), RateUs(), Panel<PrivacyPolicyPanel>(State.PrivacyPolicy)
        };
        // This frame starts every component; the controller's Start pushes the main menu, and
        // RunFrame keeps starting new components within the same frame, so the menu's copy starts
        // here too.
        Time.RunFrame(FrameTime);
    }

    /// <summary>"Method [name]", "drag name dx dy" or "wait seconds" (README); one frame runs after each.</summary>
    public static void Tap(string line)
    {
        // Words are split on runs of spaces; a blank line returns before any frame runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // A missing word, a number that does not parse or a method that throws each print one
        // error line, and the frame below still runs.
        try
        {
            if (words[0] == "wait")
                for (float left = float.Parse(words[1]); left > 0; left -= FrameTime)
                    Time.RunFrame(FrameTime);
            else if (words[0] == "drag")
                GameObject.Find(words[1]).GetComponent<UIDragObject>().OnDrag(new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0));
            else
            {
                // FindObjectsOfType lists the oldest first, so the newest active panel with a
                // public method of that name takes the tap, such as a popup over the panel beneath
                // it.
                BasePanel panel = Object.FindObjectsOfType<BasePanel>().LastOrDefault(p => p.GetType().GetMethod(words[0]) != null)
                    ?? throw new MissingMethodException("no panel on screen has " + words[0]);
                var method = panel.GetType().GetMethod(words[0]);
                // A method with a parameter receives this object, named by the second word or else
                // by the method name; being inactive it is skipped by GameObject.Find, and the
                // finally destroys it even when the call throws.
                var button = new GameObject(words.Length > 1 ? words[1] : words[0]) { activeSelf = false };
                try { method.Invoke(panel, method.GetParameters().Length == 0 ? null : new object[] { button }); }
                finally { Object.DestroyImmediate(button); }
            }
        }
        catch (Exception e)
        {
            // Reflection wraps whatever the invoked method throws in TargetInvocationException, so
            // its inner message is the one printed.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        Time.RunFrame(FrameTime);
    }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, bool active = true)
    {
        var child = new GameObject(name) { activeSelf = active };
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }

    /// <summary>A prefab: kept inactive, and shown by the navigation controller's copies.</summary>
    static T Panel<T>(State state) where T : BasePanel
    {
        T panel = new GameObject(typeof(T).Name) { activeSelf = false }.AddComponent<T>();
        panel.state = state;
        return panel;
    }

    static BasePanel RateUs()
    {
        RateScript rate = Panel<RateScript>(State.RateUsPopup);
        rate.isPopup = true;
        // The stars are named 1 to 5 in child order, the order in which the tests read their
        // textures.
        rate.starsRoot = Child(rate.gameObject, "Stars");
        for (int i = 1; i <= 5; i++)
            Child(rate.starsRoot, i.ToString()).AddComponent<UITexture>();
        // These textures lie outside the prefab, so every copy of the panel shares them, and their
        // names are what the tests compare.
        rate.emptyStar = new Texture2D(1, 1) { name = "EmptyStar" };
        rate.fullStar = new Texture2D(1, 1) { name = "FullStar" };
        return rate;
    }

    /// <summary>Zooming in puts the area's container at the origin, three pixels left of the machine's point.</summary>
    static BasePanel TattooMaker()
    {
        TattooMakingPanel p = Panel<TattooMakingPanel>(State.TattooMakerPanel);
        GameObject g = p.gameObject;
        // Each reference set below points into this prefab; Instantiate remaps such public fields,
        // arrays included, to the matching objects of the copy, so a shown panel uses its own
        // children.
        p.girlCharacter = Child(g, "GirlCharacter", -35, -50);
        p.girlCharacter.AddComponent<UIPanel>();
        p.girlScale = Vector3.one * 0.5f;
        p.girlCharacter.transform.localScale = p.girlScale;
        // Each position negates the offset of the same-index container below, upper (0, 100)
        // against (0, -100), so at unit scale that container lands on the panel's origin.
        p.girlPositions = new[] { new Vector3(0, -100, 0), Vector3.zero, new Vector3(0, 100, 0) };
        p.girlTexture = Child(p.girlCharacter, "Girl").AddComponent<UITexture>();
        p.tattooParentUpper = Child(p.girlCharacter, "UpperTattooContainer", 0, 100);
        p.tattooParentMiddle = Child(p.girlCharacter, "MiddleTattooContainer");
        p.tattooParentLower = Child(p.girlCharacter, "LowerTattooContainer", 0, -100);
        p.bodyColliders = new[] { p.tattooParentUpper, p.tattooParentMiddle, p.tattooParentLower }.Select(c => c.AddComponent<BoxCollider>()).ToArray();
        p.tapGuides = new[] { Child(g, "UpperTapGuide"), Child(g, "MiddleTapGuide"), Child(g, "LowerTapGuide") };

        // The tattoo template drags its own transform, which the copy's remapped field turns into
        // the copy's own, and it keeps PaintLayer as child 0 and Pattern as child 1, the indices
        // the tests use.
        p.tattooPrefab = Child(g, "Tattoo", active: false);
        p.tattooPrefab.AddComponent<BoxCollider>();
        p.tattooPrefab.AddComponent<UIDragObject>().target = p.tattooPrefab.transform;
        Child(p.tattooPrefab, "PaintLayer").AddComponent<UITexture>();
        Child(p.tattooPrefab, "Pattern").AddComponent<UITexture>();

        p.toolsGrid = Child(g, "ToolsGrid", active: false);
        p.buttonTweens = new[] { Child(p.toolsGrid, "PatternButton").AddComponent<TweenScale>(), Child(p.toolsGrid, "ColorButton").AddComponent<TweenScale>() };
        p.tattooColorButton = p.buttonTweens[1].gameObject.AddComponent<UIButton>();
        p.tattooGrid = Child(g, "TattooGrid");
        p.tattoosCategoryGrids = new[] { Child(p.tattooGrid, "StarsGrid") };
        p.tattooAdjustGrid = Child(g, "TattooAdjustGrid", active: false);
        p.openLockObject = Child(p.tattooAdjustGrid, "OpenLock");
        p.closeLockObject = Child(p.tattooAdjustGrid, "CloseLock", active: false);
        p.tattooColorGrid = Child(g, "TattooColorGrid");
        p.tattooColors = new[] { new Color(0, 0, 0), new Color(0.8f, 0, 0), new Color(0, 0.5f, 0), new Color(0, 0, 0.8f) };
        p.tattooMachinePanel = Child(g, "TattooMachinePanel", active: false);
        p.paintMachine = Child(p.tattooMachinePanel, "PaintMachine").transform;
        p.machinePosition = new Vector3(3, 0, 0);
        p.machineSlotColor = Child(p.tattooMachinePanel, "MachineSlot").AddComponent<UITexture>();
        p.machineDot = Child(p.tattooMachinePanel, "MachineDot", active: false);
        p.handGesture = Child(g, "HandGesture", active: false);
        p.dragHint = Child(g, "DragHint", active: false);
        p.bgTexture = Child(g, "Background").AddComponent<UITexture>();
        p.backgroundsButton = Child(g, "BackgroundsButton");
        p.bgsGrid = Child(g, "BackgroundsGrid");
        p.doneButton2 = Child(g, "DoneButton2", active: false);
        p.finalScreen = Child(g, "FinalScreen", active: false);
        return p;
    }
}
