/*
 * Camera script that renders its camera into the shared RenderTexture, which TextureRenderer then
 * copies to its own camera's output.
 */
using UnityEngine;

public class Antialiasing : MonoBehaviour
{
    public static RenderTexture RenderTexture;

    void Awake()
    {
        RenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        GetComponent<Camera>().targetTexture = RenderTexture;
    }
}
