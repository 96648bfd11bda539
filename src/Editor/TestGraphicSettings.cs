/*
 * Editor context-menu commands set a minimum resolution and a 16:9 ratio on the static
 * GameVideoSettings constraints, ask it to rebuild one list, and log that list on one line. The
 * constraints stay set after a command returns. ListRawResolutions skips these constraints and
 * logs Screen.resolutions directly for comparison.
 */
using UnityEngine;
using ValdaNo;

public class TestGraphicSettings : MonoBehaviour
{
    /// <summary>
    /// Copied into GameVideoSettings.constrainMinResolution by each filtered listing command.
    /// </summary>
    public Vector2Int minResolution;

    [ContextMenu("CurrentNativeRatio")]
    public void CurrentNativeRatio()
    {
    }

    [ContextMenu("ListResolutions")]
    public void ListResolutions()
    {
        GameVideoSettings.constrainMinResolution = minResolution;
        // Only one allowed ratio, 16/9 (about 1.778).
        GameVideoSettings.constrainRatios = new []{ 16f/9f };
        GameVideoSettings.UpdateResolutions();
        string msg = "Available Resolutions: ";
        foreach(var res in GameVideoSettings.resolutions)
            msg += res.x +"x"+ res.y + " ";
        Debug.Log(msg);
    }

    [ContextMenu("ListRefreshRates")]
    public void ListRefreshRates()
    {
        GameVideoSettings.constrainMinResolution = minResolution;
        GameVideoSettings.constrainRatios = new []{ 16f/9f };
        GameVideoSettings.UpdateRefreshRates();
        string msg = "Available Refresh Rates: ";
        foreach(var res in GameVideoSettings.refreshRates)
            msg += res + " ";
        Debug.Log(msg);
    }

    [ContextMenu("ListFrameRates")]
    public void ListFrameRates()
    {
        GameVideoSettings.constrainMinResolution = minResolution;
        GameVideoSettings.constrainRatios = new []{ 16f/9f };
        GameVideoSettings.UpdateFrameRates();
        string msg = "Available Frame Rates: ";
        foreach(var res in GameVideoSettings.frameRates)
            msg += res + " ";
        Debug.Log(msg);
    }

    [ContextMenu("ListRawResolutions")]
    public void ListRawResolutions()
    {
        string msg = "Available Resolutions: ";
        foreach(var res in Screen.resolutions)
            msg += res.width +"x"+ res.height + "@" + res.refreshRate + " ";
        Debug.Log(msg);
    }

}
