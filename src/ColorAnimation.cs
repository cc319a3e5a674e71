/*
 * Each LateUpdate copies m_Color onto the single renderer and every renderer in the array, after
 * that frame's Update calls have run.
 */
using UnityEngine;

public class ColorAnimation : MonoBehaviour
{
    public Renderer m_Renderer;
    public Renderer[] m_Renderers;
    public Color m_Color;
    private void LateUpdate()
    {
        if (m_Renderer!=null)
        {
            // Renderer.material gives this renderer its own material instance, so shared materials
            // stay unchanged.
            m_Renderer.material.color = m_Color;
        }
        if (m_Renderers!=null)
        {
            foreach (var item in m_Renderers)
            {
                item.material.color = m_Color;
            }
        }
    }

}
