/*
 * Fades a black Image kept just in front of the camera centre by changing only its alpha. Update
 * moves the image every frame. FadeIn, FadeOut and FinishOOBE each stop running coroutines, store
 * the start time in mFadeTimeStart and start one coroutine that rewrites the colour each frame and
 * finally clears mIsFading. SetModeOOBE stops coroutines and sets a fixed colour. SetFadingRatio
 * sets alpha without stopping a running fade, which then overwrites it on its next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// UI交互
/// </summary>
public class FadingController : MonoBehaviour
{
    public const string TAG = "FadingController";
    public const string HASHCODE = "C0BE6015550EDB0F72DF4979F690EB88";

    private static FadingController sInstance;

    private float mDistance = 0.1001f;
    private Image mSprite;

    private float mFadeTimeStart;
    private float mOOBETransparentColor = 0.5f;
    private bool mIsFading;

    private bool mOobeMode;

    private float mRatio;
    public static FadingController Instance
    {
        get
        {
            return sInstance;
        }
    }

    void Awake()
    {
        gameObject.SetActive(true);
        sInstance = this;
        mSprite = GetComponent<Image>();
    }

    void Update()
    {
        // Position and facing follow m_CamCtrObj, keeping the image 0.1001 units ahead along its
        // forward vector whichever way it turns.
        transform.position = HVRCORE.HVRLayoutCore.m_CamCtrObj.position + HVRCORE.HVRLayoutCore.m_CamCtrObj.forward * mDistance;
        transform.forward = HVRCORE.HVRLayoutCore.m_CamCtrObj.forward;
    }

    public void FadeIn(float fadingTime = Define.FADING_NORMAL_TIME)
    {
        // FadeIn and FadeOut stop all running fades first, so only one fade writes the colour.
        StopAllCoroutines();
        mIsFading = true;
        mFadeTimeStart = Time.time;
        StartCoroutine(FadeInCoroutine(fadingTime));
    }

    private IEnumerator FadeInCoroutine(float fadingTime)
    {
        // A time of zero or less clears mIsFading at once. StartCoroutine runs up to the first
        // yield immediately, so FadeIn returns with the flag already false and the colour
        // unchanged.
        if (fadingTime <= 0f)
        {
            VRLog.i(TAG, " Is fading now, duplicated fading or fading time <=0 would be ignored, so returns.");
            mIsFading = false;
            yield break;
        }
        float ratio = 0.0f;
        // Alpha is read from the current colour, so a fade that interrupts another continues from
        // where it stopped. For example, alpha 0.8 half-way through gives (1 - 0.5) * 0.8 = 0.4.
        float alpha = mSprite.color.a;
        while (ratio < 1f)
        {
            ratio = (Time.time - mFadeTimeStart) / fadingTime;
            mSprite.color = new Color(0f, 0f, 0f, (1f - ratio) * alpha);
            yield return null;
        }
        mIsFading = false;
    }

    public void FadeOut(float fadingTime)
    {
        StopAllCoroutines();
        mIsFading = true;
        mFadeTimeStart = Time.time;
        StartCoroutine(FadeOutCoroutine(fadingTime));
    }

    private IEnumerator FadeOutCoroutine(float fadingTime)
    {
        if (fadingTime <= 0f)
        {
            VRLog.i(TAG, " Is fading now, duplicated fading or fading time <=0 would be ignored, so returns.");
            mIsFading = false;
            yield break;
        }

        float alpha = mSprite.color.a;
        float ratio = 0.0f;
        while (ratio < 1f)
        {
            // Alpha rises from its current value to 1: alpha 0.5 at ratio 0.5 gives 0.5 + 0.5 *
            // 0.5 = 0.75. The clamp makes the last frame land on exactly 1.
            ratio = Mathf.Clamp((Time.time - mFadeTimeStart) / fadingTime, 0f, 1f);
            mSprite.color = new Color(0f, 0, 0, alpha + (1f - alpha) * ratio);
            yield return null;
        }
        mIsFading = false;
    }
    public bool IsFading()
    {
        return mIsFading;
    }

    /// <summary>
    /// OOBE 半透黑底
    /// </summary>
    public void SetModeOOBE()
    {
        StopAllCoroutines();
        mIsFading = false;
        Debug.Log("OOBE Mode");
        mSprite.color = Define.OOBE_BACKGROUND_COLOR;
        mOobeMode = true;
    }

    public bool GetModeOOBE()
    {
        return mOobeMode;
    }

    public void CancelModeOOBE()
    {
        mOobeMode = false;
    }
    /// <summary>
    /// OOBE
    /// 渐变交互闪屏
    /// </summary>
    public void FinishOOBE()
    {
        StopAllCoroutines();
        mIsFading = true;
        mFadeTimeStart = Time.time;
        StartCoroutine(HalfFadeInCoroutine(Define.FADING_NORMAL_TIME));
    }

    private IEnumerator HalfFadeInCoroutine(float t)
    {
        if (t <= 0f)
        {
            yield break;
        }
        float ratio = mOOBETransparentColor;
        // Alpha falls linearly from 0.5 over t, but the loop ends once it is 0.1 or less, after
        // about 0.8 * t. With t = 1 the last alpha written is near 0.1, so a faint tint remains.
        while (ratio > 0.1)
        {
            ratio = mOOBETransparentColor - mOOBETransparentColor * (Time.time - mFadeTimeStart) / t;
            mSprite.color = new Color(0f, 0f, 0f, ratio);
            yield return null;
        }
        mIsFading = false;
    }

    public void SetFadingRatio(float ratio)
    {
        // A ratio of 0 gives opaque black and 1 gives fully clear; 0.25 gives alpha 0.75.
        mSprite.color = new Color(0f, 0f, 0f,1f - ratio);
    }
}
