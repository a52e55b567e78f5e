/*
 * Pooled wave containers: each numbered variant collects the HealthSystem components beneath it in
 * Awake, and Init places it at a given position when it is taken from the pool.
 */
using UnityEngine;


public class WaveEmptyer : MonoBehaviour
{

    internal Transform[] enemies;
    // Use this for initialization
    void Start()
    {

    }

    private void DestroyThis()
    {
    }
}

public class WaveEmptyer2 : PoolObject
{
    private void Awake()
    {
        // Collected once in Awake, so children added later are not included.
        enemies = GetComponentsInChildren<HealthSystem>();
    }
    public void Init(Vector3 initialPos)
    {
        transform.position = initialPos;
    }
}

public class WaveEmptyer3 : PoolObject
{
    private void Awake()
    {
        enemies = GetComponentsInChildren<HealthSystem>();
    }
    public void Init(Vector3 initialPos)
    {
        transform.position = initialPos;
    }
}

public class WaveEmptyer4 : PoolObject
{
    private void Awake()
    {
        enemies = GetComponentsInChildren<HealthSystem>();
    }
    // Use this for initialization
    public void Init(Vector3 initialPos)
    {
        transform.position = initialPos;
    }
}
