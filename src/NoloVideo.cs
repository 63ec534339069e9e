/*
 * Plays the looping demonstration clip for the two video steps of the Nolo guide. Step 4 gets the
 * recenter clip and step 3 the direction clip, each restarted from frame 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class NoloVideo : MonoBehaviour {
    [SerializeField] private VideoClip directionVideo;

    [SerializeField] private VideoClip recenterVideo;

    private const int RECENTER_STEP = 4;
    private const int DIRECTION_ADJUST_HEIGHT_STEP = 3;

    private VideoPlayer videoPlayer;
    private RawImage rawImage;

    private void Awake() {
        videoPlayer = this.GetComponent<VideoPlayer>();
        rawImage = this.GetComponent<RawImage>();
        videoPlayer.isLooping = true;
    }

    public void SetVideo(int step) {
        switch (step) {
            case RECENTER_STEP:
                rawImage.enabled = true;
                videoPlayer.clip = recenterVideo;
                videoPlayer.frame = 0;
                videoPlayer.Play();
                break;
            case DIRECTION_ADJUST_HEIGHT_STEP:
                rawImage.enabled = true;
                videoPlayer.clip = directionVideo;
                videoPlayer.frame = 0;
                videoPlayer.Play();
                break;
            // Any other step only hides the RawImage that shows the player's output.
            default:
                rawImage.enabled = false;
                break;
        }
    }
}
