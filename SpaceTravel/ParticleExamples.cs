/*
 * Serializable record that pairs a particle-system object with a position and a rotation.
 */
using UnityEngine;

[System.Serializable]
public class ParticleExamples {
	public GameObject particleSystemGO;
	public Vector3 particlePosition;
	public Vector3 particleRotation;
}
