/*
 * Reorient button: on click, if no fade is running and the cooldown has run out, it resets the
 * headset yaw, asks the Android side to relocate, and returns to the previous page. Start also
 * resets the yaw once when the object starts. Hover swaps between two sprites and shows the
 * localized label.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;
using UnityEngine.EventSystems;

public class RelocateUIController : SettingsOnHoverHandler
{
    private const string TAG = "RelocateUIController";

    private bool isFocus;

    [SerializeField]
    private Sprite normalSprite;
    [SerializeField]
    private Sprite hoveredSprite;

    private Image buttonImage;

    private string RELOCATE = string.Empty;

    /// <summary>
    /// Counts down in Update from COOLDOWN_MAX, and clicks are ignored until it reaches zero;
    /// nothing in this class resets it, so it only blocks clicks right after the object is created.
    /// </summary>
    float cooldown = Define.COOLDOWN_MAX;

    public override void Start()
    {
        base.Start();

        RELOCATE = ConnectAndroid.GetStringByName($"{TAG} Start() {RELOCATE}", "settings_reorient");

        buttonImage = GetComponent<Image>();

        IHelmetHandle iHelmet = HvrApi.GetHelmetHandle();
        if (iHelmet != null)
        {
            Debug.Log("ResetYaw");
            iHelmet.ResetYaw();
        }
    }

    void Update()
    {
        if (cooldown > 0)
        {
            cooldown -= Time.deltaTime;
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Clicks during a fade are also dropped.
        if (FadingController.Instance.IsFading() || cooldown > 0)
            return;

        IHelmetHandle iHelmet = HvrApi.GetHelmetHandle();
        if (iHelmet != null)
        {
            Debug.Log("ResetYaw");
            iHelmet.ResetYaw();
        }

        // The result is only logged; the page returns whatever it is.
        int result = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_RELOCATE);
        Debug.Log("Relocate return " + result);

        WalleXSceneManager.Instance.ReturnToPreviousPage(false);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        isFocus = true;
        RefreshUI();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        isFocus = false;
        RefreshUI();
    }

    public void RefreshUI()
    {
        SetStringContent(RELOCATE);
        buttonImage.sprite = isFocus ? hoveredSprite : normalSprite;
    }
}
