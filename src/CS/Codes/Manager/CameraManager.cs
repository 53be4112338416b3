/*
 * Holds orbit-camera state (angles, distance, field of view) as one persistent component and adds
 * a positional shake to the main camera. Each LateUpdate, when isFreeCamera is set, the scroll
 * wheel changes distance and a right-button drag changes both angles, then ApplyShake moves the
 * camera transform by the current shake offset. SetInitLookPosition places the camera directly
 * from the angles and a target point, while SmoothSwitch and Switch copy a CameraData preset into
 * the fields. Shake only stores parameters; the motion happens frame by frame in ApplyShake, which
 * first strips the previous frame's offset so it never builds into the base position.
 */
using CS.Codes.Game;
using UnityEngine;

namespace CS.Codes.Manager
{
	public class CameraManager : MonoBehaviour
	{
		private static CameraManager _inst;
		
		public float xAngle=0;

		public Vector3 followTarget = Vector3.zero;
		public float distance = 20f;
		public float minDis = 2f;
		public float maxDis = 10f;
		public float disWheelSpeed = 5f;
		
		public bool lockAngle = true;
		public float xWheelSpeed = 250;
		public float yWheelSpeed = 120;
		public float yAngle = 45;
		
		private float fov = 35;
		public float speed = 35f;
		
		public bool isFreeCamera = true;
		public bool rockCamera;

		public CameraData cameraData;
		public CameraData oldCameraData;

		public Transform cameraTrans;

		private float shakeRadius;
		private float shakeSpeed;
		private Vector3 shakeDirection;
		private float shakeDuration;

		private Vector3 currShakeOffset;
		
		private Vector3 offsetCamera;
		private float offsetTime;
		
		private Vector3 velocity = Vector3.zero;
		private float smoothTime = 0.1f;

		public int xAngle_init = 45;

		public int cameraDis_init = 20;

		/// <summary>
		/// Resets angles, field of view and distance to their initial values and clears the offset;
		/// with the default cameraDis_init of 20 and maxDis of 10, the distance is clamped down to
		/// 10 on the first free-camera LateUpdate.
		/// </summary>
		void Start()
		{
			yAngle = 45;
			xAngle = xAngle_init;
			fov = 35;

			distance = cameraDis_init;
			
			offsetCamera = Vector3.zero;
			offsetTime = 0;
		}

		/// <summary>
		/// Creates a GameObject carrying this component on first call and marks it
		/// DontDestroyOnLoad, so the same instance survives scene loads; later calls return it.
		/// </summary>
		public static CameraManager GetInstance()
		{
			if (_inst == null)
			{
				var gameObject = new GameObject("_CameraManager");
				_inst = gameObject.AddComponent<CameraManager>();
				DontDestroyOnLoad(gameObject);
			}
			return _inst;
		}

		void LateUpdate()
		{
			// Falls back to the main camera's transform when none was assigned, since ApplyShake
			// below writes to it.
			if(cameraTrans == null)
				cameraTrans = Camera.main.transform;

			if (isFreeCamera)
			{
				// A wheel value of 0.1 with disWheelSpeed 5 lowers distance by 0.5, bringing the
				// camera closer, before the clamp to the range minDis to maxDis.
				distance -= Input.GetAxis("Mouse ScrollWheel") * disWheelSpeed;
				distance = Mathf.Clamp(distance, minDis, maxDis);
			}
		
			if (isFreeCamera && Input.GetMouseButton(1))
			{
				// The 0.02 factor scales axis input to degrees: a Mouse X value of 1 with
				// xWheelSpeed 250 turns xAngle by 5; Mouse Y is subtracted, so a positive vertical
				// movement lowers yAngle.
				xAngle += Input.GetAxis("Mouse X") * xWheelSpeed * 0.02f;
				yAngle -= Input.GetAxis("Mouse Y") * yWheelSpeed * 0.02f;
			}
			ApplyShake();
		}

		/// <summary>
		/// Places the camera on an orbit around pos: with yAngle 45, angle 0 and dis 10, the vector
		/// (0, 0, -10) rotated 45 degrees about X becomes about (0, 7.07, -7.07), so the camera
		/// sits behind and above pos, raised one more unit, facing along the same rotation. It also
		/// stores angle and dis in xAngle and distance for later frames.
		/// </summary>
		public void SetInitLookPosition(Vector3 pos, float angle, float dis)
		{
			xAngle = angle;
			distance = dis;
			var rotation = Quaternion.Euler(yAngle, xAngle, 0);
			Vector3 position = rotation * new Vector3(0, 0, -distance) + pos;
			position.y += 1f;
			if(cameraTrans == null)
				cameraTrans = Camera.main.transform;
			cameraTrans.position = position;
			cameraTrans.rotation = rotation;
			Camera.main.fieldOfView = 35;
		}

