// Stands in for UnityEngine.ISerializationCallbackReceiver: told when its object is serialized and deserialized
// (Object.Instantiate deserializes the copy).
namespace UnityEngine
{
    /// <summary>A serializable type that fixes up its state around the engine's serialization.</summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
