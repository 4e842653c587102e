// Stand-in for the Unity engine: assets by path, registered by the host.
using System.Collections.Generic;

namespace UnityEngine
{
  public static class Resources
  {
    internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    public static Object Load(string path)
    {
      Object o;
      return assets.TryGetValue(path, out o) ? o : null;
    }

    public static void UnloadAsset(Object assetToUnload) { }
  }
}
