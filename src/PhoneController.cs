using UnityEngine;
using UnityEngine.Video;
using System.Collections;
using System;

/// <summary>
/// Mirrors the Android call-state integers, so these values must match what the Java side puts in
/// the "state" field of the JSON.
/// </summary>
internal sealed class TelephonyManager{
    public const int CALL_STATE_IDLE = 0;

    public const int CALL_STATE_RINGING = 1;

    public const int CALL_STATE_OFFHOOK = 2;
}

/// <summary>
/// Serializable so JsonUtility can fill it; field names must match the JSON keys exactly.
/// </summary>
[System.Serializable]
public class InComingPhone {
    public string incomingNumber; // phone number;
    public string incomingName; //  if its a contact number
}

/// <summary>
/// Shape of the JSON sent from Android; JsonUtility maps "state" and "incomings" by name.
/// </summary>
[System.Serializable]
public class PhoneState { // the data map to the state result from 
    public int state; // phone state: idle, ringing, offhook
    public InComingPhone[] incomings;
}

/// <summary>
/// Drives the phone scene from Android call-state callbacks and quits the scene once no call is
/// left.
/// </summary>
public class PhoneController : MonoBehaviour {
    private const string TAG = "PhoneController";

    private PhoneState mStateList;
    private PhoneView mView;

    // count for phone which is ringing
    private int mRingingCount;

    private const float ANIMATION_DELAY = .5f;
    private const float COOLDOWN_TIME = 3f;

    /// <summary>
    /// Seconds left before another answer or refuse is accepted; counts down in Update and is
    /// shared by both buttons.
    /// </summary>
    private float mCooldown;

    // phone fade view
    private Transform mViewTransform;
    private CanvasGroup mCanvasGroup;

    //if there is more than one ringing call, the main show one is different from ui layer
    private InComingPhone mMainPhone = new InComingPhone();

    /// <summary>
    /// Seconds the scene waits on start for a call to show up before leaving, when none is ringing
    /// yet.
    /// </summary>
    private const float TIME_WAIT_NEW_PHONE = 5.0f;


    
    void Start() { // first time invoke the phone scene method
        VRLog.d(TAG, "Start", true);

        mView = transform.GetComponent<PhoneView>();
        // The state must be fetched before counting, since GetRingingPhoneCount reads mStateList.
        UpdatePhoneStateFromAndroid();

        mRingingCount = GetRingingPhoneCount();

        mViewTransform = transform.Find("VRPhone").transform;
        mCanvasGroup = mViewTransform.GetComponent<CanvasGroup>();

        // Runs as a coroutine so the scene can wait for a late call without blocking Start.
        StartCoroutine(SceneInitViewUpdate());
    }

    void Update() {
        // Deal cool down.
        if (mCooldown > 0f) {
            mCooldown -= Time.deltaTime;
        }
    }
    
    /// <summary>
    /// Runs after all Update calls so this frame's toast state decides visibility. Alpha is forced
    /// to 0 while hidden but never raised again here.
    /// </summary>
    void LateUpdate() {
        // hide the phone view while a toast is showing.
        UpdateUi(!ConfirmableToast.Instance.IsShowing());
    }


    // fade out when other scene start, stop to init when ui is detach.
    void UpdateUi(bool canShow) {
        mCanvasGroup.interactable = canShow;

        if (!canShow) {
            mCanvasGroup.alpha = 0f;
        }
    }

    /// <summary>
    /// Update the phone state from android. 
    /// It's use to get the latest phone state list info.
    /// </summary>
    private void UpdatePhoneStateFromAndroid() {
        VRLog.d(TAG, "UpdatePhoneStateFromAndroid");

        // A null or empty result leaves mStateList unchanged, so later reads see the previous
        // state or null.
        string jsonOfPhoneState = ConnectAndroid.GetPhoneStateListInJsonFormat();

        if (string.IsNullOrEmpty(jsonOfPhoneState)) {
            VRLog.w(TAG, "UpdatePhoneStateFromAndroid jsonOfPhoneState null");
            return;
        }

        mStateList = JsonUtility.FromJson<PhoneState>(jsonOfPhoneState);
        VRLog.d(TAG, "phone state:  state " + mStateList.state + " incomings.Length " + mStateList.incomings.Length);
    }

