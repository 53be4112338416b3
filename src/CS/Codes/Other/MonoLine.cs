/*
 * Samples a path from a start point that moves along a straight direction and a second curve
 * direction, each with its own speed and acceleration, and draws those points on the LineRenderer
 * of the same object. DrawCurveRay is the entry point. It samples with SampleLinePoint, passes the
 * list to DrawLine and returns the last point kept. A start point set through SetStartPoint is
 * placed in front of the sampled points, and Clear empties the line.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CS.Codes.Other {

	public class MonoLine : MonoBehaviour { 

		private MonoLine _inst;

		private const int MAX_SAMPLE_COUNT = 1000;

		private LineRenderer line;

		/// <summary>
		/// Vector3.zero means no start point, so a start point exactly at the origin is never
		/// drawn.
		/// </summary>
		private Vector3 startPoint=Vector3.zero;
		 
		/// <summary>
		/// Start assigns line, which Clear, DrawCurveRay and DrawLine all use; a LineRenderer is
		/// added when the object has none.
		/// </summary>
		void Start() {
			_inst = GetComponent<MonoLine>();
			line = GetComponent<LineRenderer>();
			if (!line) {
				line = this.gameObject.AddComponent<LineRenderer>();
			}
		}

		public void SetStartPoint(Vector3 v){
			startPoint = v;
		}

		public void Clear(){
			line.SetVertexCount(0);
		}

		public Vector3 DrawCurveRay(Vector3 start, Vector3 direction, float speed, float accelerate_speed, Vector3 curve_direction, float curve_speed, float curve_accelerate_speed, float sample_interval, Vector3 min, Vector3 max) {

			List<Vector3> list=SampleLinePoint(start, direction, speed, accelerate_speed,  curve_direction, curve_speed, curve_accelerate_speed, sample_interval, min, max);

			DrawLine (list);

			if (list.Count == 0)
				return Vector3.zero;

			return list [list.Count - 1];
		}

		private void DrawLine(List<Vector3> list){
		
			int index=0;

			// With a start point the line gets one extra vertex, and the sampled points shift up
			// by one index.
			if (startPoint != Vector3.zero) {
				line.SetVertexCount (list.Count + 1);
				index=1;
				line.SetPosition (0, startPoint);
			} else {
				line.SetVertexCount (list.Count);
			}


			for (int i = 0; i < list.Count; i++) {
			
				line.SetPosition (i+index, list[i]);
			}
		}

		/// <summary>
		/// Each step moves by speed and curve_speed times sample_interval along the normalized
		/// directions, then adds the accelerations. Example: direction (1,0,0), speed 10, interval
		/// 0.1, no curve, x range -1 to 5 gives x = 0, 0, 1, 2, 3, 4, and the method returns
		/// (4,0,0).
		/// </summary>
		private List<Vector3> SampleLinePoint(Vector3 start, Vector3 direction, float speed, float accelerate_speed, Vector3 curve_direction, float curve_speed, float curve_accelerate_speed, float sample_interval, Vector3 min, Vector3 max)
		{
			List<Vector3> list=new List<Vector3> ();

			list.Add (start);

			Vector3 prev_point = start;

			direction = direction.normalized;

			curve_direction = curve_direction.normalized;

			int sampleCount = 0;

			// The bounds are exclusive, and a point that leaves the box is never added to the
			// list.
			while (prev_point.x > min.x && prev_point.x < max.x
				&& prev_point.y > min.y && prev_point.y < max.y
				&& prev_point.z > min.z && prev_point.z < max.z) 
			{
				list.Add (prev_point);

				prev_point += direction * speed * sample_interval;

				prev_point += curve_direction * curve_speed * sample_interval;

				speed += accelerate_speed*sample_interval;

				curve_speed += curve_accelerate_speed*sample_interval;
				sampleCount++;
				// This stops the sampling when the path stays inside the box for more than 1000
				// steps, for example when speed is zero.
				if (sampleCount > MAX_SAMPLE_COUNT) {
					throw new System.Exception ("Sample Count="+sampleCount+",out of MAX_SAMPLE_COUNT="+MAX_SAMPLE_COUNT);
				}
			}
		
			return list;
		}




	}

}
