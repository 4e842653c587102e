/*
 * Caches AudioClips loaded by name from the Resources "Sounds/" folder, so each name is loaded at
 * most once until the cache is cleared. ClearAll unloads every cached clip and empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public static class SoundLoader {
  private static Dictionary<string, AudioClip> loadedClips =
    new Dictionary<string, AudioClip>();

  public static AudioClip GetClip(string name) {
    AudioClip clip;
    if (loadedClips.TryGetValue(name, out clip)) {
      return clip;
    }
    clip = (AudioClip)Resources.Load("Sounds/" + name);
    // A name that fails to load is cached as null too, so later calls return null without trying
    // again.
    loadedClips.Add(name, clip);
    return clip;
  }

  public static void ClearAll() {
    foreach (var pair in loadedClips) {
      Resources.UnloadAsset(pair.Value);
    }
    loadedClips.Clear();
  }
} // SoundLoader
