/*
 * Holds per-vehicle camera values: distance, height, damping, minimums, a look-at point and a
 * driver view.
 */
using UnityEngine;

namespace EVP
{
	public class VehicleViewConfig : MonoBehaviour
	{
		public float viewDistance = 10f;

		public float viewHeight = 3.5f;

		public float viewDamping = 3f;

		public float viewMinDistance = 3.8f;

		public Transform lookAtPoint;

		public Transform driverView;

		public float viewMinHeight;
	}
}
