using UnityEngine;

public class IndependentRotation : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        transform.rotation = Quaternion.identity;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps a fixed 45° tilt each frame, whatever the parent's rotation.
        transform.eulerAngles = new Vector3(45, 0, 0);
    }
}
