/*
 * At startup activates one of two UI variants based on the detected product generation: element 1
 * for Halliday and element 0 for Vr2. The array needs at least two entries.
 */
using HVRCORE;
using UnityEngine;

public class BrightnessVersionController: MonoBehaviour
{
    const string TAG = "BrightnessVersionController";
    
    [System.Flags]
    private enum ProductGeneration: int
    {
        Vr2 = 0x0000, 
        Halliday = 0x0001
    }

    /// <summary>
    /// Generation used only when running in the Windows editor.
    /// </summary>
    [SerializeField]
    private ProductGeneration DefaultHelmetGeneration;

    [SerializeField]
    private Transform[] mTransformGroup;

    private void Start()
    {
        mTransformGroup[1].gameObject.SetActive(DistinguishPhoneOrHelmet() == ProductGeneration.Halliday);
        mTransformGroup[0].gameObject.SetActive(DistinguishPhoneOrHelmet() == ProductGeneration.Vr2);
    }

    /// <summary>
    /// On Android it asks the helmet API for the model; only HELMET_WALLE maps to Vr2, and every
    /// other reported model maps to Halliday. Platforms other than Android and the Windows editor
    /// also map to Halliday.
    /// </summary>
    private ProductGeneration DistinguishPhoneOrHelmet()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                HelmetModel helmetModel = HelmetModel.HELMET_WALLE;
                HvrApi.GetHelmetHandle().GetHelmetInfo(ref helmetModel);
                VRLog.i(TAG, "Helmet Model is : " + helmetModel + "    1 means Walle, 2 means WalleX, 3 means NotFound, 4 means Unknown");
                return helmetModel == HelmetModel.HELMET_WALLE ? ProductGeneration.Vr2 : ProductGeneration.Halliday;
            case RuntimePlatform.WindowsEditor:
                return DefaultHelmetGeneration;
            default:
                return ProductGeneration.Halliday;
        }
    }
}
