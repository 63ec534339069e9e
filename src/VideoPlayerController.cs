/*
 * Plays one of its serialized clips into a RawImage through a temporary RenderTexture sized to the
 * clip. In single mode, one shared VideoPlayer swaps clips. In multiple mode, Start builds a child
 * with its own RawImage and prepared VideoPlayer for each clip under playerRoot, and Play shows
 * one while stopping the others. Looping comes from the player's isLooping, the loopPointReached
 * handler and the per-frame end check that also sets IsEnd. SetPosition must come before Play,
 * because the position is applied only while Play builds the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoPlayerController : MonoBehaviour, IAnimation {
    /// <summary>
    /// Parallel arrays filled only in multiple mode. Entry i holds the player and image made for
    /// videoClips[i].
    /// </summary>
    private VideoPlayer[] videoPlayers;

    private RawImage[] rawImages;
    /// <summary>
    /// Horizontal UV offset for the video images, the single rawImage and those created here.
    /// </summary>
    private readonly Rect uvRect = new Rect(-0.019f, 0, 1, 1);

    [SerializeField] private bool enableMultipleVideoPlayers = false;
    //是否将VideoCanvas渲染到人物上
    [SerializeField] private bool enableMaterial = false;
    [SerializeField] private RectTransform playerRoot;
    [SerializeField] private VideoClip[] videoClips;
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private RawImage rawImage;

    /// <summary>
    /// The texture in use. It comes only from RenderTexture.GetTemporary and goes back through
    /// ReleaseTemporary.
    /// </summary>
    private RenderTexture renderTexture;

    private bool isLoop = false;
    private bool isEnd = false;
    public bool IsEnd {
        get { return isEnd; }
        set { isEnd = value; }
    }

    private Vector3 position = Vector3.zero;
    public Vector3 Position {
        get { return position; }
        set { position = value; }
    }

    private VideoClip currentVideoClip;
    public VideoClip CurrentVideoClip {
        get {
            return currentVideoClip;
        }
        set {
            currentVideoClip = value;
        }
    }

    private VideoPlayer currentVideoPlayer;
    public VideoPlayer CurrentVideoPlayer {
        get { return currentVideoPlayer; }
        set { currentVideoPlayer = value; }
    }

    /// <summary>
    /// 当前给VideoPlayer赋予的视频帧数
    /// </summary>
    public int FrameIndex { get; set; }

    /// <summary>
    /// 是否循环播放
    /// </summary>
    public bool IsLoop {
        get { return isLoop; }
        set { isLoop = value; }
    }

    private void Awake() {
        // Fully transparent until CreateSingleVideoCanvas makes it opaque, so the empty image is
        // not seen before the first Play.
        rawImage.color = new Color(1, 1, 1, 0);
    }

    void Start() {
        // Without an assigned root, the created players are parented to this object's own
        // RectTransform.
        if (playerRoot == null) {
            playerRoot = GetComponent<RectTransform>();
        }

        Init();
    }

    private void ToggleSinglePlayer(bool single) {
        videoPlayer.gameObject.SetActive(single);
    }

    /// <summary>
    /// Runs from Start, so in multiple mode Play must not be called earlier, because the arrays do
    /// not exist yet.
    /// </summary>
    private void Init() {
        if (enableMultipleVideoPlayers) {
            videoPlayers = new VideoPlayer[videoClips.Length];
            rawImages = new RawImage[videoClips.Length];
            ToggleSinglePlayer(false);
            CreateMultipleVideoPlayers();
        } else {
            ToggleSinglePlayer(true);
            videoPlayer.skipOnDrop = true;
            videoPlayer.waitForFirstFrame = true;
            currentVideoPlayer = videoPlayer;
            rawImage.uvRect = uvRect;
            // With raycastTarget off, the video image does not catch pointer events.
            rawImage.raycastTarget = false;
        }
    }

    private void OnEnable() {
        // Only the single player is subscribed. Pairing this with OnDisable keeps the handler from
        // being added twice across enable cycles.
        videoPlayer.loopPointReached += LoopPointReached;
    }

    private void OnDisable() {
        videoPlayer.loopPointReached -= LoopPointReached;
    }

    private void LoopPointReached(VideoPlayer source) {
        if (isLoop) {
            // Restarts from frame 0 when the clip reaches its end and Play asked for looping.
            source.Stop();
            source.frame = 0;
            source.Play();
        }
    }

    /// <summary>
    /// 设置视频的位置
    /// </summary>
    /// <param name="vector"></param>
    public void SetPosition(Vector3 vector) {
        position = vector;
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="clipIndex"></param>
    /// <param name="loop"></param>
    public void Play(int clipIndex, bool loop = false) {
        // clipIndex must be a valid index into videoClips.
        if (videoClips == null) {
            return;
        }

        isLoop = loop;
        if (enableMultipleVideoPlayers) {
            currentVideoPlayer = videoPlayers[clipIndex];
            for (int i = 0; i < videoPlayers.Length; i++) {
                if (currentVideoPlayer != videoPlayers[i]) {
                    // Other active players have their image hidden and playback stopped, so only
                    // the chosen clip is visible.
                    if (videoPlayers[i].gameObject.activeSelf) {
                        rawImages[i].enabled = false;
                        videoPlayers[i].Stop();
                    }
                } else {
                    rawImages[i].enabled = true;
                    videoPlayers[i].transform.localPosition = position;
                }
            }
            CreateVideoCanvas(clipIndex);
            currentVideoPlayer.Play();
        } else {
            // currentVideoClip must be set before CreateSingleVideoCanvas, which sizes the image
            // and texture from it.
            currentVideoClip = videoClips[clipIndex];
            videoPlayer.clip = videoClips[clipIndex];
            CreateSingleVideoCanvas();
            videoPlayer.isLooping = loop;
            videoPlayer.Play();
        }
    }

    private void Update() {
        CheckLoopVideoPlayer(currentVideoPlayer);
    }

    private void CheckLoopVideoPlayer(VideoPlayer videoPlayer) {
        if (videoPlayer == null) {
            return;
        }

        // The last two frames count as the end, so with a frameCount of 100, frames 98 and 99 set
        // IsEnd. When looping, the player is rewound to time and frame 0 and restarted.
        if ((ulong)videoPlayer.frame >= videoPlayer.frameCount - 2) {
            isEnd = true;
            //视频达到结尾
            if (isLoop) {
                videoPlayer.time = 0;
                videoPlayer.frame = 0;
                videoPlayer.Pause();
                videoPlayer.Stop();
                videoPlayer.Play();
            }
        } else {
            isEnd = false;
        }
    }

    /// <summary>
    /// 释放RenderTexture
    /// </summary>
    public void RealeaseTemporary() {
        // Nulling the field after release makes a second call do nothing.
        if (renderTexture == null) {
            return;
        }

        RenderTexture.ReleaseTemporary(renderTexture);
        renderTexture = null;
    }

    public void CreateSingleVideoCanvas() {
        RealeaseTemporary();

        // Makes the image opaque and sizes it to the clip in pixels, so a 1920x1080 clip gives a
        // 1920x1080 sizeDelta at unit scale.
        rawImage.color = new Color(1, 1, 1, 1);
        int width = (int)currentVideoClip.width;
        int height = (int)currentVideoClip.height;
        rawImage.rectTransform.localPosition = position;
        //canvas大小
        rawImage.rectTransform.sizeDelta = new Vector2(width, height);
        rawImage.rectTransform.localScale = Vector3.one;
        // Uses a 16-bit depth buffer and ARGB32 colour. The image shows the same texture that the
        // player writes.
        renderTexture = RenderTexture.GetTemporary(width, height, 16, RenderTextureFormat.ARGB32);
        renderTexture.name = videoPlayer.clip.name;
        rawImage.texture = renderTexture;
        videoPlayer.targetTexture = renderTexture;
    }

    private void CreateMultipleVideoPlayers() {
        for (var i = 0; i < videoClips.Length; i++) {
            // Each clip gets its own GameObject, named after the clip, under playerRoot at the
            // current position.
            GameObject player = new GameObject(videoClips[i].name);
            RectTransform rectTransform = player.AddComponent<RectTransform>();
            rectTransform.SetParent(playerRoot);
            rectTransform.localPosition = position;
            rawImages[i] = rectTransform.gameObject.AddComponent<RawImage>();
            rawImages[i].uvRect = uvRect;
            videoPlayers[i] = rectTransform.gameObject.AddComponent<VideoPlayer>();
            videoPlayers[i].clip = videoClips[i];
            videoPlayers[i].waitForFirstFrame = true;
            videoPlayers[i].skipOnDrop = true;
            // The players neither start nor play sound on their own, and Prepare loads each clip
            // ahead of its first Play.
            videoPlayers[i].playOnAwake = false;
            videoPlayers[i].audioOutputMode = VideoAudioOutputMode.None;
            // isLooping takes isLoop as it stands at Start; in this mode Play later changes only
            // isLoop.
            videoPlayers[i].isLooping = isLoop;
            videoPlayers[i].Prepare();
        }

        // The first clip's player stays current until Play picks another.
        currentVideoPlayer = videoPlayers[0];
    }

    /// <summary>
    /// 给Canvas赋予视频播放源
    /// </summary>
    /// <param name="index"></param>
    private void CreateVideoCanvas(int index) {
        // Returns early in single mode, where the player arrays are never created.
        if (videoPlayers == null) {
            return;
        }

        // There is a single renderTexture field, so the texture of the clip played before is
        // released even though it belonged to another player, which Play has stopped.
        if (renderTexture != null) {
            RenderTexture.ReleaseTemporary(renderTexture);
        }

        int width = (int)currentVideoPlayer.clip.width;
        int height = (int)currentVideoPlayer.clip.height;
        rawImages[index].rectTransform.localPosition = position;

        //canvas大小
        rawImages[index].rectTransform.sizeDelta = new Vector2(width, height);
        rawImages[index].rectTransform.localScale = Vector3.one;

        renderTexture = RenderTexture.GetTemporary(width, height, 16, RenderTextureFormat.ARGB32);
        renderTexture.name = currentVideoPlayer.clip.name;
        rawImages[index].texture = renderTexture;
        currentVideoPlayer.targetTexture = renderTexture;

        //texture给material

        if (enableMaterial) {
            // A new material is created on every call; the one made before is destroyed.
            if (rawImages[index].material != rawImages[index].defaultMaterial) {
                Destroy(rawImages[index].material);
            }
            Material m = new Material(Shader.Find("Unlit/Transparent"));
            rawImages[index].material = m;
            m.SetTexture("_MainTex", renderTexture);
        }
    }

    private void CreateMultiVideoCanvas() {
        if (videoPlayers == null) {
            return;
        }

        for (int i = 0; i < videoClips.Length; i++) {
            int width = (int)videoPlayers[i].clip.width;
            int height = (int)videoPlayers[i].clip.height;
            //canvas大小
            rawImages[i].rectTransform.sizeDelta = new Vector2(width, height);
            rawImages[i].rectTransform.localScale = new Vector3(1, 1, 1);

            renderTexture = RenderTexture.GetTemporary(width, height, 16, RenderTextureFormat.ARGB32);
            renderTexture.name = currentVideoPlayer.clip.name;
            videoPlayers[i].targetTexture = renderTexture;
            rawImages[i].texture = renderTexture;
            //关闭射线检测
            rawImages[i].raycastTarget = false;

            //texture给material
            if (enableMaterial) {
                Material m = new Material(Shader.Find("Unlit/Transparent"));
                rawImages[i].material = m;
                m.SetTexture("_MainTex", renderTexture);
            }
        }
    }

    public void Stop() {
    }

    public void Pause() {
    }
}
