/*
 * Drives a material's hit effect: a collision stores the contact point in local space and sets
 * _HitTime to 500. Update then counts it down at 1000 per second until it reaches zero, about half
 * a second.
 */
using UnityEngine;

namespace ValraTix {
	public class ForceShieldImpactDetection : MonoBehaviour {
		private float hitTime;
		private Material mat;

		void Start() {
			mat = GetComponent<Renderer>().material;
		}

		void Update() {
			if (hitTime > 0) {
				hitTime -= Time.deltaTime * 1000;
				if (hitTime < 0) {
					hitTime = 0;
				}
				mat.SetFloat("_HitTime", hitTime);
			}
		}

		void OnCollisionEnter(Collision collision) {
			foreach (ContactPoint hit in collision.contacts) {
				mat.SetVector("_HitPosition", transform.InverseTransformPoint(hit.point));
				hitTime = 500;
				mat.SetFloat("_HitTime", hitTime);
			}
		}
	}
}
