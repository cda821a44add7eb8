// Stand-in for the asset-store camera package ProCamera2D (Com.LuisPedroFonseca.ProCamera2D): the
// members the game calls, as plain camera state; the camera's position follows its targets.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	/// <summary>Base of the camera's extensions and of the game's camera scripts.</summary>
	public class BasePC2D : MonoBehaviour
	{
	}

	public class CameraTarget
	{
		public Transform TargetTransform;
	}

	/// <summary>
	/// The camera: each LateUpdate its x and y move toward the centre of its targets, reaching it
	/// in about (smoothness) seconds, at once when the smoothness is 0.
	/// </summary>
	public class ProCamera2D : MonoBehaviour
	{
		private static ProCamera2D _instance;

		/// <summary>The camera of the scene (the last one awake, else the first found).</summary>
		public static ProCamera2D Instance
		{
			get
			{
				if (_instance == null)
					_instance = FindObjectOfType<ProCamera2D>();
				return _instance;
			}
		}

		public List<CameraTarget> CameraTargets = new List<CameraTarget>();
		public float HorizontalFollowSmoothness = .15f;
		public float VerticalFollowSmoothness = .15f;

		void Awake()
		{
			_instance = this;
		}

		public CameraTarget AddCameraTarget(Transform targetTransform)
		{
			var target = new CameraTarget { TargetTransform = targetTransform };
			CameraTargets.Add(target);
			return target;
		}

		public void RemoveAllCameraTargets()
		{
			CameraTargets.Clear();
		}

		/// <summary>Changes the camera's orthographic size by the amount (at once).</summary>
		public void Zoom(float zoomAmount, float duration)
		{
			Camera cam = GetComponent<Camera>();
			if (cam != null)
				cam.orthographicSize = Mathf.Max(.1f, cam.orthographicSize + zoomAmount);
		}

		void LateUpdate()
		{
			int count = 0;
			float x = 0, y = 0;
			foreach (CameraTarget target in CameraTargets)
			{
				if (target.TargetTransform == null)
					continue;
				x += target.TargetTransform.position.x;
				y += target.TargetTransform.position.y;
				count++;
			}
			if (count == 0)
				return;
			Vector3 p = transform.position;
			transform.position = new Vector3(Follow(p.x, x / count, HorizontalFollowSmoothness),
				Follow(p.y, y / count, VerticalFollowSmoothness), p.z);
		}

		private static float Follow(float from, float to, float smoothness)
		{
			return smoothness <= 0 ? to : Mathf.Lerp(from, to, Mathf.Clamp01(Time.deltaTime / smoothness));
		}
	}

	public class ProCamera2DPanAndZoom : BasePC2D
	{
		public bool AllowZoom = true;
		public float MouseZoomSpeed = 10f;
		public bool ZoomToInputCenter = true;
	}

	public class ProCamera2DZoomToFitTargets : BasePC2D
	{
		public float MaxZoomInAmount = 2f;
		public bool DisableWhenOneTarget = true;
	}

	public class ProCamera2DShake : BasePC2D
	{
		/// <summary>Plays the named shake preset (a plain stand-in: the camera stays put).</summary>
		public void Shake(string presetName)
		{
		}
	}

	public class ProCamera2DCinematics : BasePC2D
	{
		/// <summary>Plays the cinematic (a plain stand-in: nothing moves).</summary>
		public void Play()
		{
		}
	}
}
