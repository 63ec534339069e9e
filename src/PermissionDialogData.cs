/*
 * Serializable strings for a permission dialog, covering texts, button labels and an index kept as
 * a string.
 */
using UnityEngine;

[System.Serializable]
public class PermissionDialogData
{
	public string mPermissionName;
	public string mPermissionGuide;
	public string mPermissionDetail;
	public string mDoNotAskAgain;
	public string mDeny;
	public string mAllow;
	public string mPermissionIndex;
}
