/*
 * Prepares two child cameras (children 1 and 2) with HDR and forward rendering, and gives each a
 * culling mask that hides a different layer. Every frame it sets the "Anim_04" animator's playback
 * speed to m_speed while the base layer is in the "Take 001" state.
 */
using UnityEngine;

public class Change : MonoBehaviour
{
    Transform LeftCa;
    Transform RightCa;
    public float m_speed = 1.0f;
    private Animator m_ani;
    private AnimatorStateInfo m_animatorStateInfo;

    // Use this for initialization
    void Start()
    {
        m_ani = GameObject.Find("Anim_04").transform.GetComponent<Animator>();
        LeftCa = transform.GetChild(1);
        RightCa = transform.GetChild(2);
        RightCa.gameObject.GetComponent<Camera>().allowHDR = true;
        LeftCa.gameObject.GetComponent<Camera>().allowHDR = true;
        RightCa.gameObject.GetComponent<Camera>().renderingPath = RenderingPath.Forward;
        LeftCa.gameObject.GetComponent<Camera>().renderingPath = RenderingPath.Forward;
        // Clearing bit 8 hides layer 8 from the right camera only; the left camera hides layer 9
        // instead.
        RightCa.gameObject.GetComponent<Camera>().cullingMask = RightCa.gameObject.GetComponent<Camera>().cullingMask & ~(1 << 8);
        LeftCa.gameObject.GetComponent<Camera>().cullingMask = LeftCa.gameObject.GetComponent<Camera>().cullingMask & ~(1 << 9);
    }

    // Update is called once per frame
    void Update()
    {
        m_animatorStateInfo = m_ani.GetCurrentAnimatorStateInfo(0);
        if (m_animatorStateInfo.IsName("Take 001"))
        {
            // The speed is only written while in this state; in other states the animator keeps
            // whatever speed it last had.
            m_ani.speed = m_speed;
        }
    }
}
