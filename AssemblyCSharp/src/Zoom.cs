/*
 * Scrolling forward narrows the main camera's field of view by 1 per frame while it is above 50,
 * and scrolling back widens it while it is below 90.
 */
using UnityEngine;

[System.Serializable]
public class Zoom : MonoBehaviour {

public void Start () {

}

public void Update () {

		if (Input.GetAxis("Mouse ScrollWheel") > 0 && Camera.main.fieldOfView > 50) {
			Camera.main.fieldOfView = Camera.main.fieldOfView - 1;
		}
		if (Input.GetAxis("Mouse ScrollWheel") < 0 && Camera.main.fieldOfView < 90) {
			Camera.main.fieldOfView = Camera.main.fieldOfView + 1;
		}


}
public void Main () {}

}
