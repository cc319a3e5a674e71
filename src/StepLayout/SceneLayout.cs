using UnityEngine;

namespace StepLayout
{
    /// <summary>
    /// Holds the anchors a step view places its step items on, one set per scene layout: the
    /// children of this object are the layouts (named as a step's sceneLayout attribute, "default"
    /// when none is given) and their descendants are the anchors, named by anchorId.
    /// </summary>
    public class SceneLayout : MonoBehaviour
    {
        #region Methods
        /// <summary>
        /// Finds an anchor of a layout.
        /// </summary>
        /// <param name="layoutName">The layout, a direct child of this object</param>
        /// <param name="anchorId">The anchor, any descendant of the layout</param>
        /// <returns>The anchor's transform, or null (logged) if the layout or the anchor is missing</returns>
        public Transform GetAnchor(string layoutName, string anchorId)
        {
            Transform layout = transform.Find(layoutName);
            if (layout == null)
            {
                Debug.LogError("SceneLayout " + name + " has no layout named " + layoutName);
                return null;
            }

            Transform anchor = FindDescendant(layout, anchorId);
            if (anchor == null)
            {
                Debug.LogError("SceneLayout " + name + " has no anchor " + anchorId + " in layout " + layoutName);
            }

            return anchor;
        }

        private static Transform FindDescendant(Transform parent, string childName)
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform child = parent.GetChild(i);
                if (child.name == childName)
                {
                    return child;
                }

                Transform found = FindDescendant(child, childName);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
        #endregion
    }
}
