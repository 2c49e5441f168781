/*
 * Serializable enum repeating CullingCameraOption_OutsideAllAreas's four members in the same
 * order, so their integer values match.
 */
using System;
using UnityEngine;

[Serializable]
public enum CullingCameraOption_OutsideAllAreas_Auto
{
    PrintErrorHideAllGroups,
    PrintErrorShowAllGroups,
    HideAllGroups,
    ShowAllGroups
}
