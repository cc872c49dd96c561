// Replacement for the standard assets' MouseLook joint script: each frame it turns its object about its
// local x axis by rotationY from the rotation it started with.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public float rotationY;
	Quaternion start;

	void Start () => start = transform.localRotation;

	void Update () => transform.localRotation = start * Quaternion.Euler (new Vector3 (-rotationY, 0, 0));
}
