// Stand-in for the NGUI widgets that the game's scripts use: plain components holding what the scripts
// set, a drag that moves its target, and AddChild. Drawing is the renderer's and is not done here.
using UnityEngine;

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    public Color color = new Color(1, 1, 1);
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class TweenScale : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
    public Texture2D clipTexture;
}

public class UIDragObject : MonoBehaviour
{
    public Transform target;

    /// <summary>Sent while the object is dragged; only an enabled drag moves the target.</summary>
    public void OnDrag(Vector3 delta)
    {
        if (enabled)
            target.localPosition = target.localPosition + delta;
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject child = Object.Instantiate(prefab);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = Vector3.zero;
        child.transform.localEulerAngles = Vector3.zero;
        child.transform.localScale = Vector3.one;
        return child;
    }
}
