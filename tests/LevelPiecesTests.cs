using UnityEngine;
using Xunit;
using Example;

public class LevelPiecesTests
{
    [Fact]
    public void BulletIsPushedAtSpawnAndTimesOut()
    {
        Game.Start();
        Bullet bullet = null;
        Host.Build(() =>
        {
            var go = Make.Obj("PlayerBullet", null, typeof(Rigidbody));
            go.GetComponent<Rigidbody>().useGravity = false;
            bullet = go.AddComponent<Bullet>();
            bullet.bulletSpeed = 500;
        });
        Host.Run(1f);
        Assert.True(bullet != null);
        Assert.True(bullet.transform.position.z > 1);
        Host.Run(0.6f);
        Assert.True(bullet == null);
    }
}
