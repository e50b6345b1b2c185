/*
 * Fires balls through ShootManager on a countdown, but only in the InGame state. The current ball
 * speed level and the active powerup set the fire rate, ball speed and spread pattern. getPowerup
 * switches the powerup and forces an immediate volley. The owner calls MyUpdate every frame, and
 * the interval and speed are recalculated whenever isTimerCalculated is false.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour {
    
    // set manually by shooting gap, editor variable, use for other purpose
    [HideInInspector]
	public float shootTimer;
	/// <summary>
	/// The shot interval before the SPEED cap. patternMultiplierForSpeed reads it so that powerups
	/// don't change the pattern multiplier.
	/// </summary>
	public float shootTimerForMultiplier;

	/// <summary>
	/// Seconds left until the next volley.
	/// </summary>
	float remainingShootTimer;

	private Transform _transform;

	/// <summary>
	/// Setting isTimerCalculated to false makes the next MyUpdate recompute the interval and speed
	/// and restart the countdown.
	/// </summary>
	[HideInInspector]
	public bool isTimerCalculated = false;

	PowerupType currentPowerupType = PowerupType.NONE;


	[HideInInspector]
	public float ballTransformSpeed = 1;
	// Use this for initialization
	void Start () {
		_transform = GetComponent<Transform>();	
	}


	public void MyUpdate () {
		if (GameManager.instance.gameState != GameStates.InGame)
			return;

		// The countdown is refilled only when recalculating here. getPowerup recalculates on its
		// own, so its zeroed countdown survives and fires on the next frame.
		if (!isTimerCalculated) {
			CalculateShootTimerAndTransformSpeed ();
			remainingShootTimer = shootTimer;
		}

		remainingShootTimer -= Time.deltaTime;

		if (remainingShootTimer <= 0) {
			// The countdown is refilled to the full interval rather than carrying the overshoot,
			// so there is at most one volley per frame.
			remainingShootTimer = shootTimer;
			Shoot ();
		}
	}
    /// <summary>
    /// ball spawn position
    /// </summary>
    void Shoot(){

		// DOUBLEFIRE fires 3, 4, 5 or 6 balls for levels below 8, below 20, below 40 and above.
		// Angled balls lean 0.12 sideways per unit upward, and side offsets are 0.1 or 0.2 from
		// the center.
		if (currentPowerupType.Equals (PowerupType.DOUBLEFIRE)) {
			float add = 0.1f;

			if (GameManager.instance.getCurrentBallSpeedLevel () < 8) {
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(add, 0, 0), new Vector2(0.12f, 1), ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(0, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(-add, 0, 0), new Vector2(-0.12f, 1), ballTransformSpeed);
            }
			else if (GameManager.instance.getCurrentBallSpeedLevel () < 20) {
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(add, 0, 0), new Vector2(0.12f, 1), ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(add, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(-add, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(-add, 0, 0), new Vector2(-0.12f, 1), ballTransformSpeed);
            }
            else if (GameManager.instance.getCurrentBallSpeedLevel () < 40) {
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(add + 0.1f, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(0, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(-add - 0.1f, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(-add, 0, 0), new Vector2(-0.12f, 1), ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(add, 0, 0), new Vector2(0.12f, 1), ballTransformSpeed);
            }
            else {
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(add, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(add + 0.2f, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(-add, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(-add - 0.2f, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(-add - 0.2f, 0, 0), new Vector2(-0.12f, 1), ballTransformSpeed);
                ShootManager.instance.Shoot(0.18f, _transform.position + new Vector3(add + 0.2f, 0, 0), new Vector2(0.12f, 1), ballTransformSpeed);
            }
		}
		else { //normal, damage
			// Normal volleys fire 1, 2, 3 or 4 straight balls in the same level bands.
			// DOUBLEDAMAGE only enlarges the balls from 0.18 to 0.234.
			float add = 0.1f;
			float scale = 0.18f;
			if (currentPowerupType.Equals (PowerupType.DOUBLEDAMAGE))
				scale = 0.234f;
			
			if (GameManager.instance.getCurrentBallSpeedLevel() < 8) {
                ShootManager.instance.Shoot (scale, _transform.position + new Vector3 (0, 0, 0), Vector2.up, ballTransformSpeed);
			}
			else if (GameManager.instance.getCurrentBallSpeedLevel () < 20) {
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(add, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(-add, 0, 0), Vector2.up, ballTransformSpeed);
            }
            else if (GameManager.instance.getCurrentBallSpeedLevel() < 40) {
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(add + 0.1f, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(0, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(-add - 0.1f, 0, 0), Vector2.up, ballTransformSpeed);
            }
			else {
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(add, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(add + 0.2f, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(-add, 0, 0), Vector2.up, ballTransformSpeed);
                ShootManager.instance.Shoot(scale, _transform.position + new Vector3(-add - 0.2f, 0, 0), Vector2.up, ballTransformSpeed);
			}
		}
	}

	public void CalculateShootTimerAndTransformSpeed(){
		
		// Level 1 gives speed 10 and an interval of 0.3, and level 21 gives 12.4 and 0.2. The
		// interval reaches its 0.01 floor at level 59.
		ballTransformSpeed = 10 + (GameManager.instance.getCurrentBallSpeedLevel () - 1) * 0.12f;
		shootTimer = 0.3f - (GameManager.instance.getCurrentBallSpeedLevel () - 1) * 0.005f;
		shootTimer = Mathf.Max (shootTimer, 0.01f);
		shootTimerForMultiplier = shootTimer;
		// SPEED raises the ball speed to at least 12 and caps the interval at 0.06 seconds.
		if (currentPowerupType.Equals (PowerupType.SPEED)) {
			if (ballTransformSpeed < 12)
				ballTransformSpeed = 12;
			if (shootTimer >= 0.06f)
				shootTimer = 0.06f;
		}
		isTimerCalculated = true;
	}

	public float patternMultiplierForSpeed(){
		// Divides 0.3 by the uncapped interval and keeps 40% of the gain above 1. An interval of
		// 0.3 gives 1, 0.2 gives 1.2, and the 0.01 floor gives 12.6.
		float speedMultiplierForPattern = 3/10f / shootTimerForMultiplier;
		return 1 + (speedMultiplierForPattern - 1) * 0.4f;
	}
		

	public void getPowerup(PowerupType powerupType){
		currentPowerupType = powerupType;
		// Zeroing the countdown makes the next InGame MyUpdate fire at once with the new powerup's
		// pattern.
		remainingShootTimer = 0;
		CalculateShootTimerAndTransformSpeed ();
	}

	public PowerupType getCurrentPowerupType(){
		return currentPowerupType;
	}
}
