/*
 * Moves a projectile horizontally by a speed picked from its type and tags it as boss or player
 * fire. It destroys the projectile with an effect once it passes x ±30, when scriptRun.SR.theBoss
 * tests false, or when finalGame is set. Any trigger contact removes it too.
 */
using UnityEngine;

public class scriptFires : MonoBehaviour {
	public int type=0;
	float speed;

	// Use this for initialization
	void Start () {
		// Types 0 and 1 move left as boss fire and type 2 moves right as player fire. Any other
		// type keeps speed 0 and its existing tag.
		if(type==0){
			transform.tag="BOSSFIRE";speed=-0.35f;
		}
		else if(type==1){
			transform.tag="BOSSFIRE";speed=-0.2f;
		}
		else if(type==2){
			transform.tag="PLAYERFIRE";speed=1.1f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.localPosition+=new Vector3(speed,0f,0f);
		if(transform.localPosition.x<-30f || transform.localPosition.x>30f || !scriptRun.SR.theBoss || scriptRun.SR.finalGame){
			Instantiate(scriptRun.SR.ps[2],transform.localPosition,Quaternion.identity);
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.tag=="PLAYER" || (collider.tag=="BOSS" && type==2) ){
			Instantiate(scriptRun.SR.ps[2],transform.localPosition,Quaternion.identity);
		}
		// The projectile is removed on any trigger contact. The effect plays only on the player,
		// or on the boss when the shot is type 2.
		Destroy(gameObject);
	}
}
