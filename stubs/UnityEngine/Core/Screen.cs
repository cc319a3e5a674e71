// Stands in for UnityEngine.Screen: the display size, a landscape tablet's.
namespace UnityEngine
{
    /// <summary>Display information.</summary>
    public static class Screen
    {
        #region Properties
        public static int width
        {
            get { return 1024; }
        }

        public static int height
        {
            get { return 768; }
        }
        #endregion
    }
}
