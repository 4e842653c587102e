// Stand-in for the Unity engine: scene loading at the end of the frame.
namespace UnityEngine.SceneManagement
{
  public struct Scene
  {
    public string name { get; internal set; }
  }

  public static class SceneManager
  {
    public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
  }
}
