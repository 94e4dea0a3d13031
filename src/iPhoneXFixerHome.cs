/*
 * On screens wider than 2:1, the home canvas scales with height. The setting panel is placed at a
 * fixed anchored x, and the select panel is pulled in from both sides.
 */
using UnityEngine;
using UnityEngine.UI;

public class iPhoneXFixerHome : MonoBehaviour
{
    public  RectTransform       settingPanel;
    public  RectTransform       selectPanel;

    void Start()
    {
        if (Screen.width * 1.0f / (Screen.height * 1.0f) > 2)
        {
            //this phone have no home button 
            var canvasScaler = this.GetComponent<CanvasScaler>();
            canvasScaler.matchWidthOrHeight = 1;

            // Only x changes; the panel keeps its anchored y.
            var newpos = settingPanel.anchoredPosition;
            newpos.x = 272.57f;
            settingPanel.anchoredPosition = newpos;

            // offsetMin.x of 70 and offsetMax.x of -70 move both horizontal edges 70 units inward
            // from their anchors.
            var min = selectPanel.offsetMin;
            min.x = 70.0f;
            selectPanel.offsetMin = min;
            var max = selectPanel.offsetMax;
            max.x = -70.0f;
            selectPanel.offsetMax = max;
        }       
    }
}
