/*
 * Keeps a priority-ordered stack of music layers, each remembering the song and fade time it last
 * asked for, and lets only the topmost entry drive MusicPlayer. The list is sorted by ascending
 * Prio, so the last element is the active layer. PlaySong reuses an existing entry for the layer
 * or inserts a new one. A song only starts playing when its layer is on top. Stopping the top
 * layer stops its song and restarts the stored song of the layer beneath it. The shared instance
 * is looked up through SystemRoot on first access and cached.
 */
using UnityEngine;
using System.Collections.Generic;


public class MusicSelector : MonoBehaviour {
  public static MusicSelector Instance {
    get {
      // Fetched only on the first access; later reads return the cached reference.
      if (instance == null) {
        instance = SystemRoot.FindOrMakeSystemObject<MusicSelector>("MusicSelector", false);
      }
      return instance;
    }
  }

  private static MusicSelector instance;

  /// <summary>
  /// Stores a layer's wanted song and fade so the song can be started again later, when the layers
  /// above it are removed.
  /// </summary>
  private class LayerData {
    public LayerData(MusicLayer layer) {
      this.layer = layer;
    }


    public void SetSong(MusicSong song, float fadeTime) {
      currentSong = song;
      this.fadeTime = fadeTime;
    }


    public void Start() {
      // A null song means the layer wants silence, so the player's current song is stopped with
      // the stored fade.
      if (currentSong != null) {
        MusicPlayer.Instance.PlaySong(currentSong, fadeTime);
      } else {
        MusicPlayer.Instance.StopSong(fadeTime);
      }
    }


    public void Stop() {
      MusicPlayer.Instance.StopSong(fadeTime);
    }


    public MusicSong CurrentSong {
      get { return currentSong; }
    }

    public MusicLayer Layer {
      get { return layer; }
    }

    public int Prio {
      get { return layer.Prio; }
    }


    private MusicLayer layer;
    private MusicSong currentSong;
    private float fadeTime;
  } // LayerData


  private List<LayerData> layers = new List<LayerData>();

  /// <summary>
  /// Only the last list entry, which has the highest Prio, counts as active; an empty stack has no
  /// active layer.
  /// </summary>
  private bool IsLayerActive(LayerData layer) {
    if (layers.Count == 0) {
      return false;
    }
    return layer == layers[layers.Count - 1];
  }

  private void DoPushSong(LayerData toLayer, MusicSong song, float fadeTime) {
    toLayer.SetSong(song, fadeTime);
    // A layer below the top only records the song; it is played later by StopLayer when this layer
    // becomes the top.
    if (IsLayerActive(toLayer)) {
      toLayer.Start();
    }
  }

  public void PlaySong(MusicLayer layer, MusicSong song, float fadeTime = 0) {
    // check whether the layer is already on the stack
    for(int i = 0; i < layers.Count; ++i) {
      if (layers[i].Layer == layer) {
        DoPushSong(layers[i], song, fadeTime);
        return;
      }
    }
    var layerData = new LayerData(layer);
    // New layers go before the first entry with a strictly higher Prio. Example: with Prios [1,
    // 3], a Prio 2 layer lands at index 1, while a second Prio 3 layer goes after the existing one
    // and becomes active.
    for(int i = 0; i < layers.Count; ++i) {
      if (layers[i].Prio > layer.Prio) {
        layers.Insert(i, layerData);
        DoPushSong(layerData, song, fadeTime);
        return;
      }
    }
    layers.Add(layerData);
    DoPushSong(layerData, song, fadeTime);
  }

  public void StopAllLayers(float fadeTime = 0) {
    // Walks from the top down, so each removal of the active layer briefly restarts the layer
    // beneath it before that layer is stopped in turn.
    for(int i = layers.Count - 1; i >= 0; --i) {
      StopLayer(layers[i].Layer, fadeTime);
    }
  }

  public void StopLayer(MusicLayer layer, float fadeTime = 0) {
    for(int i = layers.Count - 1; i >= 0; --i) {
      if (layers[i].Layer == layer) {
        if (IsLayerActive(layers[i])) {
          // SetSong stores the fade time that Stop then reads, so it must come first.
          layers[i].SetSong(null, fadeTime);
          layers[i].Stop();
          layers.RemoveAt(i);
          if (layers.Count > 0) {
            // Resumes the lower layer's stored song using that layer's own stored fade time.
            layers[layers.Count - 1].Start();
          }
        } else {
          // A non-active layer's song was not playing, so it is simply dropped.
          layers.RemoveAt(i);
        }
        return;
      }
    }
  }

  /// <summary>
  /// Returns the stored song even for layers that are not on top; returns null if the layer is not
  /// on the stack.
  /// </summary>
  public MusicSong CurrentSong(MusicLayer forLayer) {
    for(int i = layers.Count - 1; i >= 0; --i) {
      if (layers[i].Layer == forLayer) {
        return layers[i].CurrentSong;
      }
    }
    return null;
  }
}
