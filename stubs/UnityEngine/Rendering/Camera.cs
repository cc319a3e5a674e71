// Stand-in for the engine's UnityEngine.Camera: view settings and the screen/world conversions computed from the
// Screen size, the projection and the camera's transform. Render draws nothing: it clears the target texture and
// hands it to the camera's OnRenderImage scripts.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What a camera clears its target to before drawing.</summary>
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>A view into the world.</summary>
	public class Camera : Behaviour
	{
		#region Constants
		private const string MAIN_CAMERA_TAG = "MainCamera";
		#endregion

		#region Properties
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192157f, 0.301961f, 0.474510f, 0f);
		public RenderTexture targetTexture { get; set; }

		/// <summary>Width of what the camera renders to, in pixels: the target texture's, else the screen's.</summary>
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }

		/// <summary>Height of what the camera renders to, in pixels: the target texture's, else the screen's.</summary>
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		/// <summary>Width over height of the render target.</summary>
		public float aspect { get { return pixelHeight != 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera; null when there is none.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cameras = allCameras;
				foreach (Camera camera in cameras)
				{
					if (camera.CompareTag(MAIN_CAMERA_TAG))
					{
						return camera;
					}
				}
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		/// <summary>Every enabled camera on an active object.</summary>
		public static Camera[] allCameras
		{
			get
			{
				Camera[] found = FindObjectsOfType<Camera>();
				List<Camera> enabledCameras = new List<Camera>();
				foreach (Camera camera in found)
				{
					if (camera.enabled)
					{
						enabledCameras.Add(camera);
					}
				}
				return enabledCameras.ToArray();
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Renders into targetTexture: nothing is drawn, the image is only cleared as clearFlags say; then the camera's
		/// enabled scripts with OnRenderImage(source, destination) get it in turn, the last one writing the target.
		/// </summary>
		public void Render()
		{
			RenderTexture target = targetTexture;
			if (target == null)
			{
				return;
			}
			List<KeyValuePair<MonoBehaviour, MethodInfo>> effects = ImageEffects();
			RenderTexture image = effects.Count > 0 ? RenderTexture.GetTemporary(target.width, target.height, target.depth, target.format) : target;
			if (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox)
			{
				image.Clear(backgroundColor);
			}
			for (int i = 0; i < effects.Count; i++)
			{
				RenderTexture destination = i == effects.Count - 1 ? target : RenderTexture.GetTemporary(target.width, target.height, target.depth, target.format);
				effects[i].Value.Invoke(effects[i].Key, new object[] { image, destination });
				RenderTexture.ReleaseTemporary(image);
				image = destination;
			}
		}

		/// <summary>The enabled scripts on the camera's object that have OnRenderImage(RenderTexture, RenderTexture).</summary>
		private List<KeyValuePair<MonoBehaviour, MethodInfo>> ImageEffects()
		{
			List<KeyValuePair<MonoBehaviour, MethodInfo>> effects = new List<KeyValuePair<MonoBehaviour, MethodInfo>>();
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
			{
				if (!behaviour.isActiveAndEnabled)
				{
					continue;
				}
				for (System.Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					MethodInfo method = type.GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
						null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
					if (method != null)
					{
						effects.Add(new KeyValuePair<MonoBehaviour, MethodInfo>(behaviour, method));
						break;
					}
				}
			}
			return effects;
		}
		#endregion

		#region Conversions
		/// <summary>
		/// The world point under a screen point (pixels, origin bottom-left), position.z world units in front of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtentsAt(position.z);
			float nx = pixelWidth != 0 ? position.x / pixelWidth * 2f - 1f : 0f;
			float ny = pixelHeight != 0 ? position.y / pixelHeight * 2f - 1f : 0f;
			Vector3 local = new Vector3(nx * half.x, ny * half.y, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>The world point under a viewport point (0..1, origin bottom-left), position.z in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
		}

		/// <summary>Half the width and height of the view, in world units, at a distance in front of the camera.</summary>
		private Vector2 HalfExtentsAt(float distance)
		{
			float halfHeight = orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(halfHeight * aspect, halfHeight);
		}
		#endregion
	}
}
