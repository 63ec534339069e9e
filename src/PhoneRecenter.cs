/*
 * Loops a sprite animation on the attached Image. Each frame, progress grows by speed times delta
 * time and its integer part picks the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneRecenter : MonoBehaviour
{
    /// <summary>
    /// Frame count that more than the number of sprites, 15 - 14 = 1
    /// </summary>
    [SerializeField]
    private float frameAppend;

    [SerializeField]
    private float speed;

    [SerializeField]
    private float resetValue;

    [SerializeField]
    private Sprite[] sprites;

    private Image image;

    private float currentProcess;

    private bool isPlaying;

    public void Start()
    {
        image = GetComponent<Image>();
        currentProcess = 0;
        Play();
    }

    public void Update()
    {
        currentProcess += speed * Time.deltaTime;
        int index = (int)currentProcess;
        // A negative progress, such as a negative resetValue, leaves the current sprite shown
        // until it reaches zero.
        if (index < 0)
        {
            return;
        }

        // With 14 sprites and frameAppend 1, indices 0–13 show each sprite, 14 holds the last one,
        // and 15 resets.
        if (index >= sprites.Length + frameAppend)
        {
            currentProcess = resetValue;
            index = 0;
        }
        else if (index >= sprites.Length)
        {
            index = sprites.Length - 1;
        }

        image.sprite = sprites[index];
    }

    private void Play()
    {
        isPlaying = true;
    }
}
