using UnityEngine;

/// <summary>
/// Keeps this object across scene loads and caps rendering at 60 frames per second.
/// </summary>
public class MainScriptsController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Application.targetFrameRate = 60;
    }
}
