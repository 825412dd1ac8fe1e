/*
 * Scrolls left at 7 units per second during its matching intro stage while time scale is exactly
 * 1, and destroys itself on touching the player.
 */
using UnityEngine;

public class moveInIntro : MonoBehaviour {
	
	public int defEtapa;

	void Start () 
	{
	}
	
	void Update () {
		if (Time.timeScale == 1 && defEtapa == scriptIntro.SI.QualEtapa)
	    {
		    transform.localPosition -= new Vector3(Time.deltaTime*7,0,0); 
	    }
	}
    
    void OnTriggerEnter (Collider collider)
	{
	if (collider.tag == "PLAYER")
	   {
	   Destroy(gameObject);
	   }
	}
}
