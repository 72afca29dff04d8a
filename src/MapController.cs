/*
 * Map screen component. On start it calls showChap on the current Android activity through the
 * Unity player bridge, finds LevelsManager and the main canvas, and stretches the optional Soon
 * text across the canvas. ChangeMissionGroup forwards a group id to LevelsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    LevelsManager LevelsMngr;
    Canvas MainCanvas;
    public Text Soon;

    // Use this for initialization
    void Start ()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call("showChap");
        LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        MainCanvas = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<Canvas>();
        if (Soon != null)
        {
            // Converts pixels to canvas units: 1080 pixels at scale factor 1.5 gives 720, so the
            // text becomes 720 wide and is moved to x = 360.
            float width = MainCanvas.pixelRect.width / MainCanvas.scaleFactor;

            Soon.rectTransform.sizeDelta = new Vector2(width, 100);
            Soon.rectTransform.localPosition = new Vector3(width * 0.5f, Soon.rectTransform.localPosition.y, Soon.rectTransform.localPosition.z);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ChangeMissionGroup(int id)
    {
        LevelsMngr.ChangeMissionGroup(id);
    }
}
