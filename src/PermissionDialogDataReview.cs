/*
 * Serializable review data: package and app names, a guide message, and permission group lists
 * split into unreviewed and reviewed.
 */
using UnityEngine;
[System.Serializable]
public class PermissionDialogDataReview
{
    public string REVIEW_PERMISSIONS_KEY_PACKAGE_NAME;

    public string REVIEW_PERMISSIONS_KEY_APP_NAME;

    public string REVIEW_PERMISSIONS_KEY_GUIDE_MSG;

    public string[] REVIEW_PERMISSIONS_KEY_UNREVIEW_PERMISSION_GROUPS;

    public string[] REVIEW_PERMISSIONS_KEY_REVIEWED_PERMISSION_GROUPS;
}