    // count the calls in the current state list.
    private int GetRingingPhoneCount() {
        VRLog.d(TAG, "GetRingingPhoneCount");

        if (mStateList == null) {
            VRLog.w(TAG, "GetRingingPhoneNum failed, state list is null.");
            return 0;
        }

        int ringingCount;

        // Any non-idle state counts every entry, so an answered call still counts. An idle state
        // gives 0 even when the list has entries.
        ringingCount = (mStateList.state == TelephonyManager.CALL_STATE_IDLE) ? 0 : mStateList.incomings.Length;
        VRLog.d(TAG, "Ringing count is " + ringingCount);
        return ringingCount;
    }

    // all logic operation cd the same, cd go step by step.  
    private bool IsCooldownOver() {
        if (mCooldown > 0f) {
            VRLog.d(TAG, "CD not over, ignore.");
            return false;
        }

        mCooldown = COOLDOWN_TIME;
        return true;
    }

    // call when click on the ui and uiController receive the callback.
    public void AnswerCall() {
        VRLog.d(TAG, "AnswerCall");

        // if the cd is over?
        if (!IsCooldownOver()) {
            return;
        }
        // cause there is no scene for  multicalling , so default answer/reject call is index 0;
        ConnectAndroid.AnswerCall(0);
    }

    public void RefuseCall() {
        VRLog.d(TAG, "RefuseCall");

        // check if not cd, run it. or ignore.
        if (!IsCooldownOver()) {
            return;
        }
        ConnectAndroid.RefuseCall(0);
    }

    /// <summary>
    /// A second ringing entry raises the extra-call notice; the main panel is not redrawn here.
    /// </summary>
    public void TelephoneIncoming(string jsonOfPhoneState) {
        VRLog.d(TAG, "TelephoneIncoming with " + jsonOfPhoneState);

        PhoneState state = JsonUtility.FromJson<PhoneState>(jsonOfPhoneState);
        if (state == null) {
            return;
        }
        UpdatePhoneState(state);

        mRingingCount = GetRingingPhoneCount();
        if (mRingingCount > 1) {
            mView.ShowAnotherPhonePanel();
        }
    }

    // 接听电话
    public void TelephoneAnswered(string jsonOfPhoneState) {

        VRLog.d(TAG, "TelephoneAnswered with " + jsonOfPhoneState);
        PhoneState state = JsonUtility.FromJson<PhoneState>(jsonOfPhoneState);
        if (state == null) {
            return;
        }

        UpdatePhoneState(state);
        mView.PlayPhoneAnim(PhoneView.PhoneAnim.ANSWER);
    }

    //phone hang up, we will need to judge if the hang up call is the main ringing call, or only a second one ringing.
    public void TelephoneHangUp(string jsonOfPhoneState) {

        VRLog.d(TAG, "TelephoneHangUp with " + jsonOfPhoneState);
        PhoneState state = JsonUtility.FromJson<PhoneState>(jsonOfPhoneState);
        if (state == null) {
            return;
        }

        UpdatePhoneState(state);
        //main call hang up
        if (state.state != TelephonyManager.CALL_STATE_OFFHOOK) {
            VRLog.d(TAG, "main phone hang up.");
            mView.PlayPhoneAnim(PhoneView.PhoneAnim.REFUSE);

            // The state is fetched from Android again instead of using the JSON from the callback,
            // so the count reflects the latest list.
            UpdatePhoneStateFromAndroid();
            mRingingCount = GetRingingPhoneCount();

            // delay main panel update
            Invoke("HangUpMainViewUpdate", ANIMATION_DELAY);
        } else { //another ringing call hang up
            VRLog.d(TAG, "ringing phone hang up.");
            mView.DismissAnotherPhonePanel();
        }
    }
    
