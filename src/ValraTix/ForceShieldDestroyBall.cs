/*
 * Destroys its object lifetime seconds after it starts, five by default.
 */
using UnityEngine;

namespace ValraTix {
	public class ForceShieldDestroyBall : MonoBehaviour {
		public float lifetime = 5.0f;

		void Start() {
			Destroy(gameObject, lifetime);
		}

	}
}
