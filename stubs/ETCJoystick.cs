// Replaces the joystick of the EasyTouch Controls plugin (ETCJoystick) with a small working one:
// a finger held and dragged on the screen moves the transform it drives over the ground.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public bool activated = true;
    /// <summary>The game's own speed field, in units a second.</summary>
    public float tmSpeed = 4;
    public Transform directTransform;
    public UnityEvent onMoveStart = new UnityEvent();
    public UnityEvent onMoveEnd = new UnityEvent();

    /// <summary>How far, in pixels, a finger must drag before the joystick moves.</summary>
    const float deadZone = 10;
    [System.NonSerialized] int finger = -1;
    [System.NonSerialized] Vector2 origin;
    [System.NonSerialized] bool moving;

    void Update()
    {
        if (!activated)
        {
            // A switched-off joystick drops the drag it had.
            finger = -1;
            moving = false;
            return;
        }
        foreach (var t in Input.touches)
        {
            if (t.phase == TouchPhase.Began && (finger < 0 || finger == t.fingerId))
            {
                finger = t.fingerId;
                origin = t.position;
            }
            if (t.fingerId != finger) continue;
            if (t.phase == TouchPhase.Ended)
            {
                finger = -1;
                if (moving)
                {
                    moving = false;
                    onMoveEnd.Invoke();
                }
                continue;
            }
            var drag = t.position - origin;
            if (drag.magnitude < deadZone) continue;
            if (!moving)
            {
                moving = true;
                onMoveStart.Invoke();
            }
            var dir = new Vector3(drag.x, 0, drag.y).normalized;
            directTransform.position += dir * tmSpeed * Time.deltaTime;
            directTransform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
