// Stands in for the engine's Java bridge (AndroidJavaClass / AndroidJavaObject): this device has no Java, so a call
// reaches nothing; it is logged and answers the type's default.
namespace UnityEngine
{
    /// <summary>A Java object reference; with no Java here its calls reach nothing.</summary>
    public class AndroidJavaObject
    {
        #region Fields
        protected readonly string m_ClassName;
        #endregion

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        #region Calls
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Debug.Log("No Java on this device: " + m_ClassName + "." + methodName + " not called.");
            return default(ReturnType);
        }

        /// <summary>A static field: an object reference stands for the field's object; other values are the default.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
            }
            return default(FieldType);
        }
        #endregion
    }

    /// <summary>A Java class reference.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
