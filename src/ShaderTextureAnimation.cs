/*
 * Runs a flip-book animation: it cycles a list of textures through one material texture property
 * at a fixed frame rate, and holds still while PauseManager reports a pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderTextureAnimation : MonoBehaviour {
    [SerializeField]
    private List<Texture2D> m_Textures;

    [SerializeField]
    private int m_FramePerSecond = 10;

    [SerializeField]
    private MeshRenderer m_Renderer;

    [SerializeField]
    private string m_TextureName;

    private int m_TextureIndex;
    private float m_Accumulator;
    private float m_FrameDuration;

    protected virtual void Start()
    {
        // Seconds per frame; for example, 10 frames per second gives 0.1.
        m_FrameDuration = 1f / m_FramePerSecond;
        if (m_Textures.Count > 0)
        {
            // Shows the first texture straight away, so nothing waits for the first frame's time
            // to pass.
            m_Renderer.material.SetTexture(m_TextureName, m_Textures[m_TextureIndex]);
        }
    }

    protected virtual void Update()
    {


        if(PauseManager.Instance.IsPaused || m_Textures.Count == 0)
            return;
 
        m_Accumulator += Time.deltaTime;

        // At most one frame advances per Update; the leftover time carries over. For example, with
        // a 0.25 s delta at 0.1 s per frame, 0.15 s remains and the next Update advances again.
        if(m_Accumulator >= m_FrameDuration)
        {
            // Post-increment: this sets the current texture, then moves the index on, wrapping it
            // to 0 after the last one.
            m_Renderer.material.SetTexture(m_TextureName, m_Textures[m_TextureIndex++]);
            if(m_TextureIndex >= m_Textures.Count)
            {
                m_TextureIndex = 0;
            }
            m_Accumulator -= m_FrameDuration;
        }

    }

    [ContextMenu("Sort Texture2D (m_Textures)")]
    private void OrderTextures()
    {
        // Inspector context-menu helper that orders the frames by texture name.
        m_Textures.Sort((Texture2D t1, Texture2D t2) => t1.name.CompareTo(t2.name));
    }
}
