using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoCanvas : MonoBehaviour
{
    public void Awake()
    {
        
    }

    public void ChangScene()
    {
        // Default Single mode unloads open scenes; "Main" must be in build settings.
        SceneManager.LoadScene("Main");
    }
}
