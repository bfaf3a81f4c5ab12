/*
 * Loads the scene named in SceneName as soon as Start runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnStart : MonoBehaviour
{
    public string SceneName;

    private void Start()
    {
        SceneManager.LoadScene(SceneName);
    }
}
