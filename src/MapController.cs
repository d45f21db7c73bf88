/*
 * Sizes the optional Soon label to the canvas width and passes mission group choices on to
 * LevelsManager.
 */
using UnityEngine;

public class MapController : MonoBehaviour {
    LevelsManager LevelsMngr;
    UnityEngine.Canvas MainCanvas;
    public UnityEngine.UI.Text Soon;
    // Use this for initialization
    void Start () {
		LevelsMngr = GameObject.FindGameObjectWithTag("MainScripts").GetComponent<LevelsManager>();
        MainCanvas = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<Canvas>();
		if (Soon != null)
		{
			// Screen pixels divided by the scale factor give canvas units: 1920 px at scale 1.5 is
			// 1280 wide, with local x set to 640.
			float width = MainCanvas.pixelRect.width/MainCanvas.scaleFactor;
			Soon.rectTransform.sizeDelta = new Vector2 (width, 100);
			Soon.rectTransform.localPosition = new Vector3 (width * 0.5f, Soon.rectTransform.localPosition.y, Soon.rectTransform.localPosition.z);
		}
	}
    public void ChangeMissionGroup(int id)
    {
        LevelsMngr.ChangeMissionGroup(id);
    }
}
