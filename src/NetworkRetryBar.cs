/*
 * Shows a retry bar when Android reports a network failure and requests the featured content again
 * on click. OnRetryBarDataReceived takes a code string: "0" hides the child bar and any other
 * value shows it. On Android, clicks call FeaturedCanvasControllerV3.RequestDataFromServer at most
 * once per three seconds and hide the bar at once. AdjustRect sizes the bar to its text each frame
 * and after each visibility change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class NetworkRetryBar : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    private const string TAG = "NetworkRetryBar";
    /// <summary>
    /// Only this exact string hides the bar; any other value, including an empty string, shows it.
    /// </summary>
    private const string NETWORK_NO_NEED_TO_RETRY_CODE = "0";
    private const float COOLDOWN_MAX = 3;

    private Text text;
    private RectTransform rectNetworkRetryBar;
    private RectTransform rectNetworkRetryBarText;
    private Animator networkRetryBtnScale;
    private static int IS_HOVERED = Animator.StringToHash("isHovered");
    private float mCooldown;
    private float RECT_DISPLAY_DELAY = 0.1f;
    private float RECT_SCALE = 1.4f;
    private float RECT_TRANS = 50;
    private float RECT_MARGIN = 48;

    void Awake()
    {
      // The child named like TAG holds both the hover animator and the bar rect sized below.
      networkRetryBtnScale = transform.Find(TAG).GetComponent<Animator>();
    }

    void Start()
    {
        text = transform.Find("NetworkRetryBar/Text").GetComponent<Text>();
        if (Application.platform == RuntimePlatform.Android) {
            // The localized text is used only on Android; other platforms keep the text set in the
            // editor.
            text.text = ConnectAndroid.GetStringByName("NetworkRetryBar " + text.text, "home_network_retry", true);
        }
        rectNetworkRetryBarText = transform.Find("NetworkRetryBar/Text").gameObject.GetComponent<RectTransform>();
        rectNetworkRetryBar = transform.Find(TAG).gameObject.GetComponent<RectTransform>(); 

        Invoke("AdjustRect", RECT_DISPLAY_DELAY); 
    }

    void Update()
    {
       if (mCooldown > 0)
           mCooldown -= Time.deltaTime;
       AdjustRect();
    }

    private void AdjustRect()
    {
        // Width is the text width times 1.4 plus 48, and height is fixed at 50; a 200-wide text
        // gives a 328 by 50 bar.
        rectNetworkRetryBar.sizeDelta = new Vector2(rectNetworkRetryBarText.sizeDelta.x * RECT_SCALE + RECT_MARGIN, RECT_TRANS);
    }

    public void OnPointerClick(PointerEventData eventData) {
        VRLog.d(TAG, "OnPointerClick success, call RequestDataFromServer");
        // Clicks off Android or within three seconds of the last request are ignored. The bar
        // stays hidden until the next data callback shows it again.
        if (Application.platform == RuntimePlatform.Android && mCooldown <= 0) {
            FeaturedCanvasControllerV3.Instance.RequestDataFromServer();
            mCooldown = COOLDOWN_MAX;

            if (transform.Find(TAG).gameObject.activeSelf) {
                transform.Find(TAG).gameObject.SetActive(false);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
    }

    public void OnPointerUp(PointerEventData eventData) {
    }

    public void OnPointerEnter(PointerEventData eventData) {
        networkRetryBtnScale.SetBool(IS_HOVERED, true);
    }

    public void OnPointerExit(PointerEventData eventData) {
        networkRetryBtnScale.SetBool(IS_HOVERED, false);
    }
    
    // use to accept data from android to update UI
    public void OnRetryBarDataReceived(string data) {
        VRLog.d(TAG, "RetryBarCallback success:" + data);
     
        if (NETWORK_NO_NEED_TO_RETRY_CODE == data) {
            RefreshRetryBarUi(false);
        }
        else {
            RefreshRetryBarUi(true);
        }
    }

    private void RefreshRetryBarUi(bool visible)
    {
        VRLog.d(TAG, "Refreshed UI to " + visible);
        transform.Find(TAG).gameObject.SetActive(visible);
        AdjustRect();
    }
}
