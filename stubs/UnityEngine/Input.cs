// Stand-in for the Unity engine: input axes and buttons (set by the host) and the cursor.
using System.Collections.Generic;

namespace UnityEngine
{
  public static class Input
  {
    internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    internal static readonly HashSet<string> held = new HashSet<string>();
    internal static readonly HashSet<string> pressed = new HashSet<string>();

    public static float GetAxis(string axisName)
    {
      float v;
      return axes.TryGetValue(axisName, out v) ? v : 0;
    }

    /// No smoothing is modelled, so raw and smoothed axes read the same.
    public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
    public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
    /// True during the frame after the button went down.
    public static bool GetButtonDown(string buttonName) { return pressed.Contains(buttonName); }

    internal static void EndFrame() { pressed.Clear(); }

    internal static void Clear()
    {
      axes.Clear();
      held.Clear();
      pressed.Clear();
    }
  }

  public enum CursorLockMode { None, Locked }

  public static class Cursor
  {
    public static bool visible { get; set; } = true;
    public static CursorLockMode lockState { get; set; }
  }
}
