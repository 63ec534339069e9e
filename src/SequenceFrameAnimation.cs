using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;


/// <summary>
/// Plays one of several sprite sequences on the attached SpriteRenderer, or on the Image when no
/// SpriteRenderer is present.
/// </summary>
public class SequenceFrameAnimation : MonoBehaviour, IAnimation
{

	[Tooltip("Sequence Frame Spirtes")]
	[SerializeField]
	private SpriteFrameCollection[] spriteFrameCollection;

	[SerializeField]
	private int frameIndex;

	[SerializeField]
	private bool isLoop;

	[Header("The same with VideoPlayer")]
	public bool playOnAwake = true;

	#region FacadeMethod

	public int FrameIndex
	{
		get
		{
			return frameIndex;
		}

		set
		{
			frameIndex = value;
		}
	}

	public bool IsLoop
	{
		get
		{
			return isLoop;
		}

		set
		{
			isLoop = value;
		}
	}
	#endregion

	private bool isEnd;

	/// <summary>
	/// Sets a value indicating whether this <see cref="SequenceFrameAnimation"/> is end.
	/// </summary>
	/// <value><c>true</c> if is end; otherwise, <c>false</c>.</value>

	public bool IsEnd
	{
		get
		{
			return isEnd;
		}

		set
		{
			isEnd = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="SequenceFrameAnimation"/> start animation.
	/// </summary>
	/// <value><c>true</c> if start animation; otherwise, <c>false</c>.</value>
	private bool startAnimation;
	
	/// <summary>
	/// Sets a value indicating whether this <see cref="SequenceFrameAnimation"/> start animation.
	/// </summary>
	/// <value><c>true</c> if start animation; otherwise, <c>false</c>.</value>
	public bool StartAnimation
	{
		get
		{
			return startAnimation;
		}

		set
		{
			startAnimation = value;
		}
	}

	/// <summary>
	/// The playback speed.
	/// </summary>
	[Header("? Frame/Second")]
	[SerializeField]
	[Range(0.02f, 0.5f)]
	private float playbackSpeed = 0.05f;

	/// <summary>
	/// The sprite renderer.
	/// </summary>
	private SpriteRenderer spriteRenderer;

	/// <summary>
	/// The image.
	/// </summary>
	private Image image;

	private Vector3 position = Vector3.zero;

	/// <summary>
	/// Gets or sets the position.
	/// </summary>
	/// <value>The position.</value>
	public Vector3 Position
	{
		get
		{
			return this.position;
		}

		set
		{
			this.position = value;
		}
	}

	/// <summary>
	/// The delta time.
	/// </summary>
	private float deltaTime;

	/// <summary>
	/// The ticked.
	/// </summary>
	private int ticked;

	/// <summary>
	/// The index of the action frame.
	/// </summary>
	[Header("Which frame is the callback event")]
	private int actionFrame = -1;

	/// <summary>
	/// The enable call back event.
	/// </summary>
	[SerializeField]
	private bool enableCallbackEvent;

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="SequenceFrameAnimation"/> enable callback event.
	/// </summary>
	/// <value><c>true</c> if enable callback event; otherwise, <c>false</c>.</value>
	public bool EnableCallbackEvent
	{
		get
		{
			return enableCallbackEvent;
		}

		set
		{
			enableCallbackEvent = value;
		}
	}

	/// <summary>
	/// The sprite container.
	/// </summary>
	private Image spriteContainer;

	/// <summary>
	/// The frame event.
	/// </summary>
	[SerializeField]
	private UnityEvent frameEvent;


	void Init()
	{

		this.spriteContainer = this.GetComponent<Image>();
		this.ticked = 0;
		this.deltaTime = 0.0f;
		this.startAnimation = this.playOnAwake;


		// Shows the first frame of the selected sequence at once; throws if frameIndex is out of
		// range or that sequence has no frames.
		this.SetSprite(this.spriteFrameCollection[frameIndex].Frames[0]);

		// SetNativeSize uses the sprite just set, so it must come after SetSprite.
		this.ReSize();
	}

	/// <summary>
	/// Sets the position.
	/// </summary>
	public void SetPosition(Vector3 vector)
	{	
		this.position = vector;
		this.transform.localPosition = this.position;
	}

	/// <summary>
	/// Sets the sprite.
	/// </summary>
	/// <param name="sprite">Sprite.</param>
	void SetSprite(Sprite sprite)
	{
		// Awake fills image only when there is no SpriteRenderer, so exactly one of the two
		// targets is written.
		if (this.spriteRenderer != null)
		{
			this.spriteRenderer.sprite = sprite;
		}
		else
		{
			this.image.sprite = sprite;
		}
	}

    /// <summary>
    /// Res the size.
    /// </summary>
    void ReSize()
	{
		// A SpriteRenderer takes its sprite's size by itself; only an Image is resized.
		if (this.spriteContainer != null)
		{
			this.spriteContainer.SetNativeSize();
		}
	}

	#region FacadeMethod
	/// <summary>
	/// Play the specified index and loop.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	public void Play(int index, bool loop = false)
	{
		this.frameIndex = index;
		this.isLoop = loop;
		this.ticked = 0;
		this.deltaTime = 0.0f;
		this.startAnimation = true;
		this.SetSprite(this.spriteFrameCollection[frameIndex].Frames[0]);
		this.ReSize();

	}
    /// <summary>
    /// Stop this instance.
    /// </summary>
    public void Stop()
	{
		this.ticked = 0;
		this.deltaTime = 0.0f;
		// Leaves the animation running from frame zero rather than halting it; Pause is the call
		// that halts.
		this.startAnimation = true;
		this.SetSprite(this.spriteFrameCollection[frameIndex].Frames[0]);
	}

    public void Pause()
    {
        this.startAnimation = false;
    }

    public void Resume()
    {
        this.startAnimation = true;
    }

    #endregion

    // Use this for initialization
    void Awake()
    {
        this.spriteRenderer = this.GetComponent<SpriteRenderer>();

        if (this.spriteRenderer == null)
        {
            this.image = GetComponent<Image>();
        }

        // Init reads image through SetSprite, so the renderer lookup above must run first.
        Init();

    }

    /// <summary>
    /// The video player.
    /// </summary>
    public VideoPlayer CurrentVideoPlayer
    {
        get;
        set;
    }

    // Update is called once per frame
    void Update()
	{

		if (isLoop)
		{
			// The end test runs before ticking: once the tick after the last frame has shown
			// frame zero again, isEnd is set.
			if (ticked >= this.spriteFrameCollection[frameIndex].Frames.Length)
			{
				this.isEnd = true;
				// Resetting ticked to frame zero, which is showing, restarts the loop; the modulo
				// below keeps the index in range either way.
				this.ticked = 0;
			}
			else
			{
				this.isEnd = false;
			}
		}
		else
		{
			if (this.ticked >= this.spriteFrameCollection[frameIndex].Frames.Length - 1)
			{
				this.isEnd = true;
				this.startAnimation = false;
				this.deltaTime = 0.0f;
			}
			else
			{
				this.isEnd = false;
			}
		}

		if (this.startAnimation)
		{
			this.deltaTime += Time.deltaTime;
			// Each sequence carries its own interval, which overrides the serialized
			// playbackSpeed; 0.095 seconds gives about 10 frames per second.
			this.playbackSpeed = this.spriteFrameCollection[frameIndex].FrameSpeed;

			// At most one frame advances per Update, so a long frame still moves only one step.
			if (this.deltaTime > this.playbackSpeed)
			{

				this.ticked++;

				int index = ticked % this.spriteFrameCollection[frameIndex].Frames.Length;



				this.SetSprite(spriteFrameCollection[frameIndex].Frames[index]);

				this.deltaTime = 0.0f;
			}

			if (this.enableCallbackEvent)
			{
				// actionFrame starts at -1 and ticked never goes below zero, so the event fires
				// only when actionFrame is set to a frame number.
				if (this.ticked == this.actionFrame)
				{
					this.frameEvent.Invoke();
				}
			}
		}

	}

	public void RealeaseTemporary()
	{

	}
}

[System.Serializable]
class SpriteFrameCollection
{
	public Sprite[] Frames;
	public float FrameSpeed = 0.095f;
}
