/*
 * Points a screen-space arrow from the player toward the car position. The flat x/z offset between
 * them becomes anchored x/y, is stretched to the larger screen side minus 10, clamped, and applied
 * every frame. Both targets are read from the game controller singleton when the object is
 * enabled.
 */
using System.Collections;
using UnityEngine;

public class CarDirectTipCol : MonoBehaviour
{
    public GameObject player;
    public GameObject other;
    void OnEnable()
    {
        player = MonoSingleton<YLZJ_GameCol>.Instance.player;
        other = MonoSingleton<YLZJ_GameCol>.Instance.CarPos.gameObject;
    }
    IEnumerator SetAt()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(0.2f);
            SetOthersAt();
        }
    }
    void Update()
    {
        SetOthersAt();

    }

    private void SetOthersAt()
    {
        Vector3 dir = new Vector3(other.transform.position.x, 0, other.transform.position.z) - new Vector3(player.transform.position.x, 0, player.transform.position.z);
        dir = new Vector3(dir.x, dir.z, 0);
        // Example: on a 1080x1920 screen the direction is stretched to 1910 units, so the clamps
        // below almost always decide where the arrow ends up.
        dir = dir.normalized * (Screen.width > Screen.height ? Screen.width - 10 : Screen.height - 10);
        dir.x = Mathf.Clamp(dir.x, -490, 490);
        dir.y = Mathf.Clamp(dir.y, -920, 1120);
        GetComponent<RectTransform>().anchoredPosition3D = dir;
    }

    private void OnDisable()
    {
        StopCoroutine("SetAt");
    }
}
