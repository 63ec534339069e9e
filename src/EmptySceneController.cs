using UnityEngine;
using UnityEngine.SceneManagement;

public class EmptySceneController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Loads ManagerScene straight away, so this scene only passes the start on to it.
        SceneManager.LoadScene("ManagerScene");
    }
}
