/*
 * Moves the player sideways by mouse drag, stopping at active blocks in the block line nearest the
 * player and at the screen edges. Start caches the transform and computes the static camera
 * limits, which Powerup also reads. The owner calls MyUpdate each frame.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	private Transform _transform;

	public float dirXSpeed = 3f;

	Vector2 lastMousePosition;

	public static float cameraLeftPosition;
	public static float cameraRightPosition;

	BlockLine closestBlockLine;
	// Use this for initialization
	void Start () {
		_transform = GetComponent<Transform>();
		OrthographicSizeChanged();
	}
	public void OrthographicSizeChanged(){
		// Each limit is the camera's half-width (orthographicSize times aspect) from its x, pulled
		// in by 0.5. For example, size 5 and aspect 0.5625 at x 0 give limits of -2.3125 and
		// 2.3125.
		cameraLeftPosition = Camera.main.transform.position.x - Camera.main.orthographicSize * Camera.main.aspect + 0.5f;
		cameraRightPosition = Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect - 0.5f;

	}

	public void MyUpdate () {

		if (Input.GetMouseButtonDown(0)) { //this if occur once
			// Recording the press point stops the first held frame from jumping by the distance to
			// a stale point.
			lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}

		if (Input.GetMouseButton(0)) { //this if occur every frame
			Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			float diffX = mousePosition.x - lastMousePosition.x;
			// The frame's drag is scaled, so 0.1 units of drag with dirXSpeed 3 moves the player
			// 0.3.
			float pos = _transform.position.x + diffX * dirXSpeed;


			closestBlockLine = GameManager.instance.GetClosestBlockLineToPlayer();

			if (closestBlockLine != null) {
				//call method check collide w/ block
				float thisRight = pos + _transform.localScale.x / 2;
				float thisLeft = pos - _transform.localScale.x / 2;


				// The first active block whose x span contains the leading edge, in the drag
				// direction, snaps the player flush against that block's side. Inactive blocks are
				// skipped.
				for (int i=0;i< closestBlockLine.blocksOfThisLine.Count;++i){
					Block block = closestBlockLine.blocksOfThisLine[i];
					if (!block.isActive) continue;

					if (diffX > 0 && thisRight >= block.GetMinX() && thisRight <= block.GetMaxX()) {
						pos = block.GetMinX() - _transform.localScale.x / 2;
						break;
					} else if (diffX < 0 && thisLeft <= block.GetMaxX() && thisLeft >= block.GetMinX()) {
						pos = block.GetMaxX() + _transform.localScale.x / 2;
						break;
					}
				}
			}

			// Clamping comes after block snapping, so the screen limits win when both apply.
			if (pos <= cameraLeftPosition)
				pos = cameraLeftPosition;
			if (pos >= cameraRightPosition)
				pos = cameraRightPosition;



			_transform.position = new Vector3(pos, _transform.position.y, 0);
			// Updating this every held frame makes diffX the drag for one frame rather than the
			// total since the press.
			lastMousePosition = mousePosition;

		}
	}

	public void SetRestartPosition(){
		_transform.position = new Vector3(0, _transform.position.y, 0);
	}
	bool CanMove(float diffX){
		float pos = _transform.position.x + diffX;
		return pos >= cameraLeftPosition && pos <= cameraRightPosition;
	}

	/// <summary>
	/// These bounds treat localScale as the player's size in world units.
	/// </summary>
	public float GetMinX() {
		return _transform.position.x - _transform.localScale.x / 2;
	}
	public float GetMaxX() {
		return _transform.position.x + _transform.localScale.x / 2;
	}
	public float GetMinY() {
		return _transform.position.y - _transform.localScale.y / 2;
	}
	public float GetMaxY() {
		return _transform.position.y + _transform.localScale.y / 2;
	}
}
