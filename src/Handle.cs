/*
 * Shows exactly one of the serialized handle images. SetStep hides them all, then activates the
 * one at index step, which must be in range.
 */
using UnityEngine;

public class Handle : MonoBehaviour {
    [SerializeField] private Transform[] handleImages;

    void Start() {
    }

    void Update() {
    }

    public void SetStep(int step) {
        for (int i = 0; i < handleImages.Length; i++) {
            handleImages[i].gameObject.SetActive(false);
        }

        handleImages[step].gameObject.SetActive(true);
    }
}
