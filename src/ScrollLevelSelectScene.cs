/*
 * Turns a horizontal ScrollRect into a paged chapter picker: each page has a fixed normalized
 * scroll position, and Update eases the scroll toward the target page whenever no drag is in
 * progress. A drag longer than a screen-scaled threshold moves one page, shorter drags snap back,
 * and the next and previous buttons also step one page. Each page change updates the indicator
 * toggles and hides the arrow button at either end. The starting page comes from the last played
 * level number saved by the level-select screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollLevelSelectScene : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private ScrollRect scrollRect;
    //分为多少页
    private int pageCount;
    /// <summary>
    /// Normalized horizontal position of each page, evenly spaced from 0 to 1.
    /// </summary>
    private float[] pageArray;

    /// <summary>
    /// Page position Update eases toward; set in Start and changed by drags and the arrow buttons.
    /// </summary>
    private float targetHorizontalPosition;
    private float speed = 8;
    private bool isDraging;
    /// <summary>
    /// Index of the targeted page, kept within 0..pageCount-1 by clamping and the button bounds
    /// checks.
    /// </summary>
    private int currentIndex;
    private GameObject nextBtn;
    private GameObject prevBtn;
    private Toggle[] indicatorToggle;
    //用float保留触碰滑动的上个坐标
    private float beginX;
    //float的变量来记录最小滑动的距离的值
    private float moveMinDistance = 300;
    void Start()
    {
        // The swipe threshold is tuned for a 2208-pixel-wide screen and scales with width, e.g.
        // 300 becomes 150 at 1104 pixels.
        float ratio = (float)Screen.width / 2208;
        moveMinDistance = moveMinDistance * ratio;
        pageCount = GameObject.Find("Canvas/ChapterScrollView/Viewport/Content").transform.childCount;
        pageArray = new float[pageCount];
        for (int i = 0; i < pageCount; i++)
        {
            // Evenly spaced positions, e.g. 4 pages give 0, 1/3, 2/3 and 1.
            pageArray[i] = (1.0f / (pageCount - 1)) * i;
        }

        scrollRect = transform.GetComponent<ScrollRect>();

        nextBtn = GameObject.Find("Canvas/ChapterScrollView/NextChapterButton");
        prevBtn = GameObject.Find("Canvas/ChapterScrollView/PrevChapterButton");
        indicatorToggle = new Toggle[pageCount];
        for (int i = 0; i < indicatorToggle.Length; i++)
        {
            // Each page needs a Toggle_i indicator at this path; if GameObject.Find returns null,
            // the GetComponent call throws NullReferenceException.
            indicatorToggle[i] = GameObject.Find(string.Format("Canvas/ChapterScrollView/Indicator/Toggle_{0}", i)).GetComponent<Toggle>();
        }

        // Integer division maps a level number to its chapter page, e.g. level 23 with 10 levels
        // per chapter opens page 2.
        currentIndex = GamePlayerPrefs.GetInt(GameData.KeyCurrentLevelNum, 0) / GameData.ChapterPerLevelCount;
        // Both the scroll and the target are set, so the view starts on the page without easing
        // in.
        scrollRect.horizontalNormalizedPosition = targetHorizontalPosition = pageArray[currentIndex];

        SwitchIndicatorToggle();
        HideScrollButton();
    }

    void Update()
    {
        // Easing pauses during a drag so it does not fight the user's finger.
        if (!isDraging)
        {
            // Lerp closes deltaTime*8 of the remaining gap each frame, about 13% at 60 fps, giving
            // an ease-out toward the page.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition,
                targetHorizontalPosition, Time.deltaTime * speed);
        }
    }

    #region 继承拖动接口后必须实现的方法
    public void OnBeginDrag(PointerEventData eventData)
    {
        isDraging = true;
        //拖拽起始位置
        beginX = eventData.pressPosition.x;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        isDraging = false;
        //currentIndex当前第几页
        int tempIndex = currentIndex;

        //拖拽结束位置
        float endX = eventData.position.x;
        //拖拽大于最小距离 将当前页数+1 最后赋给当前位置
        if (beginX - endX > moveMinDistance)
        {
            // The finger moved left past the threshold, so advance a page; smaller moves either
            // way leave the index unchanged and snap back.
            tempIndex++;
        }
        //小于最小距离后翻上一页 最后赋给当前位置
        if (endX - beginX > moveMinDistance)
        {
            // The finger moved right past the threshold, so go back a page.
            tempIndex--;
        }
        // Clamp to valid pages, e.g. swiping right on page 0 gives -1, which becomes 0.
        tempIndex = tempIndex < 0 ? 0 : tempIndex;
        tempIndex = tempIndex >= pageCount ? pageCount - 1 : tempIndex;

        targetHorizontalPosition = pageArray[tempIndex];

        currentIndex = tempIndex;

        SwitchIndicatorToggle();
        HideScrollButton();
    }
    #endregion

    public void NextChapterLevel()
    {
        SoundManager.Instance.PlayClickSound();
        // Ignored on the last page; isDraging is cleared so Update resumes easing toward the new
        // target.
        if (currentIndex < pageArray.Length - 1)
        {
            isDraging = false;
            currentIndex++;
            targetHorizontalPosition = pageArray[currentIndex];
            HideScrollButton();
            SwitchIndicatorToggle();
        }
    }

    public void PrevChapterLevel()
    {
        SoundManager.Instance.PlayClickSound();
        if (currentIndex > 0)
        {
            isDraging = false;
            currentIndex--;
            targetHorizontalPosition = pageArray[currentIndex];
            HideScrollButton();
            SwitchIndicatorToggle();
        }
    }

    /// <summary>
    /// Exactly one toggle, the current page's, is left on.
    /// </summary>
    private void SwitchIndicatorToggle()
    {
        for(int i=0; i< indicatorToggle.Length;i++)
        {
            if(i == currentIndex)
            {
                indicatorToggle[i].isOn = true;
            }
            else
            {
                indicatorToggle[i].isOn = false;
            }
        }
    }

    private void HideScrollButton()
    {
        // Both buttons are re-enabled first, then hidden at the ends; with a single page both end
        // up hidden.
        nextBtn.SetActive(true);
        prevBtn.SetActive(true);
        if (currentIndex == 0)
        {
            prevBtn.SetActive(false);
        }
        if (currentIndex == pageArray.Length - 1)
        {
            nextBtn.SetActive(false);
        }
    }
}
