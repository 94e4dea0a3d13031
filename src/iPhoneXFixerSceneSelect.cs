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

            var newpos = contentPanel.sizeDelta;
            // Widens the scroll content and pulls the paging buttons 176 units in from each edge
            // on extra-wide screens.
            newpos.x = 8064.0f;
            contentPanel.sizeDelta = newpos;

            var new2pos = preButton.anchoredPosition;
            new2pos.x = 176.0f;
            preButton.anchoredPosition = new2pos;
            new2pos = nextButton.anchoredPosition;
            new2pos.x = -176.0f;
            nextButton.anchoredPosition = new2pos;
        }
    }
}
