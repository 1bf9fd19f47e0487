/*
 * On Fire1, spawns a copy of the bullet rigidbody at this object and pushes it toward the world
 * point 10 units in front of the main camera under the mouse cursor.
 */
using UnityEngine;

namespace ValraTix {
	public class ForceShieldShootBall : MonoBehaviour {
		public Rigidbody bullet;
		public Transform origshoot;
		public float speed = 1000;
		private float distance = 10.0f;

		void Update() {
			if (Input.GetButtonDown("Fire1")) {
				Vector3 target = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
				target = Camera.main.ScreenToWorldPoint(target);
				Rigidbody newbullet = Instantiate(bullet, transform.position, Quaternion.identity);
				newbullet.transform.LookAt(target);
				newbullet.AddForce(newbullet.transform.forward * speed);

			}

		}
	}
}
