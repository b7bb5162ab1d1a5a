using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the platform by move each second and carries every Controller2D standing on it. The
/// platform scripts only set move.
/// </summary>
public class PlatformController : RaycastController {

	public LayerMask passengerMask;
	public Vector3 move;

	void Update() {
		UpdateRaycastOrigins ();
		Vector3 velocity = move * Time.deltaTime;

		// Rising, the passengers go first so the platform does not move into them; sinking, the
		// platform goes first so they find it under them.
		List<Controller2D> passengers = FindPassengers (velocity);
		if (velocity.y > 0) {
			CarryPassengers (passengers, velocity);
			transform.Translate (velocity);
		} else {
			transform.Translate (velocity);
			CarryPassengers (passengers, velocity);
		}
	}

	/// <summary>
	/// Rays go up from the top edge, a little further than the skin, plus the rise of this frame.
	/// </summary>
	List<Controller2D> FindPassengers(Vector3 velocity) {
		List<Controller2D> passengers = new List<Controller2D> ();
		float rayLength = skinWidth * 2 + ((velocity.y > 0) ? velocity.y : 0);

		for (int i = 0; i < verticalRayCount; i++) {
			Vector2 rayOrigin = raycastOrigins.topLeft + Vector2.right * (verticalRaySpacing * i);
			RaycastHit2D hit = Physics2D.Raycast (rayOrigin, Vector2.up, rayLength, passengerMask);

			if (hit) {
				Controller2D passenger = hit.transform.GetComponent<Controller2D> ();
				if (passenger != null && !passengers.Contains (passenger)) {
					passengers.Add (passenger);
				}
			}
		}
		return passengers;
	}

	void CarryPassengers(List<Controller2D> passengers, Vector3 velocity) {
		foreach (Controller2D passenger in passengers) {
			passenger.Move (velocity, true);
		}
	}
}
