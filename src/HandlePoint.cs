/*
 * Plays swipe hint animations on a pointer by jumping its Animator straight to the state named
 * left, right or init. Both calls do nothing when the object has no Animator.
 */
using UnityEngine;

public class HandlePoint : MonoBehaviour {
    private const float MOVE_SPEED = 0.5f;
    private const float MOVE_MAX_POSITION = 10f;
    private const string SWIPE_ANIMATION_METHOD_NAME = "SwipeAnimationCoroutine";

    private Animator pointAnimator;

    private void Awake() {
        pointAnimator = GetComponent<Animator>();
    }

    private void Update() {
    }

    public void StartSwipeAnimation(bool isLeft) {
        if (pointAnimator != null) {
            pointAnimator.Play(isLeft ? "left" : "right");
        }
    }

    public void StopSwipeAnimation() {
        if (pointAnimator != null) {
            pointAnimator.Play("init");
        }
    }
}
