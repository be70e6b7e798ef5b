/*
 * Moves the camera every frame to keep the offset from the player it had at Awake.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject player;
    Vector3 firstPosDiff;

    void Awake()
    {
        firstPosDiff = player.transform.position - transform.position;
    }

    void Update()
    {
        transform.position = player.transform.position - firstPosDiff;
    }
}
