// Stand-in for the engine's UnityEngine.Physics: the 3D physics settings (no bodies are simulated).
namespace UnityEngine
{
	/// <summary>3D physics settings.</summary>
	public static class Physics
	{
		#region Fields
		private static readonly Vector3 DEFAULT_GRAVITY = new Vector3(0f, -9.81f, 0f);
		private static Vector3 s_Gravity = DEFAULT_GRAVITY;
		#endregion

		#region Properties
		/// <summary>Gravity applied to 3D bodies.</summary>
		public static Vector3 gravity
		{
			get { return s_Gravity; }
			set { s_Gravity = value; }
		}
		#endregion

		#region Reset
		internal static void ResetSettings()
		{
			s_Gravity = DEFAULT_GRAVITY;
		}
		#endregion
	}
}
