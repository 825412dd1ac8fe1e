/*
 * Slides the object 0.2 units per frame toward negative x and removes it once it is 5 units left
 * of its start.
 */
using UnityEngine;

public class scriptMoveForward : MonoBehaviour 
{
	float velRoll;
	float finalPos;
	void Start () 
	{
		velRoll=0.2f;
		finalPos=transform.position.x-5;
	
	}
	void Update () 
	{
		transform.localPosition-=new Vector3(velRoll,0,0);
		if(transform.position.x<finalPos)
			{Destroy(gameObject);}
	}
}
