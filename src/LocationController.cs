/*
 * Settings button with no behavior of its own beyond what UIBaseController provides.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LocationController : UIBaseController
{
}
