/*
 * Moves a marker with one touch and destroys it when that finger lifts or is no longer among the
 * touches. The marker keeps the camera depth it had at InitTouch.
 */
using UnityEngine;

/// <summary>
/// 手指标记：按住时跟随该手指，保持在同一深度，抬起时销毁
/// </summary>
public class FingerTouch : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until InitTouch is called. No touch has that id, so a marker that was never
    /// initialized is destroyed on its first Update.
    /// </summary>
    private int fingerIndex = -1;
    private float depth;

    public void InitTouch(int fingerIndex)
    {
        this.fingerIndex = fingerIndex;
        depth = Camera.main.WorldToScreenPoint(transform.position).z;
    }

    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            if (touch.fingerId == fingerIndex)
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    Destroy(gameObject);
                }
                else
                {
                    transform.position = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, depth));
                }
                return;
            }
        }
        Destroy(gameObject);
    }
}
