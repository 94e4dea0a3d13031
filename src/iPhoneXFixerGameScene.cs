/*
 * On screens wider than 2:1, sets this object's CanvasScaler to match height fully, so the UI
 * scales with screen height.
 */
using UnityEngine;
using UnityEngine.UI;

public class iPhoneXFixerGameScene : MonoBehaviour
{
    void Start()
    {
        // For example, 2436 × 1125 gives 2.17 and switches the scaler, while 1920 × 1080 gives
        // 1.78 and leaves it unchanged.
        if (Screen.width * 1.0f / (Screen.height * 1.0f) > 2)
        {
            //this phone have no home button 
            var canvasScaler = this.GetComponent<CanvasScaler>();
            canvasScaler.matchWidthOrHeight = 1;
        }
    }
}
