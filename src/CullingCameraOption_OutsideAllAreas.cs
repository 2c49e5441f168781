using System;
using UnityEngine;

/// <summary>
/// Enum describing option hiding and showing of objects outside all areas.
/// Used to specify an action when a camera is outside all areas.
/// </summary>
[Serializable]
public enum CullingCameraOption_OutsideAllAreas
{
    /// <summary>
    /// Prints error, hides all groups.
    /// </summary>
    PrintErrorHideAllGroups,

    /// <summary>
    /// Prints error, shows all groups.
    /// </summary>
    PrintErrorShowAllGroups,

    /// <summary>
    /// Hides all groups.
    /// </summary>
    HideAllGroups,

    /// <summary>
    /// Shows all groups.
    /// </summary>
    ShowAllGroups
}
