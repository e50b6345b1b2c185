using UnityEngine;

/// <summary>
/// Hits between the flying balls and the blocks of the active rows: a hit damages the block and
/// sends the ball back to the pool.
/// </summary>
public class CollisionManager : MonoBehaviour
{
    /// <summary>Every ball, flying or pooled, learns the camera's new top edge.</summary>
    public void OrthographicSizeChanged()
    {
        ShootManager shootManager = ShootManager.instance;
        foreach (Ball ball in shootManager.activeBalls)
        {
            ball.OrthographicSizeChanged();
        }
        foreach (Ball ball in shootManager.deactiveBalls)
        {
            ball.OrthographicSizeChanged();
        }
    }

    public void CheckCollisionBallsToBlocks()
    {
        var balls = ShootManager.instance.activeBalls;
        var blockLines = GameManager.instance.blockLines;
        for (int b = balls.Count - 1; b >= 0; b--)
        {
            Ball ball = balls[b];
            bool hit = false;
            for (int l = 0; l < blockLines.Count && !hit; l++)
            {
                if (!blockLines[l].gameObject.activeSelf)
                {
                    continue;
                }
                foreach (Block block in blockLines[l].blocksOfThisLine)
                {
                    if (block.isActive && block.CheckForBallCollision(ball))
                    {
                        block.TakeDamage(GameManager.instance.getCurrentBallDamage());
                        ShootManager.instance.DeactivateBall(ball);
                        hit = true;
                        break;
                    }
                }
            }
        }
    }
}
