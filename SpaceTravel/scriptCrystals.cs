/*
 * Gives each spawned crystal a random colour role, material and leftward speed. It scrolls the
 * crystal each frame unless scriptRun.SR is paused, and destroys it past x -30 or on touching the
 * player, spawning a pickup effect.
 */
using UnityEngine;

public class scriptCrystals : MonoBehaviour {
	public Material mblue,mred,myellow;
	float velRoll=0.1f;

	// Use this for initialization
	void Start () {
		// Speed is dt times 9, plus up to 0.05 random, plus score/3000. With dt 0.033 the base is
		// about 0.3, and a score of 3000 adds 1 more per frame.
		float a=scriptRun.SR.dt*9f;
		velRoll=Random.Range(a,a+0.05f)+scriptRun.SR.score/3000f;
		// With n = nave1_sortNeutral, j falls in 0..9+n. Values 0..n give neutral, n+1..5+n give
		// blue and the last four give red. At n=0 that is 1, 5 and 4 chances in 10.
		int j=Random.Range (0,10+scriptRun.SR.nave1_sortNeutral);
		if(j<1+scriptRun.SR.nave1_sortNeutral){
			transform.tag="NEUTRAL";
			transform.GetComponentInChildren<Renderer>().material=myellow;
		}
		else if(j<=5+scriptRun.SR.nave1_sortNeutral){
			transform.tag="BLUE";
			transform.GetComponentInChildren<Renderer>().material=mblue;
		}
		else {
			transform.tag="RED";
			// The int overload excludes 21, so j is 15..20 and one red crystal in six also spawns
			// two more crystals further right.
			j=Random.Range (15,21);
			if(j==20){
				Instantiate(scriptRun.SR.crystal,new Vector3(Random.Range(5,12),Random.Range(-6.65f,6.65f),0f),new Quaternion(1f,0f,0f,0f));
				Instantiate(scriptRun.SR.crystal,new Vector3(Random.Range(8,14),Random.Range(-6.65f,6.65f),0f),new Quaternion(1f,0f,0f,0f));
			}
			transform.GetComponentInChildren<Renderer>().material=mred;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(!scriptRun.SR.pauseAllSystemNow){
			transform.localPosition-=new Vector3(velRoll,0f,0f);
			if(transform.localPosition.x<-30f)Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider collider){
		if(collider.tag=="PLAYER"){
			Instantiate(scriptRun.SR.ps[4],transform.position,Quaternion.identity);
			Destroy(gameObject);
		}
	}

}
