using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stack of states, each shown by a new instance of its panel prefab. Pushing a panel that is not a
/// popup removes the panels below it; they are created again, and start again, when they come back on top.
/// </summary>
public class GameNavigationController : Singleton<GameNavigationController>
{
    public enum GameState { MainMenu, SelectionPanel, TattooMakerPanel, Store, RateUsPopup, PrivacyPolicy }

    public BasePanel[] panelPrefabs;

    readonly List<GameState> states = new List<GameState>();
    readonly List<BasePanel> shown = new List<BasePanel>();

    void Start()
    {
        PushPanel(GameState.MainMenu);
    }

    public void PushPanel(GameState state)
    {
        BasePanel panel = Show(state);
        for (int i = 0; i < shown.Count && !panel.isPopup; i++)
        {
            if (shown[i] != null)
                Destroy(shown[i].gameObject);
            shown[i] = null;
        }
        states.Add(state);
        shown.Add(panel);
    }

    public void PopMenu()
    {
        Pop();
        ShowTop();
    }

    public void PopMenuToState(GameState state)
    {
        while (states.Count > 1 && states[states.Count - 1] != state)
            Pop();
        ShowTop();
    }

    void Pop()
    {
        int top = states.Count - 1;
        if (shown[top] != null)
            Destroy(shown[top].gameObject);
        states.RemoveAt(top);
        shown.RemoveAt(top);
    }

    void ShowTop()
    {
        int top = states.Count - 1;
        if (shown[top] == null)
            shown[top] = Show(states[top]);
    }

    BasePanel Show(GameState state)
    {
        BasePanel prefab = System.Array.Find(panelPrefabs, p => p.state == state);
        GameObject panel = Instantiate(prefab.gameObject);
        panel.transform.SetParent(transform);
        panel.SetActive(true);
        return panel.GetComponent<BasePanel>();
    }
}
