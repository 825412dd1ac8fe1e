/*
 * Runs a boss fight. On spawn it sets the hit count from scriptRun.SR.time2BOSS, shows the health
 * slider and tints the boss by countBoss. Each unpaused frame it eases toward a random height,
 * fires Fire and Shock on separate timers and counts toward a score-based timeout. A defeat drops
 * a random power, while a timeout gives no reward. Both paths end in organizeFinish, which
 * restores player state, adds 300 to time2BOSS and destroys the boss.
 */
using UnityEngine;

public class scriptBoss : MonoBehaviour {

    public GameObject Fire, Shock;
    public GameObject[] powers;
    public Color[] colorBoss;

    float time2Fire, time2Shock, speed2createFire, speed2createShock, initRot_x, initRot_y, initRot_z, initPos_y, posX, posZ, delayFire, timer2boss;
    int finPos_y;

    float rateFall_life;
    int life;
    float uc;

    void Start() {
        Instantiate(scriptRun.SR.ps[0], transform.localPosition, Quaternion.identity);
        // Hits needed scale with the boss timer: time2BOSS 400 gives 10 hits, and rateFall_life
        // then splits the slider so the tenth hit empties it.
        life = Mathf.RoundToInt(scriptRun.SR.time2BOSS/40);
        scriptRun.SR.slboss.gameObject.SetActive(true);
        scriptRun.SR.slboss.value = scriptRun.SR.slboss.maxValue;
        rateFall_life = scriptRun.SR.slboss.maxValue/life;
        delayFire = Random.Range(-0.3f,1.3f);
        timer2boss = 0;
        time2Fire = 0;
        time2Shock = 0;
        speed2createFire = 1.1f;
        speed2createShock = 4;
        posX = transform.localPosition.x;
        posZ = transform.localPosition.z;
        initRot_x = transform.localEulerAngles.x;
        initRot_y = transform.localEulerAngles.y;
        initRot_z = transform.localEulerAngles.z;
        finPos_y = 0;
        scriptRun.SR.slboss.gameObject.SetActive(true);
        transform.localPosition = new Vector3(transform.localPosition.x, finPos_y,transform.localPosition.z);
        // Only counts 1 to 3 pick a tint; a count of 0 or above 3 keeps the material's colour.
        if (scriptCaracter.SC.countBoss != 0) {
            if (scriptCaracter.SC.countBoss == 1) {
                transform.GetComponentInChildren<Renderer>().material.color = colorBoss[0];
            } else if (scriptCaracter.SC.countBoss == 2) {
                transform.GetComponentInChildren<Renderer>().material.color = colorBoss[1];
            } else if (scriptCaracter.SC.countBoss == 3) {
                transform.GetComponentInChildren<Renderer>().material.color = colorBoss[2];
            }
        }
    }
    
    void Update() {
        if (scriptRun.SR.theBoss && !scriptRun.SR.finalGame && !scriptRun.SR.pauseAllSystemNow) {
            // Uses the shared scriptRun.SR.dt step, which scriptCards sets to an averaged frame
            // time, instead of Time.deltaTime.
            float dt = scriptRun.SR.dt;
            timeOver(dt);            
            // Each frame closes a 1.6·dt share of the remaining gap. With the boss 5 below its
            // target and dt 0.02, it rises 0.16 and slows as it nears. uc carries the height from
            // frame to frame.
            float dify = finPos_y - transform.localPosition.y; uc = uc + 1.6f * dt * dify + 2e-11f * dt * dify;
            transform.localPosition = new Vector3(posX, uc, posZ);
            transform.localEulerAngles = new Vector3(initRot_x, initRot_y, initRot_z+ dify * 5);
            // Within half a unit of the target, it picks a new whole-number target from -4 to 5.
            if (Mathf.Round(dify) == 0) {
                finPos_y = Random.Range(-4,6);
            }           
            time2Fire = CreateObject(Fire, speed2createFire - scriptRun.SR.timeUpSpeed + delayFire, time2Fire + dt);
            time2Shock = CreateObject(Shock, speed2createShock -  scriptRun.SR.timeUpSpeed, time2Shock + dt);
        }
    }
    
    /// <summary>
    /// Returns the updated timer for the caller to store. On overflow it spawns the object at x
    /// -3.1 at the boss's height, resets the timer to 0 and rerolls delayFire, which changes the
    /// next Fire interval even when Shock triggered.
    /// </summary>
    float CreateObject(GameObject theObject, float limitTime, float time) {
        if (time > limitTime) {
            Instantiate(theObject, new Vector3(-3.1f, transform.localPosition.y,0), Quaternion.identity);
            scriptRun.SR.sound.PlayOneShot(scriptRun.SR.effectClip[0],1.2f);
            delayFire = Random.Range(-0.3f,1.3f);
            time = 0;
        }
        return time;
    }

    void overOfBoss() { 
        scriptCaracter.SC.countBoss = scriptCaracter.SC.countBoss + 1;
        scriptRun.SR.sound.PlayOneShot(scriptCaracter.SC.effectClip[1],5);
        Instantiate(scriptRun.SR.ps[1], transform.localPosition, Quaternion.identity);
        Instantiate(powers[Random.Range(0, powers.Length)], transform.localPosition, Quaternion.identity);
        organizeFinish();
    }

    void timeOver(float dt) {
        timer2boss = timer2boss + dt*15;
        // The timer grows 15 per second of dt, so a score of 600 lets the boss stay for about 20
        // seconds.
        if (timer2boss > scriptRun.SR.score/2) {
            Instantiate(scriptRun.SR.ps[0], transform.localPosition, Quaternion.identity);
            scriptRun.SR.sound.PlayOneShot(scriptRun.SR.effectClip[1],1.6f);
            organizeFinish();
        }
    }

    void organizeFinish() {
        scriptRun.SR.slboss.gameObject.SetActive(false);
        scriptCaracter.SC.tcolorBlue = true;
        if (scriptRun.SR.typeOfNave == 5) {
            scriptRun.SR.BockBtn.gameObject.SetActive(false);
            scriptCaracter.SC.shield.transform.GetComponentInChildren<Renderer>().material = scriptCaracter.SC.matShield[2];
        } else {
        scriptCaracter.SC.shield.transform.GetComponentInChildren<Renderer>().material = scriptCaracter.SC.matShield[0];
        }
        scriptRun.SR.playerNeutral = false;
        scriptRun.SR.time2BOSS = scriptRun.SR.time2BOSS + 300;
        scriptRun.SR.theBoss = false;
        Destroy(gameObject);
    }

    void OnTriggerEnter (Collider collider) {
        if (collider.tag == "PLAYERFIRE") {
            Instantiate(scriptRun.SR.ps[2], transform.localPosition, Quaternion.identity);
            scriptRun.SR.sound.PlayOneShot(scriptCaracter.SC.effectClip[3],0.38f);
            scriptRun.SR.slboss.value = scriptRun.SR.slboss.value - rateFall_life;
            life--;
            // The check uses ==, so extra hits before destruction push life below zero without
            // granting the reward again.
            if (life == 0) {
                overOfBoss();
            }
        }
    }
}
