/*
 * Turns each trigger contact's tag into a number code in scriptCaracter.SC.theCollider. BLUE and
 * RED give 1 or 2 when the ship colour matches or any override flag holds, and 10 otherwise.
 * NEUTRAL gives 3, POWER1 to POWER4 give 5 to 8, and unknown tags give 10.
 */
using UnityEngine;

public class ColliderPlayer : MonoBehaviour {

	void OnTriggerEnter (Collider collider) {
		if (collider.tag == "BLUE") {
			if (scriptCaracter.SC.tcolorBlue == true || scriptRun.SR.playerNeutral == true || scriptCaracter.SC.playerIndestruct == true || scriptRun.SR.typeOfNave == 5) {
				scriptCaracter.SC.theCollider = 1;
			} else {
				scriptCaracter.SC.theCollider = 10;
			}
		} else if (collider.tag == "RED") {
			if (scriptCaracter.SC.tcolorBlue == false || scriptRun.SR.playerNeutral == true || scriptCaracter.SC.playerIndestruct == true || scriptRun.SR.typeOfNave == 5) {
				scriptCaracter.SC.theCollider = 2;
			} else {
				scriptCaracter.SC.theCollider = 10;
			}
		} else if (collider.tag == "NEUTRAL") {
			scriptCaracter.SC.theCollider = 3;
		} else if (collider.tag == "WHITE" && scriptCaracter.SC.playerIndestruct == true) {
			scriptCaracter.SC.theCollider = 4;
		} else if (collider.tag == "POWER1") {
			scriptCaracter.SC.theCollider = 5;
		} else if (collider.tag == "POWER2") {
			scriptCaracter.SC.theCollider = 6;
		} else if (collider.tag == "POWER3") {
			scriptCaracter.SC.theCollider = 7;
		} else if (collider.tag == "POWER4") {
			scriptCaracter.SC.theCollider = 8;
		} else if (collider.tag == "BOSSFIRE" || collider.tag == "WHITE") {
			// BOSSFIRE, or WHITE on a vulnerable ship, yields 9; only BOSSFIRE can reach the 10
			// branch below.
			if (scriptCaracter.SC.playerIndestruct != true) {
				scriptCaracter.SC.theCollider = 9;
			} else {
				scriptCaracter.SC.theCollider = 10;
			}
		} else {
			scriptCaracter.SC.theCollider = 10;
		}
	}
}