		/// <summary>
		/// Wraps an angle by one turn when it passes plus or minus 360, then clamps it; for example
		/// 370 with the range -60 to 60 becomes 10.
		/// </summary>
		static float ClampAngle(float angle, float min, float max)
		{
			if (angle < -360)
				angle += 360;
			if (angle > 360)
				angle -= 360;
			return Mathf.Clamp(angle, min, max);
		}
		
		/// <summary>
		/// Copies every camera field from the preset and keeps a reference to it in cameraData; the
		/// camera transform itself is not moved here.
		/// </summary>
		public void SmoothSwitch(CameraData data)
		{
			cameraData = data;

			speed = data.speed;
			lockAngle = data.lockAngle;
			distance = data.distance;
			xAngle = data.xAngle;
			yAngle = data.yAngle;
			fov = data.fov;
			smoothTime = data.smoothTime;
		}
		
		/// <summary>
		/// Applies the preset, runs one LateUpdate while speed is raised to a very large value,
		/// then restores speed and smoothTime from the preset.
		/// </summary>
		public void Switch(CameraData data)
		{
			SmoothSwitch(data);
			speed = 9999999f;
			LateUpdate();
			
			speed = data.speed;
			smoothTime = data.smoothTime;
		}

		private void ApplyShake()
		{
			cameraTrans.position -= currShakeOffset;	//先移除上一帧添加的抖动值
			
			// When the duration has run out the offset was just removed above, so clearing it
			// leaves the camera at its unshaken position.
			if (shakeDuration <= 0)
			{
				currShakeOffset = Vector3.zero;
				return;
			}

			shakeDuration -= Time.deltaTime;	//减少抖动持续时间时间

			// With radius 0.5, speed 2 and a frame time of 0.02, the offset grows 0.04 per frame
			// along shakeDirection until its length reaches 0.5, the sign flips and it travels
			// back through zero to -0.5, where it flips again, giving a back-and-forth motion
			// until the duration ends.
			if (Vector3.Distance(Vector3.zero, currShakeOffset) >= shakeRadius)		//如果当前偏移量大于等于抖动的最大半径
				shakeSpeed = -shakeSpeed;

			Vector3 toPos = shakeDirection * shakeSpeed * Time.deltaTime;		//每一帧向偏移方向移动速度/s距离
			currShakeOffset += toPos;
			
			Vector3 tempPos = cameraTrans.position;
			cameraTrans.position += currShakeOffset;
			
			UnityEngine.Debug.DrawLine(tempPos, cameraTrans.position);
		}

		/// <summary>
		/// Shake the specified radius, speed, direction and duration.
		/// </summary>
		/// <param name="radius">Radius.</param>
		/// <param name="speed">Speed.</param>
		/// <param name="direction">Direction.</param>
		/// <param name="duration">Duration.</param>
		public void Shake(float radius, float speed, Vector3 direction, float duration)
		{
			// Rejects a non-positive radius or speed and a zero direction; a duration of zero or
			// less is accepted but ends the shake at the next ApplyShake.
			if (radius <= 0 || speed <= 0 || direction == Vector3.zero)
			{
				CS.Codes.Game.Debug.Error("CarmeraManager Shake Parameters Error");
				return;
			}
			shakeRadius = radius;
			shakeSpeed = speed;
			
			var tempDirection = direction;
			// Only exactly Vector3.left is turned into the camera's own left in world space; every
			// other direction is used as a world-space vector.
			if (direction == Vector3.left)
				tempDirection = Camera.main.transform.TransformDirection(direction);   //左移抖动沿摄像机自身的左方向（世界坐标）
			
			shakeDirection = tempDirection.normalized;
			shakeDuration = duration;

			if(cameraTrans == null)
				cameraTrans = Camera.main.transform;
			// Removes any offset still applied by a running shake so the new shake starts from the
			// unshaken position.
			cameraTrans.position -= currShakeOffset;
			currShakeOffset = Vector3.zero;
		}
	}

	/// <summary>
	/// Preset of camera settings consumed by SmoothSwitch and Switch; its defaults differ from
	/// CameraManager's own, for example distance 22 and xAngle 20.
	/// </summary>
	public class CameraData
	{
		public float leftMove = 0;
		public float vertMove = 0;
		public float speed = 15f;
		public bool lockAngle = true;
		public float distance = 22f;
		public float xAngle = 20f;
		public float yAngle = 45f;
		public float fov = 35f;
		public float smoothTime = 0.1f;
	}
}
