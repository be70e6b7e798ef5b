using UnityEngine;

public class MiscManager : MonoBehaviour
{
    public float destroyTime = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        // Removes its GameObject destroyTime seconds (default 1.5) after Start.
        Destroy(gameObject, destroyTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
