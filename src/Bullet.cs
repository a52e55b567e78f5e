/*
 * A projectile that gets one forward push at spawn and is removed when its lifetime runs out.
 * While willDieWhenHit is set, the same team-aware rule is applied on trigger enter, stay and exit
 * to decide whether a contact removes it. Nothing here deals damage.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float lifeTime = 1.5f;
    public float bulletSpeed;
    public bool willDieWhenHit;
    private Rigidbody _Rigidbody;
    public Team currentTeam;

    // Use this for initialization
    void Start()
    {
        _Rigidbody = GetComponent<Rigidbody>();

        if (_Rigidbody != null)
        {
            // The force is applied once, along the bullet's own forward axis, so bulletSpeed
            // scales a push rather than setting a velocity. A bullet without a Rigidbody gets no
            // push.
            _Rigidbody.AddRelativeForce(Vector3.forward * bulletSpeed);
        }
    }

    // Update is called once per frame
    void Update()
    {
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            
            DestroyThis();
            // Keeps the expiry branch from being entered again while the object waits for its
            // deferred destruction.
            lifeTime = 100;
        }
    }
    void DestroyThis()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Rule: a Team.None bullet dies on anything not tagged BulletTag. A Red bullet passes layer
    /// 13, a Blue bullet passes layer 14, and any bullet passes other bullets. Everything else
    /// destroys it. For example, a Red bullet touching an untagged object on layer 14 is removed.
    /// With willDieWhenHit off it passes through everything.
    /// </summary>
    void OnTriggerEnter(Collider c)
    {
        if (willDieWhenHit)
        {
            if (currentTeam == Team.None)
            {
                if (c.gameObject.tag != "BulletTag")
                {
                    Destroy(gameObject);
                }
            }
            else if (currentTeam == Team.Red && c.gameObject.layer == 13)
            {
            }
            else if (currentTeam == Team.Blue && c.gameObject.layer == 14)
            {
            }
            else if
                (c.gameObject.tag == "BulletTag")
            { }
            else
            {
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// Same rule each physics step while overlapping, so a bullet that starts inside a collider is
    /// still removed.
    /// </summary>
    void OnTriggerStay(Collider c)
    {
        if (willDieWhenHit)
        {
            if (currentTeam == Team.None)
            {
                if (c.gameObject.tag != "BulletTag")
                {
                    Destroy(gameObject);
                }
            }
            else if (currentTeam == Team.Red && c.gameObject.layer == 13)
            {
            }
            else if (currentTeam == Team.Blue && c.gameObject.layer == 14)
            {
            }
            else if
                (c.gameObject.tag == "BulletTag")
            { }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Same rule again on leaving a collider.
    /// </summary>
    void OnTriggerExit(Collider c)
    {
        if (willDieWhenHit)
        {
            if (currentTeam == Team.None)
            {
                if (c.gameObject.tag != "BulletTag")
                {
                    Destroy(gameObject);
                }
            }
            else if (currentTeam == Team.Red && c.gameObject.layer == 13)
            {
            }
            else if (currentTeam == Team.Blue && c.gameObject.layer == 14)
            {
            }
            else if
                (c.gameObject.tag == "BulletTag")
            { }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
