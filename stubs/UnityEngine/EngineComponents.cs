// The engine stand-in's per-frame work for the state-keeping components (animations, particles) and the reset of
// their shared settings. The engine loop and EngineHost call it; nothing in the game does.
namespace UnityEngine
{
	/// <summary>Frame step and reset for the state-keeping components.</summary>
	internal static class EngineComponents
	{
		#region Frame
		/// <summary>
		/// Runs the enabled animations and the particle systems on active objects on by one frame (after Update and the
		/// coroutines, before LateUpdate, as the engine evaluates animations).
		/// </summary>
		internal static void Tick(float deltaTime)
		{
			foreach (Animation animation in Object.FindObjectsOfType<Animation>())
			{
				if (animation != null && animation.enabled)
				{
					animation.Advance(deltaTime);
				}
			}
			foreach (ParticleSystem system in Object.FindObjectsOfType<ParticleSystem>())
			{
				if (system != null)
				{
					system.Advance(deltaTime);
				}
			}
		}
		#endregion

		#region Reset
		/// <summary>Puts the shared settings back: gravity, the active render target and the temporary textures.</summary>
		internal static void Reset()
		{
			Physics.ResetSettings();
			Physics2D.ResetSettings();
			RenderTexture.ResetAll();
		}
		#endregion
	}
}
