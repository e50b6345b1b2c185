/*
 * A falling powerup pickup. setState(true) places it at a random x between the player's camera
 * limits and shows it. While shown, MyUpdate grants its type to PlayerShoot when the player comes
 * close, then hides it and starts a six-second timer that reverts the powerup to NONE.
 */
using UnityEngine;
using System.Collections;

public class Powerup : MonoBehaviour {

    public PowerupType _powerUpType;
    public PlayerShoot _playerShoot;

    bool state = true;
    // Use this for initialization
    void Start () {}

    public void setState(bool stateIn){
        state = stateIn;
        if (state){
			float powerposX = Random.Range (PlayerMovement.cameraLeftPosition, PlayerMovement.cameraRightPosition);
			Debug.Log ("powerPosx "+PlayerMovement.cameraLeftPosition);
			this.transform.position = new Vector3(powerposX, this.transform.position.y, 0);
			Debug.Log (this.transform.position);
            //randomPosition
            GetComponent<SpriteRenderer>().enabled = true;
        }
        else{
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    //runtime function
    public void MyUpdate()
    {
        // The pickup falls at 2.9 units per second, even while hidden.
        this.transform.position -= new Vector3(0, 2.9f, 0) * Time.deltaTime;

        if (state){
            Vector2 playerPos = GameManager.instance.getPlayerPosition();
            float distance = Vector2.Distance(playerPos ,this.transform.position);
            // The pickup radius is 0.7, measured from the player position to this object's
            // position.
            if (distance <= 0.7f){
				Debug.Log (" $$$ get powerup :" +_powerUpType);
                _playerShoot.getPowerup(_powerUpType);
				// Stopping and restarting by name means a second pickup of this object restarts
				// its six seconds rather than running two timers.
				StopCoroutine ("returnToNormal");
				StartCoroutine ("returnToNormal");
                setState(false);
            }
        }
    }

    IEnumerator returnToNormal(){
        float timer = 6;
        // One frame's time is subtracted before the first yield.
        timer -= Time.deltaTime;
        while (timer > 0){
            yield return null;
            timer -= Time.deltaTime;
        }
        // Reverts to NONE only while this powerup is still the current one, so a newer one keeps
        // its own six seconds.
        if (_playerShoot.getCurrentPowerupType() == _powerUpType){
            _playerShoot.getPowerup(PowerupType.NONE);
        }

    }
}
