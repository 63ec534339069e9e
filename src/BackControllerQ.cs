/*
 * Drives the back button of the settings UI. Hovering swaps the button sprite between a normal and
 * a hover image. A click is accepted only after a cooldown has run out; it then closes the linked
 * more panel, or, if that panel is already closed, asks the scene manager to load HomeScene. The
 * cooldown starts full and Update counts it down every frame, so clicks just after the scene
 * appears are ignored, and so are clicks right after an accepted one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BackControllerQ : SettingsOnHoverHandlerQ
{
    private const string TAG = "BackControllerQ";

    [SerializeField]
    private Sprite backSpritesNormal;
    [SerializeField]
    private Sprite backSpritesHover;
    //the corresponding button in more panel
    [SerializeField]
    private Transform mMorePanel;

    private Image buttonImage;

    private bool isFocus;
    private string backButtonName = string.Empty;
    /// <summary>
    /// Seconds left before the next click is accepted. Starting at the full value also blocks
    /// clicks right after load.
    /// </summary>
    private float cooldown = Define.COOLDOWN_SCENE_JUMP;

    public override void Start()
    {
        base.Start();
        backButtonName = ConnectAndroid.GetStringByName("BackControllerQ Start() " + backButtonName, "dock_back", true);
        buttonImage = GetComponent<Image>();
    }

    private void Update()
    {
        if (cooldown > 0)
        {
            cooldown -= Time.deltaTime;
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        isFocus = true;
        RefreshUi();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        isFocus = false;
        RefreshUi();
    }

    /// <summary>
    /// Empty overrides, so press and release do nothing here and the base versions are not called.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (cooldown > 0)
        {
            return;
        }
        Controller3Dof.Instance.PlayClickSound();
        // The cooldown is reset before the action runs. A double click within the cooldown
        // therefore causes only one close or one scene change.
        cooldown = Define.COOLDOWN_SCENE_JUMP;
        SceneBackButtonController();
    }

    private void SceneBackButtonController()
    {
        // While the more panel is open, a click only closes it. Leaving the scene takes another
        // click once the cooldown has elapsed.
        if (mMorePanel.gameObject.activeSelf)
        {
            mMorePanel.gameObject.SetActive(false);
            return;
        }

        if (!mMorePanel.gameObject.activeSelf)
        {
            WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene", false);
        }
    }

    /// <summary>
    /// RefreshUi
    /// </summary>
    private void RefreshUi()
    {
        // Hover can arrive before Start sets buttonImage, so a null image is skipped.
        if (buttonImage)
        {
            buttonImage.sprite = isFocus ? backSpritesHover : backSpritesNormal;
        }
    }
}
