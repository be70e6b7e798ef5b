using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick. While a finger drags on it, InputDirection points from its centre toward the
/// finger: x right, z up on the screen, length at most 1 (reached at radius pixels). Zero when let go.
/// </summary>
public class VirtualJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public static VirtualJoystick Instance;
    public float radius = 100;
    public Vector3 InputDirection;

    void Awake()
    {
        Instance = this;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 offset = new Vector3(eventData.position.x - transform.position.x, 0, eventData.position.y - transform.position.y) / radius;
        InputDirection = offset.magnitude > 1 ? offset.normalized : offset;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        InputDirection = Vector3.zero;
    }
}
