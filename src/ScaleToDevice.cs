/*
 * Applies per-aspect-ratio overrides to one object when play starts. It classifies the screen into
 * one of four ratio buckets and resets the transform to the serialized initial values. It then
 * scales, offsets and rotates the object by the entry for the current bucket, resizes child
 * TextMesh fonts and layouts, and switches listed objects on or off. Entries live in a serialized
 * list that Start copies into a dictionary keyed by ratio; ResizeReposition and Toggle read that
 * dictionary, so they need Start to have run first. FontScale and GetCurrentScaleMultiplier scan
 * the list directly.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

[System.Serializable]
public class ScaleToDevice : MonoBehaviour
{
    /// <summary>
    /// Only its size is read, copied into m_BoundingBoxSize in Start.
    /// </summary>
    public BoxCollider m_TextBoundingBox;

    [System.Serializable]
    public class ScreenRatioTransform
    {
        public eScreenRatio         m_ScreenRatio;
        public Vector3              m_ScaleMultiplier       = Vector3.one;
        public float                m_FontScale             = 1f;
        public Vector3              m_PositionOffset        = Vector3.zero;
        public Vector3              m_RotationOffset        = Vector3.zero;

        public List<GameObject>     m_ObjectsToToggleOn;
        public List<GameObject>     m_ObjectsToToggleOff;

        /// <summary>
        /// Starts with neutral values: no change to scale, position, rotation or font, and empty
        /// toggle lists.
        /// </summary>
        public ScreenRatioTransform(eScreenRatio ratio)
        {
            m_ScreenRatio               = ratio;
            m_ScaleMultiplier           = Vector3.one;
            m_FontScale                 = 1f;
            m_PositionOffset            = Vector3.zero;
            m_RotationOffset            = Vector3.zero;
            m_ObjectsToToggleOn         = new List<GameObject>();
            m_ObjectsToToggleOff        = new List<GameObject>();
        }

        /// <summary>
        /// Deactivation runs first, so an object listed in both lists ends up active.
        /// </summary>
        public void Toggle()
        {
            for(int i=0; i < m_ObjectsToToggleOff.Count; i++)
            {
                m_ObjectsToToggleOff[i].SetActive(false);
            }

            for(int i=0; i < m_ObjectsToToggleOn.Count; i++)
            {
                m_ObjectsToToggleOn[i].SetActive(true);
            }
        }

        /// <summary>
        /// The vectors are copied by value, but the two lists are assigned by reference, so both
        /// instances then share the same toggle lists.
        /// </summary>
        public void Clone(ScreenRatioTransform screenRatioTransform)
        {
            m_ScreenRatio = screenRatioTransform.m_ScreenRatio;
            m_ScaleMultiplier = screenRatioTransform.m_ScaleMultiplier;
            m_FontScale = screenRatioTransform.m_FontScale;
            m_PositionOffset = screenRatioTransform.m_PositionOffset;
            m_RotationOffset = screenRatioTransform.m_RotationOffset;
            m_ObjectsToToggleOn = screenRatioTransform.m_ObjectsToToggleOn;
            m_ObjectsToToggleOff = screenRatioTransform.m_ObjectsToToggleOff;
        }
    }

    public enum eScreenRatio
    {
        iPhone_16_9,
        ratio_16_10,
        iPhone_3_2,
        iPad_4_3,
    }

    [SerializeField]
    [Header("Initial values, overrides the object transform")] 
    protected Vector3               m_InitialPosition = Vector3.zero;
    [SerializeField]
    protected Vector3               m_InitialRotation = Vector3.zero;
    [SerializeField]
    protected Vector3               m_InitialLocalScale = Vector3.one;

    /// <summary>
    /// One neutral entry per ratio by default.
    /// </summary>
    [SerializeField]
    [Header("DeviceScales alterations")]
    protected List<ScreenRatioTransform> m_ScreenRatioTransforms = new List<ScreenRatioTransform>
    {
        new ScreenRatioTransform(eScreenRatio.iPad_4_3),
        new ScreenRatioTransform(eScreenRatio.iPhone_3_2),
        new ScreenRatioTransform(eScreenRatio.iPhone_16_9),
        new ScreenRatioTransform(eScreenRatio.ratio_16_10),
    };

    private Vector3                 m_BoundingBoxSize = Vector3.one;

    private Dictionary<eScreenRatio, ScreenRatioTransform> m_ScreenRatioTransformsDictionary;

    /// <summary>
    /// Recomputed from Screen.width / Screen.height on every access. For example, 1920x1080 gives
    /// 1.778 (16:9), 1280x800 gives 1.6 (16:10), 960x640 gives 1.5 (3:2) and 1024x768 gives 1.333
    /// (4:3). Any portrait screen has a ratio below 1 and falls to iPad_4_3.
    /// </summary>
    public static eScreenRatio ScreenRatio
    {
        get
        {
            int w = Screen.width;
            int h = Screen.height;

            // wide HD, ~1.778
            float fRatio = (float)w / (float)h;

            if (fRatio >= 1.775f)
            {
                return eScreenRatio.iPhone_16_9;
            }
            else if (fRatio >= 1.599f)
            {
                return eScreenRatio.ratio_16_10;
            }
            else if (fRatio >= 1.5f)
            {
                return eScreenRatio.iPhone_3_2;
            }
            else
            {
                return eScreenRatio.iPad_4_3;
            }
        }
    }

    /// <summary>
    /// Returns the first list entry matching the current ratio, or 1 when no entry matches.
    /// </summary>
    public float FontScale
    {
        get
        {
            for (int i = 0; i < m_ScreenRatioTransforms.Count; i++)
            {
                if (m_ScreenRatioTransforms[i].m_ScreenRatio == ScreenRatio)
                {
                    return m_ScreenRatioTransforms[i].m_FontScale;
                }
            }

            return 1f;
        }
        // Writes every matching entry, while the getter reads only the first; nothing changes when
        // no entry matches.
        set
        {
            for (int i = 0; i < m_ScreenRatioTransforms.Count; i++)
            {
                if (m_ScreenRatioTransforms[i].m_ScreenRatio == ScreenRatio)
                {
                    m_ScreenRatioTransforms[i].m_FontScale = value;
                }
            }
        }
    }

    /// <summary>
    /// The order matters: the initial values are set first, so ResizeReposition builds on them
    /// rather than on whatever the transform held; text layout and toggling follow.
    /// </summary>
    void Start()
    {
        if (Application.isPlaying)
        {
            if (m_TextBoundingBox != null)
            {
                m_BoundingBoxSize = m_TextBoundingBox.size;
            }

            if (m_ScreenRatioTransformsDictionary == null)
            {
                // Built once; later calls reuse the existing dictionary.
                m_ScreenRatioTransformsDictionary = m_ScreenRatioTransforms.ConvertToScreenRatioTransformDictionnary();
            }

            SetInitialValues();
            ResizeReposition();
            ResizeText();
            Toggle();
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Scale is the component-wise product of the initial scale and the multiplier; for example,
    /// (1,1,1) times (0.8,0.8,1) gives (0.8,0.8,1). Position and Euler rotation are the initial
    /// values plus the offsets. Nothing changes when the current ratio has no entry.
    /// </summary>
    public virtual void ResizeReposition()
    {
        if (!m_ScreenRatioTransformsDictionary.ContainsKey(ScreenRatio))
        {
            return;
        }
        transform.localScale = Vector3.Scale(m_InitialLocalScale, m_ScreenRatioTransformsDictionary[ScreenRatio].m_ScaleMultiplier);
        transform.localPosition = m_InitialPosition + m_ScreenRatioTransformsDictionary[ScreenRatio].m_PositionOffset;
        Quaternion rotation = transform.localRotation;
        rotation.eulerAngles = m_InitialRotation + m_ScreenRatioTransformsDictionary[ScreenRatio].m_RotationOffset;
        transform.localRotation = rotation;
    }

    /// <summary>
    /// Reads the list rather than the dictionary, so it works before Start; returns Vector3.one
    /// when no entry matches.
    /// </summary>
    public virtual Vector3 GetCurrentScaleMultiplier()
    {
        for (int i = 0; i < m_ScreenRatioTransforms.Count; i++)
        {
            if (m_ScreenRatioTransforms[i].m_ScreenRatio == ScreenRatio)
            {
                return m_ScreenRatioTransforms[i].m_ScaleMultiplier;
            }
        }

        return Vector3.one;
    }

    protected virtual void Toggle()
    {
        if (!m_ScreenRatioTransformsDictionary.ContainsKey(ScreenRatio)) 
        {
            return;
        }

        m_ScreenRatioTransformsDictionary[ScreenRatio].Toggle();
    }

    protected virtual void SetInitialValues()
    {
        transform.localScale = m_InitialLocalScale;
        transform.localPosition = m_InitialPosition;
        Quaternion rotation = transform.localRotation;
        rotation.eulerAngles = m_InitialRotation;
        transform.localRotation = rotation;
    }

    /// <summary>
    /// Touches only child TextMeshes that also carry a ScaleToDeviceTextMeshFontSizeKeeper. Each
    /// one gets a scaled font size, the keeper's position and rotation for the current ratio, and,
    /// if it has a BoxCollider, the keeper's collider size and centre.
    /// </summary>
    protected virtual void ResizeText()
    {
        TextMesh[] texts = GetComponentsInChildren<TextMesh>();

        Vector3 ZScale = transform.localScale;

        for(int i = 0; i < texts.Length; i++)
        {
            ScaleToDeviceTextMeshFontSizeKeeper fontSizeKeeper = texts[i].GetComponent<ScaleToDeviceTextMeshFontSizeKeeper>();

            if (fontSizeKeeper == null)
            {
                continue;
            }

            // Rounded down: a base size of 30 with a scale of 0.9 gives 27; a ratio without an
            // entry keeps the base size.
            texts[i].fontSize = Mathf.FloorToInt(fontSizeKeeper.FontSize * FontScale);

            ScaleToDeviceTextMeshFontSizeKeeper.sTransform textTransform = fontSizeKeeper.GetTransform(ScreenRatio);
            texts[i].transform.localPosition = textTransform.position;
            Quaternion rotation = texts[i].transform.localRotation;
            rotation.eulerAngles = textTransform.rotation;
            texts[i].transform.localRotation = rotation;

            BoxCollider textBoxCollider = texts[i].GetComponent<BoxCollider>();
            if (textBoxCollider != null)
            {
                // The collider entry's scale is used directly as the BoxCollider size; a ratio
                // without an entry yields a zero size and centre.
                Vector3 scale = fontSizeKeeper.GetBoxColliderTransform(ScreenRatio).scale;

                textBoxCollider.size = new Vector3( scale.x, scale.y, scale.z);
                textBoxCollider.center = fontSizeKeeper.GetBoxColliderTransform(ScreenRatio).position;            
            }
        }
    }

}
