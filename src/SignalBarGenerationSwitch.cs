/*
 * Instantiates the SignalCanvasG2 prefab from Resources at start, activates it and parents it
 * under this object.
 */
using UnityEngine;

public class SignalBarGenerationSwitch : MonoBehaviour
{
    private const bool NEW_GENERATION_SWITCH = true;

    // Use this for initialization
    private void Start ()
    {
        var signalCanvas = Instantiate(Resources.Load("Prefabs/Home/SignalCanvasG2")) as GameObject;
        // Returns early when the instantiated object is not a GameObject.
        if (signalCanvas == null)
        {
            return;
        }
        signalCanvas.SetActive(true);
        signalCanvas.transform.parent = transform;
    }
}
