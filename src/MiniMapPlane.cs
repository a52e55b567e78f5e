/*
 * Holds no behaviour, since Start and Update are empty.
 */
using UnityEngine;

public class MiniMapPlane : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
