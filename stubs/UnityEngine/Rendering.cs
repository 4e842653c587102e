// Stand-in for the Unity engine: cameras, renderers, sprites and text meshes (nothing is drawn).
namespace UnityEngine
{
  public class Camera : Behaviour
  {
    [SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

    /// The camera rendering right now; set while OnWillRenderObject runs.
    public static Camera current { get; internal set; }

    public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
  }

  public class Renderer : Component
  {
    [SerializeField] bool m_Enabled = true;

    public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    internal override bool IsOn { get { return m_Enabled; } }
  }

  /// A blank placeholder image: only its name is kept.
  public class Sprite : Object
  {
  }

  public class SpriteRenderer : Renderer
  {
    [SerializeField] Sprite m_Sprite;
    [SerializeField] Color m_Color = Color.white;

    public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    public Color color { get { return m_Color; } set { m_Color = value; } }
  }

  public class TextMesh : Component
  {
    [SerializeField] string m_Text = "";
    [SerializeField] Color m_Color = Color.white;

    public string text { get { return m_Text; } set { m_Text = value; } }
    public Color color { get { return m_Color; } set { m_Color = value; } }
  }
}
