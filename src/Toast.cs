/*
 * Publishes the last started instance as Instance and, after the base Show, schedules Dismiss by
 * name time seconds later.
 */
using UnityEngine;

public class Toast : BaseToast
{
    private static Toast instance;


    public static Toast Instance
    {
        get
        {
            return instance;
        }
    }

    private void Start()
    {
        base.Start();
        instance = this;
    }

    public override void Show(float time)
    {
        base.Show(time);
        Invoke("Dismiss", time);
    }
}
