/*
 * Moves a power-up left by a per-frame step set from scriptRun's dt at spawn. It is destroyed past
 * x -30 or when it touches the player.
 */
using UnityEngine;

public class scriptPowers : MonoBehaviour 
{
	float velRoll;

	void Start () 
	{
		velRoll=scriptRun.SR.dt*8;
	}

	void Update () 
	{
		transform.localPosition-=new Vector3(velRoll,0,0);
		if(transform.localPosition.x<-30)
			{
				Destroy(gameObject);
			}
		
	}
	void OnTriggerEnter (Collider collider)
	{
		if(collider.tag=="PLAYER") 
			{
				Destroy(gameObject);
			}
				
	}
}
