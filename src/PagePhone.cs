/*
 * Drives the single guide page for using a phone as the controller: ShowStep takes a step number
 * and switches the page into the matching state. Each page method first sets the description and
 * page-number texts to transparent white. It then sets their content, starts Utils.CycleColor
 * coroutines from transparent to opaque white, and has the IAnimation on animationContainer play a
 * numbered clip. The finish methods toggle showGroup, the full-screen pictures in bigPictureGroup
 * and the done mark. selectedCardNum carries the chosen poster from SecondPageFinish to
 * ThirdPageFinish, and Update passes left and right swipes to Posters whatever the current step
 * is.
 */
using UnityEngine;
using UnityEngine.UI;

public class PagePhone : MonoBehaviour, IPageController
{
    /// <summary>
    /// Local X offset that FifthPage gives this page's transform while the recenter panel is shown;
    /// FifthPageFinish sets it back to 0.
    /// </summary>
    private const float CONTAINER_WRONG_POSITION_X = -860;

    public const float MAX_STEP = 10;

    public const int CLICK_PHONE_HANDLE = 2;
    public const int BACK_PHONE_HANDLE = 3;
    public const int SLIDE_PHONE_HANDLE = 1;
    public const int HOME_PHONE_HANDLE = 4;
    public const int RECENTER_PHONE_HANDLE = 6;
    public const int UP_PHONE_HANDLE = 5;
    public const int DOWN_PHONE_HANDLE = 0;
    /// <summary>
    /// Clip index played for step 8 in ShowStep.
    /// </summary>
    public const int PHONE_FRONT_VIEW = 9;

    // 通用页面组件
    // 对钩图片
    [SerializeField]
    private DoneMark doneMark;

    // 底部文字
    [SerializeField]
    private Text pageDescription;

    // 页码
    [SerializeField]
    private Text pageNumber;

    // 海报管理
    [SerializeField]
    private Posters posters;

    // 页面描述文字
    [SerializeField]
    private PagePhoneDescription description;

    // 页码
    [SerializeField]
    private PhonePager phonePager;

    // 滚动之前的海报
    [SerializeField]
    private Transform postersContainer;

    // 回中视频后置灰
    [SerializeField]
    private GameObject recenterBg;

    // 视频背景
    [SerializeField]
    private GameObject videoPlayerBackground;

    // 组件组
    [SerializeField]
    private GameObject[] showGroup;

    // 返回视频提示
    [SerializeField]
    private GameObject recenterPanel;

    // 全屏显示时的图片
    [SerializeField]
    private GameObject[] bigPictureGroup;

    // 海报框，为开始第二第三交互而准备
    [SerializeField]
    private GameObject posterFrame;

    // 动画播放控制器
    [SerializeField]
    private GameObject animationContainer;

    /// <summary>
    /// Resolved in Awake from animationContainer. Play takes a clip index and a flag; the page
    /// methods use indices 0 to 6, and step 8 uses PHONE_FRONT_VIEW.
    /// </summary>
    private IAnimation videoPlayerController;

    // 渐变动画持续时间
    private const float ALPHA_DURATION = 0.5f;

