/*
 * Moves a meteor toward negative x at a speed fixed at spawn. It is removed past x -30, or with a
 * particle burst and a sound when it touches a WHITE or PLAYER collider.
 */
using UnityEngine;

public class scriptMeteor : MonoBehaviour 
{
	float velRoll;
	void Start () 
	{
		float a=scriptRun.SR.dt*7-scriptRun.SR.nave2_StopMeteor;
		// The per-frame step grows with score; for example, a score of 600 adds 0.2 units per
		// frame.
		velRoll=Random.Range(a,a+0.05f)+scriptRun.SR.score/3000f;
		transform.localScale=new Vector3(Random.Range(0.7f,1.1f),Random.Range(0.5f,1.1f),Random.Range(0.5f,1.1f));
		transform.localRotation=new Quaternion(-1,0,0,Random.Range(0.01f,1f));
	
	}
	void Update () 
	{
		if(!scriptRun.SR.pauseAllSystemNow){
		transform.localPosition-=new Vector3(velRoll,0,0);
		if(transform.localPosition.x<-30)
			{
				Destroy(gameObject);
			}
		}
	}

	void OnTriggerEnter (Collider collider)
	{
		if(collider.tag=="WHITE" || (collider.tag=="PLAYER") ) 
			{
				Instantiate(scriptRun.SR.ps[3],transform.position,Quaternion.identity);
				scriptRun.SR.sound.PlayOneShot(scriptRun.SR.effectClip[2],3);
				Destroy(gameObject);
			}
				
	}


}
