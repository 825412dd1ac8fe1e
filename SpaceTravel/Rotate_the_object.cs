/*
 * Spins the attached object every frame, at the per-second rates in Rotation_X, Rotation_Y and
 * Rotation_Z.
 */
using UnityEngine;

public class Rotate_the_object : MonoBehaviour
{
    public float Rotation_X, Rotation_Y, Rotation_Z;
    public Vector3 Rotation;

    public Rotate_the_object() {
        Rotation_Y = 45;
        Rotation = new Vector3(Rotation_X, Rotation_Y, Rotation_Z);
    }

    // Update is called once per frame
    public void Update()
    {
        // Scaling by Time.deltaTime makes the rates per second. For example, 45 over a 0.02 s
        // frame turns 0.9 degrees.
        transform.Rotate((new Vector3(Rotation_X, Rotation_Y, Rotation_Z)) * Time.deltaTime);
    }
}
