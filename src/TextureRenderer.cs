/*
 * Copies the frame held in Antialiasing.RenderTexture to the camera's output in place of what this
 * camera rendered, then discards that texture's contents.
 */
using UnityEngine;

public class TextureRenderer : MonoBehaviour
{
    public bool stereoFirstPass = true;

    Camera m_Camera;
    void Awake()
    {
        m_Camera = gameObject.GetComponent<Camera>();

        if (m_Camera == null)
        {
            Debug.LogError("TextureRenderer init fail! (no Camera)");
            // Disabling the component also stops Unity calling OnRenderImage, so nothing is
            // blitted without a camera.
            enabled = false;
        }
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {      
        Graphics.Blit(Antialiasing.RenderTexture, destination);        
        Antialiasing.RenderTexture.DiscardContents();
    }    
}
