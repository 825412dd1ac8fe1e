using UnityEngine;

[System.Serializable]
public class ParticleExamples_part {
	public GameObject particleSystemGO;
	public Vector3 particlePosition;
	public Vector3 particleRotation;
}
