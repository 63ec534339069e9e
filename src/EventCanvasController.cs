/*
 * A MonoBehaviour whose only method, Start, is empty, so it adds no behaviour to its object.
 */
using UnityEngine;


public class EventCanvasController : MonoBehaviour
{
    void Start()
    {
    }
}
