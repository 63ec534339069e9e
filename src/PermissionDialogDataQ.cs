/*
 * Like PermissionDialogData, but with an array of permission keys in place of button labels.
 */
using UnityEngine;

[System.Serializable]
public class PermissionDialogDataQ
{
	public string mPermissionName;
	public string mPermissionGuide;
	public string mPermissionDetail;
	public string[] mPermissionKeys;
    public string mPermissionIndex;
}
