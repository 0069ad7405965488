/*
 * Moves the object along its own axes from Horizontal and Vertical input, scaled by speed. Each
 * axis moves only toward a screen edge that its screen-space position has not yet passed.
 */
using UnityEngine;

public class WorldToScreenTest : MonoBehaviour {

	private int speed = 10;

	// 시작
	void Start () {
		
	}
	
	// 업데이트
	void Update () {
		MoveObject ();
	}

	// 오브젝트 움직이기
	private void MoveObject()
	{
		float deltaTime = speed * Time.smoothDeltaTime;
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");

		Vector3 objPosition = Camera.main.WorldToScreenPoint(this.transform.position);

		if((h < 0 && objPosition.x > 0) || (h > 0 && objPosition.x < Screen.width))
		{
			this.transform.Translate(Vector3.right * deltaTime * h, Space.Self);
		}

		if((v < 0 && objPosition.y > 0) || (v > 0 && objPosition.y < Screen.height))
		{
			this.transform.Translate(Vector3.up * deltaTime * v, Space.Self);
		}
	}
}
