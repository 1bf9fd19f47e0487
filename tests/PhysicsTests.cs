using Rewired;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    [Fact]
    public void BallsHitOtherPlayersButNotTheirParent()
    {
        m_Player shooter = Play.Match().players[0], target = Play.Find<m_Player>("Player2");
        Vector3 up = shooter.cannonTip.up;

        // The shooter steps in front of its own ball: the ball bursts on it but deals nothing.
        shooter.Fire();
        shooter.transform.position += up * 3f;
        Play.Run(0.3f);
        Assert.False(GameObject.Find("Cannonball(Clone)").GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(0, shooter.GetCurrentHealth());

        // A ball fired at another player adds its damage, and the knockback, which grows with
        // health, throws the target away from the contact.
        Vector3 from = target.transform.position = shooter.cannonTip.position + up * 2f;
        target.GetComponent<Health>().currentHealth = 50;
        Play.Press(0, "Fire");
        Play.Run(0.2f);
        Assert.Equal(60, target.GetCurrentHealth());
        Assert.True(Vector3.Dot(target.transform.position - from, up) > 1f);
    }

    [Fact]
    public void PlayerDrivenIntoTheKillEdgeDiesAndTheSurvivorScores()
    {
        m_Player mover = Play.Match().players[0], other = Play.Find<m_Player>("Player2");
        Vector3 spawn = mover.transform.position;
        // A stick pushed only a little moves nobody.
        ReInput.players.GetPlayer(0).Set("MoveHorizontal", -0.3f);
        Play.Run(0.5f);
        Assert.Equal(spawn, mover.transform.position);
        ReInput.players.GetPlayer(0).Set("MoveHorizontal", -1f);
        Play.Run(1f);
        Assert.False(mover.isAlive);
        Assert.Equal(0, mover.score);
        Assert.Equal(1, other.score);
        Assert.True(other.points[0].enabled);

        // The edge also kills between the ring's last point and its first.
        other.transform.position = new Vector3(7.6f, -0.4f);
        Play.Run(0.1f);
        Assert.False(other.isAlive);
    }

    [Fact]
    public void CannonFiresOnlyWhileNoPlayerPassColliderTouchesTheTip()
    {
        m_Player shooter = Play.Match().players[0];
        GameObject block = new GameObject("Block");
        block.layer = LayerMask.NameToLayer("PlayerPass");
        block.AddComponent<CircleCollider2D>().isTrigger = true;
        block.transform.position = shooter.cannonTip.position;
        Play.Press(0, "Fire");
        Assert.Null(GameObject.Find("Cannonball(Clone)"));

        block.transform.position += Vector3.right * 5f;
        Play.Press(0, "Fire");
        Assert.NotNull(GameObject.Find("Cannonball(Clone)"));
    }
}
