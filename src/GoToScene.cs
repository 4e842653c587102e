/*
 * Loads the named scene when this object's collider is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToScene : MonoBehaviour
{
    public string SceneName;

    void OnMouseDown ()
    {
        SceneManager.LoadScene (SceneName);
    }
}
