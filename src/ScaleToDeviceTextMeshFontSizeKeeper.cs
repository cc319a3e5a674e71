/*
 * Stores a base font size and, for each screen ratio, a local position, rotation and scale for a
 * text object and for its box collider; ScaleToDevice.ResizeText reads these. The getters return
 * the first entry with a matching ratio, or a zeroed sTransform when none matches. The setters
 * overwrite every matching entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScaleToDeviceTextMeshFontSizeKeeper : MonoBehaviour {
    /// <summary>
    /// Base size, multiplied by ScaleToDevice.FontScale and rounded down.
    /// </summary>
    public int FontSize;

    [Serializable]
    public struct sTransform
    {
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 scale;
    }

    [Serializable]
    public struct sDeviceSpecificTransforms
    {
        public ScaleToDevice.eScreenRatio screenRatio;
        public sTransform transform;
        /// <summary>
        /// Starts each entry at zero position and rotation with a scale of one.
        /// </summary>
        public sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio ratio)
        {
            screenRatio = ratio;
            transform.position = Vector3.zero;
            transform.rotation = Vector3.zero;
            transform.scale = Vector3.one;
        }
    }

    /// <summary>
    /// Local position and Euler rotation applied to the text object.
    /// </summary>
    public List<sDeviceSpecificTransforms> m_deviceSpecificTransforms = new List<sDeviceSpecificTransforms>
    {
        new sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio.iPad_4_3),
        new sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio.iPhone_16_9),
        new sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio.iPhone_3_2),
        new sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio.ratio_16_10),
    };

    /// <summary>
    /// Here position becomes the BoxCollider centre and scale its size.
    /// </summary>
    public List<sDeviceSpecificTransforms> m_deviceSpecificColliderTransforms = new List<sDeviceSpecificTransforms>
    {
        new sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio.iPad_4_3),
        new sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio.iPhone_16_9),
        new sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio.iPhone_3_2),
        new sDeviceSpecificTransforms(ScaleToDevice.eScreenRatio.ratio_16_10),
    };

    public sTransform GetTransform(ScaleToDevice.eScreenRatio ratio)
    {
        for(int i = 0; i < m_deviceSpecificTransforms.Count; i++)
        {
            if (m_deviceSpecificTransforms[i].screenRatio == ratio)
            {
                return m_deviceSpecificTransforms[i].transform;
            }
        }

        // A default sTransform has zero position, rotation and scale.
        return new sTransform();
    }

    public sTransform GetBoxColliderTransform(ScaleToDevice.eScreenRatio ratio)
    {
        for (int i = 0; i < m_deviceSpecificColliderTransforms.Count; i++)
        {
            if (m_deviceSpecificColliderTransforms[i].screenRatio == ratio)
            {
                return m_deviceSpecificColliderTransforms[i].transform;
            }
        }

        return new sTransform();
    }

    public void SetTransform(ScaleToDevice.eScreenRatio ratio, sTransform newTransform)
    {
        for (int i = 0; i < m_deviceSpecificTransforms.Count; i++)
        {
            if (m_deviceSpecificTransforms[i].screenRatio == ratio)
            {
                // The list holds structs, so the element is copied out, changed and written back;
                // assigning to a field of the indexer's result directly would not compile.
                sDeviceSpecificTransforms transform = m_deviceSpecificTransforms[i];
                transform.transform = newTransform;
                m_deviceSpecificTransforms[i] = transform;
            }
        }
    }

    public void SetBoxColliderTransform(ScaleToDevice.eScreenRatio ratio, sTransform newTransform)
    {
        for (int i = 0; i < m_deviceSpecificColliderTransforms.Count; i++)
        {
            if (m_deviceSpecificColliderTransforms[i].screenRatio == ratio)
            {
                sDeviceSpecificTransforms transform = m_deviceSpecificColliderTransforms[i];
                transform.transform = newTransform;
                m_deviceSpecificColliderTransforms[i] = transform;
            }
        }
    }

    /// <summary>
    /// Removes only this component, immediately, leaving the GameObject in place.
    /// </summary>
    public void SelfDestruct()
    {
        DestroyImmediate(this);
    }
}
