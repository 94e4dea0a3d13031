/*
 * On screens wider than 2:1, the level select canvas scales with height. The content panel is
 * widened to 8064 units, and the previous and next buttons are moved to x = 176 and x = -176.
 */
using UnityEngine;
using UnityEngine.UI;

public class iPhoneXFixerSceneSelect : MonoBehaviour
{
    public  RectTransform       selectPanel;
    public  RectTransform       contentPanel;
    public  RectTransform       preButton;
    public  RectTransform       nextButton;

    void Start()
    {
        if (Screen.width * 1.0f / (Screen.height * 1.0f) > 2)
        {
            //this phone have no home button 
            var canvasScaler = this.GetComponent<CanvasScaler>();
            canvasScaler.matchWidthOrHeight = 1;

            // Only the width of sizeDelta changes; the height is kept.
            var newSize = contentPanel.sizeDelta;
            newSize.x = 8064.0f;
            contentPanel.sizeDelta = newSize;

            // The buttons get mirrored x values; their anchored y stays unchanged.
            var newpos = preButton.anchoredPosition;
            newpos.x = 176.0f;
            preButton.anchoredPosition = newpos;
            newpos = nextButton.anchoredPosition;
            newpos.x = -176.0f;
            nextButton.anchoredPosition = newpos;
        }
    }
}
