/*
 * Represents a numbered block that the ball damages and that ends the game when it comes down onto
 * the player. SetBlock arms it with a health value and a colour. TakeDamage scales damage by the
 * player's powerup, adds score and hides the block at zero. CheckForBallCollision tests a ball
 * against the block's bounds. Position is treated as the block's centre and localScale as its full
 * width and height, both there and in the GetMin/GetMax bounds.
 */
using UnityEngine;
using TMPro;

public class Block : MonoBehaviour {

  public TextMeshPro text;
  public SpriteRenderer spriteRenderer;
  private Transform _transform;
  private int health;
  public bool isActive;
  private CircleType ct;
  private RectType rt;

  /// <summary>
  /// Caches the components and builds the two shape holders that CheckForBallCollision refills on
  /// each call.
  /// </summary>
  private void Awake() {
    spriteRenderer = GetComponent<SpriteRenderer>();
    text = GetComponentInChildren<TextMeshPro>();
    _transform = GetComponent<Transform>();
    isActive = true;
    ct = new CircleType();
    rt = new RectType();
  }

  public void Update() {
    if(GameManager.instance.gameState == GameStates.InGame) {
      // Game over needs all of these: the block is below y -1, its horizontal gap to the player is
      // at most 1.1, and it sits above the player by less than 1.1.
      if(transform.position.y < -1) {
        Vector2 playerPos = GameManager.instance.getPlayerPosition();
        if(Mathf.Abs(playerPos.x - transform.position.x) <= 1.1f) {
          if(transform.position.y > playerPos.y) {
            if(transform.position.y - playerPos.y < 1.1f) {
              Debug.Log("Game Over");
              GameManager.instance.gameOver();

            }
          }
        }
      }
    }
  }

  public void SetBlock(int value, Color color) {
    health = value;
    text.text = BlockPatternManager.instance.getString(value);
    spriteRenderer.color = color;
    this.gameObject.SetActive(true);
  }

  public void TakeDamage(int damage) {

    PlayerShoot _player = GameManager.instance.getPlayerShoot();

    if(_player.getCurrentPowerupType().Equals(PowerupType.DOUBLEDAMAGE)) {
      damage *= 2;
    } else if(_player.getCurrentPowerupType().Equals(PowerupType.SPEED)) {
      // SPEED cuts damage to 70%, truncated, with a floor of 2: damage 5 gives 3, while damage 1
      // gives 0 and is raised to 2.
      damage = (int)(damage * 0.7f);
      if(damage < 2) {
        damage = 2;
      }
    }

    // Score counts only the health actually removed: a block with health 3 hit for 10 adds 3 to
    // the score, while its health still drops to -7.
    int actualDamage = Mathf.Min(damage, health);
    GameManager.instance.incrementScore(actualDamage);
    health -= damage;

    if(health <= 0) {
      isActive = false;
      UImanager.instance.PlayDestroyAnimation(_transform.position, spriteRenderer.color);
      this.gameObject.SetActive(false);
    } else {
      text.text = BlockPatternManager.instance.getString(health);
    }

  }

  private class CircleType {
    public float x;
    public float y;
    public float r;
  }

  private class RectType {
    public float x;
    public float y;
    public float width;
    public float height;
  }

  public bool CheckForBallCollision(Ball ball) {
    ct.x = ball.GetPosition().x;
    ct.y = ball.GetPosition().y;
    ct.r = ball.radius;

    rt.x = _transform.position.x;
    rt.y = _transform.position.y;
    rt.width = _transform.localScale.x;
    rt.height = _transform.localScale.y;

    return intersects(ct, rt);
  }

  //định nghĩa h/v -> expanding rectangle
  private bool intersects(CircleType circle, RectType rect) {

    //expanding rectangle

    //calculate the distance between the circle's center and this
    //rectangle's edges
    float distX = Mathf.Abs(circle.x - rect.x);
    float distY = Mathf.Abs(circle.y - rect.y);

    //kiểm tra biên mỗi phía của rectangle (expanding rectangle)
    //> width/2 + radius -> khoảng cách ngoài biên trái/phải rectangle
    if(distX > (rect.width / 2 + circle.r)) { return false; }
    //> height/2 + radius -> khoảng cách ngoài biên trên/dưới rectangle
    if(distY > (rect.height / 2 + circle.r)) { return false; }
    //<= width/2 -> khoảng cách trong phạm vi trái phải
    if(distX <= (rect.width / 2)) { return true; }
    if(distY <= (rect.height / 2)) { return true; }

    // Corner case: the circle centre lies beyond both half-extents, so it hits only if the nearest
    // corner is within the radius. For a 1x1 block and r 0.2 at offset (0.6, 0.6), 0.01 + 0.01 =
    // 0.02 <= 0.04, so it is a hit.
    float dx = (distX - rect.width / 2) * (distX - rect.width / 2);
    float dy = (distY - rect.height / 2) * (distY - rect.height / 2);
    return (dx + dy <= (circle.r * circle.r));
  }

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
