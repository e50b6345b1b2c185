/*
 * Moves a ball along a fixed direction each frame, tracking its position in a separate vector that
 * is copied to the transform, and hands the ball to ShootManager once it passes the top of the
 * camera view plus a margin. SetSpeed sets direction, speed, scale and start point before MyUpdate
 * runs.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private Transform _transform;

    public float speed;
    private Vector2 position;

    public float radius;

    private float maxY;

    private Vector2 moveVector;

    private void Awake()
    {
        _transform = GetComponent<Transform>();
    }

    private void Start()
    {
        radius = 0.125f;

        OrthographicSizeChanged();
    }

    private void OnEnable()
    {
        OrthographicSizeChanged();
    }

    public void OrthographicSizeChanged()
    {
        // Top edge of the orthographic view, measured from the camera's y of zero.
        maxY = Camera.main.orthographicSize;
    }

    public void SetSpeed(float scaleFactor, Vector2 startPosition, Vector2 moveVector, float speed)
    {
        _transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

        this.moveVector = moveVector;
        this.speed = speed;

        position = startPosition;
        _transform.position = position;
    }

    public Vector2 GetPosition()
    {
        return position;
    }

    public void MyUpdate()
    {
        // For example, moveVector (0,1), speed 5 and deltaTime 0.02 move the ball up 0.1 units.
        position += moveVector * speed * Time.deltaTime;

        float extraY = 0.2f;

        // With maxY 5, the ball is removed at y 5.2 on a narrow camera, else at 5.65.
        if (GameManager.instance.cameraIsNarrow == false)
        {
            extraY = 0.65f;
        }
        
        if (position.y >= maxY + extraY)
        {
            ShootManager.instance.DeactivateBall(this);
        }
        else
        {
            _transform.position = position;
        }   
    }
}
