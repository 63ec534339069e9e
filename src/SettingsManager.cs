/*
 * Scene-level driver for the settings screen: Start fades in, shows the controller model, sets the
 * dynamic sky and, on Android, takes the first controller. After an initial cooldown it polls
 * input every frame. In the Windows editor, E closes the more-settings panel or, if the panel is
 * already closed, loads the home scene. On Android, back and home presses do the same, and a long
 * back press also returns home.
 */
using UnityEngine;
using HVRCORE;

public class SettingsManager : MonoBehaviour
{
    private const string TAG = "SettingsManager";

    [SerializeField]
    private Transform moreSettingsPanel = default;

    private IController iController;
    private HVRControllerUtils hvrControllerUtils;

    /// <summary>
    /// No input is handled for the first COOLDOWN_MAX seconds, and the countdown restarts when a
    /// scene change is requested.
    /// </summary>
    float cooldown = Define.COOLDOWN_MAX;

    void Start()
    {
        VRLog.i("FadingController", $"{TAG} Start");
        FadingController.Instance.FadeIn();

        Controller3Dof.Instance.ShowController(true);

        EnviromentController.Instance.SetDynamicSky();

        if (Application.platform == RuntimePlatform.Android)
        {
            iController = HVRControllerWrapper.GetFirstController();
            hvrControllerUtils = new HVRControllerUtils(iController);
        }
    }

    void Update()
    {
        if (cooldown > 0)
        {
            cooldown -= Time.deltaTime;
            // Returning here skips input handling for every frame of the countdown.
            return;
        }
        SceneButtonController();
    }

    private void SceneButtonController()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                // Both branches require GetKeyDown and are exclusive, so one press either closes
                // the panel or leaves the scene, never both.
                if (Input.GetKeyDown(KeyCode.E) && moreSettingsPanel.gameObject.activeSelf)
                {
                    moreSettingsPanel.gameObject.SetActive(false);
                }
                else if (Input.GetKeyDown(KeyCode.E) && !moreSettingsPanel.gameObject.activeSelf)
                {
                    WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene");
                }
                break;
            case RuntimePlatform.Android:
                // iController is set only on Android in Start; input is skipped while the
                // controller is unavailable.
                if (!iController.IsAvailable())
                {
                    return;
                }
                // A short back press with the panel open only closes the panel.
                if (ButtonUtils.Instance.BackButtonShortOrLongPressed() == Define.SHORT_PRESS && moreSettingsPanel.gameObject.activeSelf)
                {
                    moreSettingsPanel.gameObject.SetActive(false);
                }
                else if (ButtonUtils.Instance.HomeButtonShortOrLongPressed() == Define.SHORT_PRESS
                    || ((ButtonUtils.Instance.BackButtonShortOrLongPressed() == Define.SHORT_PRESS && !moreSettingsPanel.gameObject.activeSelf)
                    || (ButtonUtils.Instance.BackButtonShortOrLongPressed() == Define.LONG_PRESS && !FadingController.Instance.IsFading() && cooldown <= 0)))
                {
                    // Home short press always goes home; a short back press goes home only with
                    // the panel closed, and a long back press only while no fade runs. Resetting
                    // the cooldown ignores further presses while the scene changes.
                    cooldown = Define.COOLDOWN_MAX;
                    WalleXSceneManager.Instance.ChangeSceneBySceneName("HomeScene");
                }
                break;
            default:
                break;
        }
    }
}
