/*
 * Pools balls. Start creates 100 balls parked off-screen in the inactive queue; Shoot takes one,
 * launches it and lists it as active; DeactivateBall parks it and queues it again. The owner calls
 * MyUpdate to update each active ball. Start must run before Shoot or DeactivateBall, because it
 * creates both collections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootManager : MonoBehaviour {

	public GameObject ballPrefab;

	public static ShootManager instance;
    public List<Ball> activeBalls;
    public Queue<Ball> deactiveBalls;

    void Awake() {
		instance = this;
	}
	// Use this for initialization
	void Start () {
        activeBalls = new List<Ball>();
        deactiveBalls = new Queue<Ball>();

        for (int i=0;i<100;++i)
        {
            GameObject ball = Instantiate(ballPrefab);
            deactiveBalls.Enqueue(ball.GetComponent<Ball>());
            // (1000, 1000) is the parking spot for inactive balls, and DeactivateBall uses it too.
            ball.transform.position = new Vector3(1000, 1000, 0);
        }
    }

    //runtime function
    public void MyUpdate()
    {
        for (int i=0;i< activeBalls.Count;++i)
        {
            Ball ball = activeBalls[i];
            ball.MyUpdate();
        }
    }

    public void Shoot(float scaleFactor, Vector2 startPosition, Vector2 moveVector, float speed)
    {
        Ball ball = GetBall();
        ball.SetSpeed(scaleFactor, startPosition, moveVector, speed);
        activeBalls.Add(ball);
    }

    /// <summary>
    /// deactivate this ball
    /// </summary>
    public void DeactivateBall(Ball ball)
    {
        ball.transform.position = new Vector3(1000, 1000, 0);
        activeBalls.Remove(ball);
        deactiveBalls.Enqueue(ball);
    }

    private Ball GetBall()
    {
        if (deactiveBalls.Count > 0)
        {
            return deactiveBalls.Dequeue();
        }

        // When the queue is empty, a new ball is created, so the pool can grow past 100. Such
        // balls join the queue once they are deactivated.
        return Instantiate(ballPrefab).GetComponent<Ball>();
    }
}
