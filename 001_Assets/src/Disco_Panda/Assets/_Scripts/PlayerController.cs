/*
 * Turns mouse and keyboard input into a third-person view and movement. Awake caches the
 * CharacterController, the child camera and the speed from uLinkSmoothCharacter, so it must run
 * before Update uses them. Each frame, Update orbits the camera, turns the body and moves it.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	private CharacterController controller;

	private Camera cam;

	private float xAngle;

	private float yAngle;

	private float xSpeed = 5f;

	private float ySpeed = 3f;

	private float cameraDistance = 10f;

	private float maxSpeed;

	public void Awake()
	{
		controller = base.GetComponent<CharacterController>();
		cam = base.GetComponentInChildren<Camera>();
		// The speed is read once here, so later changes to uLinkSmoothCharacter's maxSpeed are not
		// picked up.
		maxSpeed = base.GetComponent<uLinkSmoothCharacter>().maxSpeed;
	}

	public void Update()
	{
		yAngle += Input.GetAxis("Mouse X") * xSpeed;
		// Pitch stays between 5 and 75 degrees, while yaw from Mouse X is unclamped.
		xAngle = ClampAngle(xAngle + Input.GetAxis("Mouse Y") * ySpeed, 5f, 75f);
		cam.transform.localRotation = Quaternion.Euler(xAngle, 0f, 0f);
		// Places the camera cameraDistance behind itself along its pitched forward axis; at pitch
		// 0 it sits at (0, 0, -10).
		cam.transform.localPosition = cam.transform.localRotation * Vector3.forward * (0f - cameraDistance);
		base.transform.localRotation = Quaternion.Euler(0f, yAngle, 0f);
		Vector3 vector = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
		// Normalizing makes diagonal input no faster than straight input, and zero input stays
		// zero.
		vector = vector.normalized * maxSpeed;
		controller.SimpleMove(base.transform.TransformDirection(vector));
	}

	private float ClampAngle(float angle, float min, float max)
	{
		return Math.Min(Math.Max(angle, min), max);
	}
}
