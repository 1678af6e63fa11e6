/*
 * Sets the UI camera's orthographic size from the real screen, measured against a 960x640 design;
 * Start must store the design ratio before FitScreen compares against it.
 */
using UnityEngine;

public class ScreenFit : MonoBehaviour {
    const int screenWidth = 960;
    const int screenHeight = 640;

    float ratio;
    public Camera uiCamera;

    // Use this for initialization
    void Start () {
        ratio = (float)screenHeight / (float)screenWidth;
        FitScreen();
    }
   
    void FitScreen()
    {
        if (uiCamera == null) return;
        float ratioTemp = (float)Screen.height / (float)Screen.width;

        // E.g. 1024x768 gives 0.75 > 0.667, so size = 960/1024 = 0.9375; 1920x1080 gives 0.5625,
        // so size = 640/1080 ≈ 0.593.
        if (ratioTemp > ratio) //Height longer
        {
            uiCamera.orthographicSize = (screenWidth * 1.0f) / Screen.width;
        }
        else // Width longer
        {
            uiCamera.orthographicSize = (screenHeight * 1.0f) / Screen.height;
        }
    }
}
