using UnityEngine;

/// <summary>
/// Instance is the scene's active object of type T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get { return FindObjectOfType<T>(); }
    }
}
