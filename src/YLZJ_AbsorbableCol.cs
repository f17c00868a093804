/*
 * Pops each absorbable piece in from zero scale with an elastic tween, then adds a trigger
 * collider once the player comes within 6 units during play. GameCol sums Score across all pieces
 * to get the level total.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 可吸收检测
/// </summary>
public class YLZJ_AbsorbableCol : HighlightableObject
{
    public int Score;
    //是否被使用 --已吸收
    public bool isBeUsed;
      
    //物体种类
    public Ab_Type ab_Type;

    Vector3 targetScale;
    Vector3 pos;
    MeshCollider meshCollider;
    bool isAdd;
    void Start()
    {
        targetScale = transform.localScale;
        isBeUsed = false;
        //初始为0；
        transform.localScale = Vector3.zero;

        transform.DOScale(targetScale, Random.Range(0.8f, 1.1f))
            .SetEase(Ease.InOutElastic);
    }

    private void Update()
    {
        // isAdd makes this a one-time step, so the collider is added at most once even if the
        // player leaves and returns.
        if (Vector3.Distance(transform.position, YLZJ_GameCol.Instance.player.transform.position) <= 6 && !isAdd&& YLZJ_GameCol.Instance.IsPlaying)
        {
            meshCollider = gameObject.AddComponent<MeshCollider>();
            // Unity lets a MeshCollider act as a trigger only when it is convex.
            meshCollider.convex = true;
            meshCollider.isTrigger = true;
            isAdd = true;
        }
    }

    /// <summary>
    /// 开启高亮
    /// </summary>
    public void OpenHighLight()
    {
        ConstantOn(Color.yellow);
        FlashingOn(Color.yellow, Color.red);
    }

    /// <summary>
    /// 关闭高亮
    /// </summary>
     void StopColor()
    {
        ConstantOff();
        FlashingOff();
    }
}