    // 选中的海报编号
    private int selectedCardNum;

    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
        Init();
    }

    private void Update()
    {
        //滑动海报
        if (Application.platform == RuntimePlatform.Android)
        {
            // On device, swipes on the first controller's touchpad move through the posters: a
            // left swipe passes true to Swipe and a right swipe passes false. Only one direction
            // is handled per frame.
            if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeLeft())
            {
                posters.Swipe(true);
            }
            else if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeRight())
            {
                posters.Swipe(false);
            }
        }
        else
        {
            // Off Android, the N and M keys stand in for left and right swipes and react on the
            // frame the key goes down.
            if (Input.GetKeyDown(KeyCode.N))
            {
                // 模拟左滑
                posters.Swipe(true);
            }
            else if(Input.GetKeyDown(KeyCode.M))
            {
                // 模拟右滑
                posters.Swipe(false);
            }
        }
    }

    void Awake()
    {
        // Awake runs before Start, so the controller is ready before Init and before any page
        // method calls Play or SetPosition.
        videoPlayerController = animationContainer.GetComponent<IAnimation>();
    }

    /// <summary>
    /// 初始化内容
    /// </summary>
    private void Init()
    {
        doneMark.HideMark();
        // showAll is false, so the 3 is never read and every full-screen picture is hidden at
        // start.
        ShowBigPoster(bigPictureGroup, 3, false);
    }

    /// <summary>
    /// 统一各个组件显示状态
    /// </summary>
    /// <param name="items">操作的组件</param>
    /// <param name="isShow">是否显示</param>
    private void ShowItems(GameObject[] items, bool isShow)
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(isShow);
        }
    }

    /// <summary>
    /// 显示一个大图
    /// </summary>
    /// <param name="items">大图集合</param>
    /// <param name="num">显示的图片编号</param>
    /// <param name="showAll">是否显示全部</param>
    private void ShowBigPoster(GameObject[] items, int num, bool showAll = true)
    {
        // With showAll false, num is ignored and all items are deactivated.
        if (!showAll)
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetActive(false);
            }
            return;
        }

        // Only the item at index num is activated and all others are deactivated; for example, num
        // 2 on four items shows only the third. A num outside 0 to Length-1 leaves every item
        // hidden.
        for (int i = 0; i < items.Length; i++)
        {
            if (i == num)
            {
                items[i].SetActive(true);
            }
            else
            {
                items[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 用于提示点击手柄下方的圆形按钮
    /// </summary>
    private void PromptPage()
    {
        // Both texts are made transparent, but only the description gets a CycleColor coroutine,
        // so the page number stays invisible on the prompt.
        pageDescription.color = new Color(1, 1, 1, 0);
        pageNumber.color = new Color(1, 1, 1, 0);
        description.SetText(0);
        StartCoroutine(Utils.CycleColor(pageDescription, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        // Disables the video background image and enables the animation container so clip 0 plays
        // without the backdrop. The poster group, recenter background and recenter panel are
        // hidden.
        videoPlayerBackground.GetComponent<Image>().enabled = false;
        animationContainer.SetActive(true);
        videoPlayerController.Play(0, false);
        ShowItems(showGroup, false);
        recenterBg.SetActive(false);
        recenterPanel.SetActive(false);
    }

    /// <summary>
    /// 第一页
    /// </summary>
    private void FirstPage()
    {
        // The colour is set to transparent before the CycleColor coroutine starts from that same
        // value, so the new text starts from zero alpha instead of first showing fully opaque.
        pageDescription.color = new Color(1, 1, 1, 0);
        description.SetText(1);
        StartCoroutine(Utils.CycleColor(pageDescription, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        pageNumber.color = new Color(1, 1, 1, 0);
        // The pager gets the page index and 6; the page methods pass 1 through 6 in order.
        phonePager.SetPager(1, 6);
        StartCoroutine(Utils.CycleColor(pageNumber, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        // Only FirstPage sets the animation position; the later pages keep whatever it was set to.
        videoPlayerController.SetPosition(new Vector3(0, -115, 0));
        videoPlayerController.Play(1, true);
        ShowItems(showGroup, true);
        // The posters are reset and their container is moved back to the origin, so the carousel
        // starts from its initial state each time the first page is entered.
        posters.ResetOnEnd();
        postersContainer.localPosition = Vector3.zero;
        doneMark.HideMark();
    }

    /// <summary>
    /// 第二页
    /// </summary>
    private void SecondPage()
    {
        pageDescription.color = new Color(1, 1, 1, 0);
        description.SetText(2);
        StartCoroutine(Utils.CycleColor(pageDescription, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        pageNumber.color = new Color(1, 1, 1, 0);
        phonePager.SetPager(2, 6);
        StartCoroutine(Utils.CycleColor(pageNumber, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        // SelectedIndex is read here and read again in SecondPageFinish; only the later value
        // decides which big picture is shown.
        selectedCardNum = posters.SelectedIndex - 1;
        postersContainer.localPosition = Vector3.zero;
        videoPlayerController.Play(2, true);
        posterFrame.SetActive(false);
        doneMark.HideMark();
    }

    /// <summary>
    /// 第二页结束
    /// </summary>
    private void SecondPageFinish()
    {
        ShowItems(showGroup, false);
        selectedCardNum = posters.SelectedIndex - 1;
        // Index 0 gives -1, which maps to 3; SelectedIndex 2 gives 1, so the second big picture is
        // shown.
        if (selectedCardNum < 0)
        {
            selectedCardNum = 3;
        }
        
        // Shows only the picture at selectedCardNum while showGroup stays hidden, then shows the
        // done mark.
        ShowBigPoster(bigPictureGroup, selectedCardNum,true);
        posterFrame.SetActive(false);
        postersContainer.localPosition = Vector3.zero;
        doneMark.ShowMark();
    }

    /// <summary>
    /// 第三页
    /// </summary>
    private void ThirdPage()
    {
        pageDescription.color = new Color(1, 1, 1, 0);
        description.SetText(3);
        StartCoroutine(Utils.CycleColor(pageDescription, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        pageNumber.color = new Color(1, 1, 1, 0);
        phonePager.SetPager(3, 6);
        StartCoroutine(Utils.CycleColor(pageNumber, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        videoPlayerController.Play(3, true);
        // Passes -1 to Posters.ReturnSelectedCard before moving the container back to the origin.
        posters.ReturnSelectedCard(-1);
        postersContainer.localPosition = Vector3.zero;
        doneMark.HideMark();
    }

    /// <summary>
    /// 第三页结束
    /// </summary>
    private void ThirdPageFinish()
    {
        ShowItems(showGroup, true);
        // showAll is false, so every big picture is hidden and selectedCardNum is not read;
        // showGroup is shown again instead.
        ShowBigPoster(bigPictureGroup, selectedCardNum, false);
        postersContainer.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 第四页
    /// </summary>
    private void FourthPage()
    {
        doneMark.HideMark();
        pageDescription.color = new Color(1, 1, 1, 0);
        description.SetText(4);
        StartCoroutine(Utils.CycleColor(pageDescription, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        pageNumber.color = new Color(1, 1, 1, 0);
        phonePager.SetPager(4, 6);
        StartCoroutine(Utils.CycleColor(pageNumber, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        videoPlayerController.Play(4, true);
        ShowItems(showGroup, true);
    }

    /// <summary>
    /// 第四页结束
    /// </summary>
    private void FourthPageFinish()
    {
        // The grey recenterBg stays active behind the done mark until SixthPage turns it off.
        ShowItems(showGroup, false);
        recenterBg.SetActive(true);
        doneMark.ShowMark();
    }

    /// <summary>
    /// 第五页
    /// </summary>
    private void FifthPage()
    {
        pageDescription.color = new Color(1, 1, 1, 0);
        description.SetText(5);
        StartCoroutine(Utils.CycleColor(pageDescription, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        pageNumber.color = new Color(1, 1, 1, 0);
        phonePager.SetPager(5, 6);
        StartCoroutine(Utils.CycleColor(pageNumber, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        doneMark.HideMark();
        // Plays clip 5 with the flag false, hides the posters container and moves the whole page
        // left by CONTAINER_WRONG_POSITION_X while recenterPanel is shown.
        videoPlayerController.Play(5, false);
        postersContainer.gameObject.SetActive(false);
        transform.localPosition = new Vector3(CONTAINER_WRONG_POSITION_X, 0, 0);
        recenterPanel.SetActive(true);
    }

    /// <summary>
    /// 第五页结束
    /// </summary>
    private void FifthPageFinish()
    {
        // Moves the page back to X 0, hides the recenter panel and returns to clip 0;
        // postersContainer is not reactivated here.
        transform.localPosition = new Vector3(0, 0, 0);
        recenterPanel.SetActive(false);
        videoPlayerController.Play(0, false);
        transform.localPosition = new Vector3(0, 0, 0);
        doneMark.ShowMark();
    }

    /// <summary>
    /// 第六页
    /// </summary>
    private void SixthPage()
    {
        pageDescription.color = new Color(1, 1, 1, 0);
        description.SetText(6);
        StartCoroutine(Utils.CycleColor(pageDescription, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        pageNumber.color = new Color(1, 1, 1, 0);
        phonePager.SetPager(6, 6);
        StartCoroutine(Utils.CycleColor(pageNumber, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), ALPHA_DURATION));
        recenterBg.SetActive(false);
        // Plays the same clip index 5 as FifthPage and removes the grey backdrop that
        // FourthPageFinish turned on.
        videoPlayerController.Play(5, false);
        doneMark.HideMark();
    }

    /// <summary>
    /// 显示指定页面
    /// </summary>
    /// <param name="step">步数</param>
    public void ShowStep(int step)
    {
        // Step numbers are not consecutive; each case maps a value from PhoneOobeManager.ShowPage
        // to one page state. Steps 1 and 5 only show the done mark, 16 and 8 only change the clip,
        // and unlisted values such as 2, 3, 9 and 10 do nothing.
        switch (step)
        {
            //没有点击手柄键操作灯闪烁视频
            case 11:
                PromptPage();
                break;
            //第一页面没有选中海报，icon灯亮显示
            case 0:
                FirstPage();
                break;
            //启动第二页，点击手柄圆形按钮
            case 1:
                doneMark.ShowMark();
                break;
            //第二页面没有选中海报，icon灯亮显示
            case 4:
                SecondPage();
                break;
            //第二页面选中海报
            case 12:
                SecondPageFinish();
                break;
            //第三页面没有选中海报，icon灯亮显示
            case 122:
                ThirdPage();
                break;
            //第三页面选中海报
            case 13:
                ThirdPageFinish();
                break;
            //启动第四页，滑动手柄屏幕
            case 5:
                doneMark.ShowMark();
                break;
            //第四页面没有选中海报，icon灯亮显示
            case 14:
                FourthPage();
                break;
            //第四页面选中海报
            case 15:
                FourthPageFinish();
                break;
            //第五页面没有选中海报，icon灯亮显示
            case 6:
                FifthPage();
                break;
            //第五页面选中海报
            case 16:
                // Plays clip 6 with the flag true and leaves the page-five texts as they are.
                videoPlayerController.Play(6, true);
                break;
            //第五页面选中海报
            case 17:
                FifthPageFinish();
                break;
            //第六页面没有选中海报，icon灯亮显示
            case 7:
                SixthPage();
                break;
            case 8:
                videoPlayerController.Play(PHONE_FRONT_VIEW, true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 是否点击了海报，用于外部调用
    /// </summary>
    /// <returns></returns>
    public bool IsCardSelected()
    {
        // Delegates to Posters; on Android, PhoneOobeManager polls this every frame to set the
        // CardSelected trigger.
        return posters.IsCardSelected();
    }
}
