/*
 * Switches the Image on this GameObject between the normal and highlight colours set in the
 * inspector; the Image is looked up once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LibraryDockController : MonoBehaviour
{
    [SerializeField]
    private Color normalColor;
    [SerializeField]
    private Color hightlightColor;

    private Image image;

    void Awake()
    {
        image = transform.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNormal()
    {
        image.color = normalColor;
    }

    public void SetHighlightColor()
    {
        image.color = hightlightColor;
    }
}
