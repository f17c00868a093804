using UnityEngine;

/// <summary>
/// Plays sound index every time the object is enabled.
/// </summary>
public class PlaySound : MonoBehaviour
{
    public int index;
    private void OnEnable()
    {
        AudioManager.Instance.PlaySound(index);
    }

    private void OnDisable()
    {
        transform.gameObject.SetActive(false);
    }
}
