
/*
 * Each frame copies position and forward from sdkEventCamera onto this object, so it follows that
 * camera; Start does nothing.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GlobalEventCamera : MonoBehaviour
{
    [SerializeField]
    private Transform sdkEventCamera;

    void Start()
    {
         
    }
    
    void Update()
    {
        Transform myTransform = this.transform;
        myTransform.position = sdkEventCamera.position;
        myTransform.forward = sdkEventCamera.forward;
    }
}
