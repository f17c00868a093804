using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PathologicalGames;

public class YLZJ_TxtScoreCol : MonoBehaviour {

	void Start () {
		
	}
    void OnEnable()
    {
        // Pooled labels are re-enabled, not recreated, so every spawn returns itself to "UIPool"
        // after 0.7 s, unless ObjMonve animates it.
        Invoke("YinCang", 0.7f);
    }
    public void ObjMonve()
    {
        CancelInvoke("YinCang");
        transform.DOLocalMoveY(1, 0.8f).OnComplete(() =>
        {
            YinCang();
        });
    }

    public void Active(int score)
    {
        transform.GetComponent<Text>().text = "$+" + score;
    }

    void YinCang()
    {
        PoolManager.Pools["UIPool"].Despawn(transform);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
