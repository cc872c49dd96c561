/*
 * Moves and animates the excavator from values pushed in by UIManager. updateExcavator stores turn
 * and move amounts that FixedUpdate applies every physics step. The updateJoint methods add to
 * MouseLook.rotationY on each arm joint and turn the matching lever model. fullRotate, set by
 * lockWheels and unlockWheels, decides whether turning swings only the top section or the whole
 * machine. Other messages toggle the sand visuals.
 */
using UnityEngine;
using System;

public class excavatorControlManager : MonoBehaviour
{
	public Transform rotationBase;
	public Transform moveBase;
	public float turnSpeed;
	public float moveSpeed;
	public float jointSpeed;
	public Transform Joint1;
	public Transform Joint2;
	public Transform Joint3;
	public Transform levelJoint1;
	public Transform levelJoint2;
	public Transform levelJoint3;
	public bool collisionInputClamp;
	public String hitPosition;

	public AudioSource[] audioSrc;

	public Vector3 eulerAngleVelocity = new Vector3 (0, 20, 0);
	public Vector3 eulerAngleVelocity1 = new Vector3 (0, 0, 0);
	public Vector3 eulerAngleVelocity111 = new Vector3 (100.0f, 0, 0);
	public Vector3 eulerAngleVelocity222 = new Vector3 (100.0f, 0, 0);
	public Vector3 eulerAngleVelocity123 = new Vector3 (0, 100.0f, 0);

	public GameObject wheel;
	public GameObject rotatePoint;

	public GameObject rockPrefab;

	public GameObject sandQuad;
	public GameObject sandQuad2;

	public GameObject fallingSandParticle;

	public GameObject topSection;

	public bool fullRotate;

	public GameObject tempJoint;

	void Start ()
	{
		// Replaces the inspector array with this object's AudioSources; UIManager toggles element
		// 1 for the engine sound.
		audioSrc = GetComponents<AudioSource> ();
		AudioListener.volume = 1.0f;	
	}

	/// <summary>
	/// An argument of 2 empties the bucket: falling sand spawns only if sandQuad was showing, then
	/// both quads hide. Any other value shows sandQuad.
	/// </summary>
	public void activateSand (int other)
	{
		if (other == 2) {
			if (sandQuad.activeSelf) {	
				Instantiate (fallingSandParticle, sandQuad.transform.position, sandQuad.transform.rotation);
			}
			sandQuad.SetActive (false);
			sandQuad2.SetActive (false);
		} else {
			sandQuad.SetActive (true);
		}
	}

	public void activateSand2 ()
	{
		sandQuad2.SetActive (true);
	}

	public void updateSandPercentage ()
	{
	}

	public void clampInput (String other)
	{
		collisionInputClamp = true;
		hitPosition = other;
	}

	public void freeInput ()
	{
		collisionInputClamp = false;
	}

	/// <summary>
	/// Needs a Rigidbody on this object.
	/// </summary>
	void obstacleBrake ()
	{
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
	}

	void Update ()
	{
		if (levelJoint1 == null) {
			levelJoint1 = GameObject.FindGameObjectWithTag ("lever1").transform;
		}
		if (levelJoint2 == null) {	
			levelJoint2 = GameObject.FindGameObjectWithTag ("lever2").transform;
		}
		if (levelJoint3 == null) {	
			levelJoint3 = GameObject.FindGameObjectWithTag ("lever3").transform;
		}
		
		// Runs every frame, so the listener volume stays at 0.1 and jointSpeed at 75, whatever the
		// inspector or UIManager.Start set.
		AudioListener.volume = 0.1f;
		jointSpeed = 75.0f;
	}

	public float turnValue;

	public float moveValue;

	public bool updatePosOnce;

	public void updateExcavator (float turn, float move)
	{
		turnValue = turn;
		moveValue = move;
		
		// The offset is elapsed time × move × -10; at Time.time 5 s with move 0.1 it is -5.
		float offset = Time.time * moveValue * -10;
		wheel.GetComponent<Renderer> ().material.SetTextureOffset ("_MainTex", new Vector2 (offset, 0));
	}

	public void updateJoint1 (float value)
	{	
		// The arm joint turns value × jointSpeed × deltaTime and the lever twice that, with lever
		// z then clamped to 232–306. Value 0.1, speed 75 and deltaTime 0.02 give 0.15 and 0.3
		// degrees.
		Joint1.GetComponent<MouseLook> ().rotationY += value * jointSpeed * Time.deltaTime;
		Vector3 leverAngle = levelJoint1.eulerAngles;
		leverAngle.z += value * jointSpeed * Time.deltaTime * 2;
		levelJoint1.eulerAngles = leverAngle;
		levelJoint1.eulerAngles = new Vector3 (levelJoint1.eulerAngles.x, levelJoint1.eulerAngles.y, Mathf.Clamp (levelJoint1.eulerAngles.z, 232, 306));
		updatePosOnce = false;
	}

	public void updateJoint2 (float value)
	{
		if (!updatePosOnce) {
			updatePosOnce = true;
		}
		Joint2.GetComponent<MouseLook> ().rotationY += -value * jointSpeed * Time.deltaTime;
		Vector3 leverAngle = levelJoint2.eulerAngles;
		leverAngle.z += -value * jointSpeed * Time.deltaTime * 2;
		levelJoint2.eulerAngles = leverAngle;
		levelJoint2.eulerAngles = new Vector3 (levelJoint2.eulerAngles.x, levelJoint2.eulerAngles.y, Mathf.Clamp (levelJoint2.eulerAngles.z, 232, 306));
	}

	public float joint3UpdateValue;
	public bool updateJoint3Bool;
	Vector3 tempJoint2Value;

	public void updateJoint3 (float value)
	{
		updatePosOnce = false;
		Joint3.GetComponent<MouseLook> ().rotationY += -value * jointSpeed * Time.deltaTime;
		Vector3 leverAngle = levelJoint3.eulerAngles;
		leverAngle.z += -value * jointSpeed * Time.deltaTime * 2;
		levelJoint3.eulerAngles = leverAngle;
		levelJoint3.eulerAngles = new Vector3 (levelJoint3.eulerAngles.x, levelJoint3.eulerAngles.y, Mathf.Clamp (levelJoint3.eulerAngles.z, 232, 306));
	}

	void FixedUpdate ()
	{
		// Dead zones: driving needs |moveValue| above 0.04, and turning needs |turnValue| above
		// 0.02. With UIManager's ±0.17 clamp, top speed is 30.6 units per second and the top turn
		// rate is 17 degrees per second.
		if (moveValue > 0.04 || moveValue < -0.04) {
			transform.Translate (Vector3.forward * moveValue * 180 * Time.deltaTime, Space.Self);
		}

		// With the wheels locked, only topSection turns, about rotatePoint on this object's up
		// axis. With them unlocked, the whole machine turns about world up.
		if (!fullRotate) {
			if (turnValue > 0.02 || turnValue < -0.02) {
				topSection.transform.RotateAround (rotatePoint.transform.position, transform.up, turnValue * 100 * Time.deltaTime);		
			}
		} else {
			if (turnValue > 0.02 || turnValue < -0.02) {
				transform.RotateAround (rotatePoint.transform.position, Vector3.up, turnValue * 100 * Time.deltaTime);	
			}
		}
	}

	public void unlockWheels ()
	{
		fullRotate = true;
	}

	public void lockWheels ()
	{
		fullRotate = false;
	}

	public void LateUpdate ()
	{
	}
}
