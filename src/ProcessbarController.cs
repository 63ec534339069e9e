/*
 * Shows progress by scaling the foreground image's x axis by the given fraction, so 0.5 gives half
 * size.
 */
using UnityEngine;

public class ProcessbarController : MonoBehaviour {
    [SerializeField]
    private Transform foregroundImageTr;

    public void SetProcess(float percentage) {

        foregroundImageTr.localScale = new Vector3(percentage, 1, 1);
    }
}
