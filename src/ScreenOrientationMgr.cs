using UnityEngine;

/// <summary>
/// Turns the device screen for a part of the program.
/// </summary>
public static class ScreenOrientationMgr
{
    public enum TargetOrientation
    {
        HomeTarget,
    }

    /// <summary>
    /// The lobby (HomeTarget) stands upright in the vertical-mode builds and lies in the others.
    /// </summary>
    public static void SetOrientation(TargetOrientation target, bool animate)
    {
        Screen.orientation = LoginManager.IsVerticalMode ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
    }
}