    /// <summary>
    /// as the json format already exactly to what we need. use this method can update the phone state.
    /// </summary>
    private void UpdatePhoneState(PhoneState newState) {
        mStateList = newState;
    }

    // pick the main phone number from the state list, keep the current one if it is still there.
    private void GetMainPhoneFromList() {
        if (mStateList == null) {
            VRLog.w(TAG, "GetMainPhoneFromList failed, state list is null.");
            return;
        }
        string firstNumber = null;
        string firstName = null;

        bool hasFirst = false;

        for (int i = 0; i < mStateList.incomings.Length; ++i) {
            if (!hasFirst) {
                firstName = mStateList.incomings[i].incomingName;
                firstNumber = mStateList.incomings[i].incomingNumber;
                hasFirst = true;
            }

            if(mMainPhone.incomingNumber != null  // if none show the phone.
                && mMainPhone.incomingNumber.Equals(mStateList.incomings[i].incomingNumber)) {
                VRLog.d(TAG, "main show phone not change.");
                return;
            }
        }

        if (firstNumber != null) {
            mMainPhone.incomingNumber = firstNumber;
            mMainPhone.incomingName = firstName;
        }
    }

    private void HangUpMainViewUpdate() {
        VRLog.d(TAG, "HangUpMainViewUpdate");
        GetMainPhoneFromList();
        if (mRingingCount == 0) {
            QuitPhoneScene();
            return;
        }
        // Only reached with at least one call, so the main panel shows and the extra notice
        // follows the count.
        ShowPanel();
    }

    private void ShowPanel() {
        mView.ShowMainPhonePanel(mMainPhone);
        if (mRingingCount > 1) {
            mView.ShowAnotherPhonePanel();
        } else {
            mView.DismissAnotherPhonePanel();
        }
    }

    /// <summary>
    /// start the scene judge the ring count to init the scene.
    /// </summary>
    IEnumerator SceneInitViewUpdate() {
        VRLog.d(TAG, "SceneInitViewUpdate");

        // 运行之初遍历状态列表，获取显示电话信息
        GetMainPhoneFromList();

        // 没有来电时等待新来电，超时则退出通话场景
        if (mRingingCount == 0) {
            // TelephoneIncoming updates mRingingCount in the meantime, which ends the wait early.
            yield return WaitForNewPhone(TIME_WAIT_NEW_PHONE);

            if (mRingingCount == 0) {
                QuitPhoneScene();
                yield break;
            }
        }
        ShowPanel();
    }

    IEnumerator WaitForNewPhone(float timeout) {
        VRLog.d(TAG, "WaitForNewPhone");

        // 等待直到有新的来电或超时
        yield return new WaitUntil(() => {
            timeout -= Time.deltaTime;
            return (mRingingCount > 0) || timeout < 0f;
        });

        GetMainPhoneFromList();
    }

    private void QuitPhoneScene() {
        VRLog.d(TAG, "QuitPhoneScene");

        //quit scene.
        WalleXSceneManager.Instance.ReturnToPreviousPage(true, WalleXData.GetInstance().IsHandlingPhoneInLauncher);
        WalleXData.GetInstance().IsHandlingPhoneInLauncher = false;
    }


    /// <summary>
    /// Runs on resume only. Calls may have changed while another app had focus, so the list is
    /// fetched again.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if (!pause) {
            VRLog.d(TAG, "OnApplicationPause in Phone");
            //resume from other system app, update system state and show new view if change.
            UpdatePhoneStateFromAndroid();

            GetMainPhoneFromList();
            mRingingCount = GetRingingPhoneCount();
            if (mRingingCount == 0) {
                QuitPhoneScene();
                return;
            }
        }
    }
}
