using UnityEngine;

/// <summary>
/// Stun effect that removes itself after lifeTime seconds.
/// </summary>
public class StunParicales : MonoBehaviour
{
    public float lifeTime = 1.5f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            Destroy(this.gameObject);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // The gizmo radius of 50 is drawn at a fixed size and does not follow the stun radius.
        Gizmos.DrawSphere(this.transform.position, 50);

    }
}
