/*
 * Populates a freshly loaded level when it starts. It spawns the player 1.7 units ahead of CarPos
 * on z and places the car skin under CarPos. For each route under LuXians it spawns a guard, draws
 * the route with a LineRenderer and registers everything with GameCol.
 */
using UnityEngine;

public class YLZJ_LVCol : MonoBehaviour
{
    public Transform LuXians;
    public Transform CarPos;
    YLZJ_GameData data;
    void Start()
    {
       //游戏数据
        data = YLZJ_DataManager.Instance.data;
        LuXians = this.transform.Find("LuXians");
        CarPos = this.transform.Find("CarPos");
        // Set first, because guards destroyed later parent their effect under GameCol's CarPos.
        YLZJ_GameCol.Instance.CarPos = CarPos;

        //实例化小人
        GameObject player = Instantiate(Resources.Load<GameObject>("Player/Player_" + data.playerID), CarPos.position+new Vector3(0,0,1.7f), Quaternion.identity);
        player.transform.SetParent(this.transform);
        YLZJ_GameCol.Instance.player = player;

        //实例化车
        GameObject car = Instantiate(YLZJ_ResManager.Instance.LoadCarSkin(data.carID));
        YLZJ_GameCol.Instance.Car = car;
        car.transform.SetParent(CarPos);
        car.transform.localPosition = Vector3.zero;

        //敌人数量赋值 
        foreach(Transform t in LuXians)
        {
           GameObject enemy = Instantiate(Resources.Load<GameObject>("Enemy/Enemy"), this.transform);
            YLZJ_GameCol.Instance.Enemys.Add(enemy);
            enemy.GetComponent<YLZJ_EnemyCol>().LXs=t;

            LineRenderer lineRenderer = t.gameObject.AddComponent<LineRenderer>();
            lineRenderer.startWidth = 0.07f; //设置端点宽度
            lineRenderer.endWidth = 0.07f;  //设置末尾宽度
            lineRenderer.positionCount = t.childCount;     //设置点的个数
            
            for (int i = 0; i < t.childCount; i++)
            {
                // Each line point sits 0.02 units above its waypoint.
                lineRenderer.SetPosition(i, t.GetChild(i).transform.position+Vector3.up*0.02f);
            }
            lineRenderer.material = Resources.Load<Material>("LXMat");

            // Called after LXs is assigned, since Inite reads the route's first two waypoints.
            enemy.GetComponent<YLZJ_EnemyCol>().Inite();
        }
        
        // Every level start clears the isRevie flag.
        YLZJ_GameCol.Instance.isRevie = false;
    }

    void Update()
    {
    }
}
