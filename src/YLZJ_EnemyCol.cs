/*
 * Drives a guard that patrols back and forth along the waypoint children of LXs, spots a moving
 * player inside its view cone, then chases the player and ends the game on contact. Update either
 * walks the waypoint index up and down, with a timed 180-degree turn at each end, or, once
 * isFindPlayer is set, steers at the player. IsStopZhui on GameCol freezes both modes. Inite must
 * run after LXs is set.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class YLZJ_EnemyCol : MonoBehaviour
{
    public GameObject ImgTanHao;
    public Transform LXs;
    /// <summary>
    /// radius and angle feed both the spotlight in Start and UmbrellaAttact, so the lit cone
    /// matches the detection cone.
    /// </summary>
    float radius=4;
    int angle = 60;
    public float speed=1.5f;
    public float zhuiSpeed = 4;
    GameObject go;
    private MeshFilter mf;
    private MeshRenderer mr;
    private Shader shader;
    public Light light;
    public bool isFindPlayer;
    Animator animator;
    /// <summary>
    /// Index of the waypoint being walked toward. It starts at 1 because Inite places the guard on
    /// point 0.
    /// </summary>
    public int nextPathPointIndex=1;
    /// <summary>
    /// True while walking toward higher waypoint indices, false on the return leg.
    /// </summary>
    bool isZheng = true;
    public bool isRotate;
    Tweener tweener;
    void Start()
    {
        animator = GetComponent<Animator>();
        light.range = radius;
        light.spotAngle = angle;
    }

    private void OnEnable()
    {
        ImgTanHao.SetActive(false);
    }

    public void Inite() 
    {
        // Needs at least two waypoints: the guard stands on point 0 and faces point 1.
        transform.position = LXs.GetChild(0).transform.position;
        transform.forward = LXs.GetChild(1).transform.position- transform.position;
    }

    void Update()
    {
        if (!YLZJ_GameCol.Instance.IsStopZhui)
        {
            if (!isFindPlayer)
            {
                if (isZheng)
                {
                    if (Vector3.Distance(LXs.GetChild(nextPathPointIndex).transform.position, transform.position) < 0.3f)
                    {
                        if(nextPathPointIndex != LXs.childCount-1)
                        nextPathPointIndex++;
                        // Reaching the last point reverses direction. With four points, the
                        // forward leg targets 1, 2 and 3. At point 3 the index stays 3, then drops
                        // to 2, and the guard turns around.
                        if (Vector3.Distance(LXs.GetChild(LXs.childCount - 1).transform.position, transform.position) < 0.3f)
                        {
                            transform.forward = LXs.GetChild(nextPathPointIndex).transform.forward;
                            nextPathPointIndex--;
                            isZheng = false;
                            Zhuan();
                        }
                    }

                }
                else
                {
                    // On the return leg each arrival lowers the index. Passing point 0 gives -1,
                    // which resets to a forward leg aimed at point 1, with another turn.
                    if (Vector3.Distance(LXs.GetChild(nextPathPointIndex).transform.position, transform.position) < 0.3f)
                    {
                        nextPathPointIndex--;
                        if (nextPathPointIndex < 0)
                        {
                            transform.forward = LXs.GetChild(0).transform.forward;
                            isZheng = true;
                            nextPathPointIndex = 1;
                            Zhuan();
                        }
                    }
                }


                // Walking is suspended while the turn tween from Zhuan runs, so the tween alone
                // controls rotation then.
                if (!isRotate)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(LXs.GetChild(nextPathPointIndex).transform.position - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.11f);
                    transform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
                }
                

                // Detection needs active play, the player inside the cone and the player's isMove
                // set, so a still player is not spotted.
                if (YLZJ_GameCol.Instance.IsPlaying && UmbrellaAttact(transform, YLZJ_GameCol.Instance.player.transform,angle,radius) && YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().isMove)
                {
                    isFindPlayer = true;
                    tweener.Pause();
                    AudioManager.Instance.PlayMusic(3, true);

                    AudioManager.Instance.PlaySound(18);
                    ImgTanHao.SetActive(true);
                    // After one second the alert mark hides and zhuiSpeed replaces the patrol
                    // speed.
                    Invoke("NoActiveImgTanHao",1);
                    transform.GetChild(2).GetComponent<Light>().color = new Color(153f / 255, 0, 0, 1);
                    animator.SetTrigger("run");
                }
            }
            else
            {
                // Steers toward the player's current position each frame. Speed stays at the
                // patrol value until NoActiveImgTanHao swaps in zhuiSpeed.
                Quaternion targetRotation = Quaternion.LookRotation(YLZJ_GameCol.Instance.player.transform.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.1f);
                transform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
            }
        }


    }

    void NoActiveImgTanHao()
    {
        ImgTanHao.SetActive(false);
        speed = zhuiSpeed;
    }



    void Zhuan() 
    {
        isRotate = true;
 
            // Rotates 180 degrees about Y over 2.5 seconds. isRotate clears only when the tween
            // completes, so a paused tween leaves it set.
            tweener =  transform.DORotate(new Vector3(0, transform.rotation.eulerAngles.y + 180, 0), 2.5f, RotateMode.Fast).OnComplete(delegate ()
            {
                isRotate = false;
            });
   
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Trigger enter, trigger stay and collision enter all catch the player only after
        // detection and during play. BeZhua runs before GameFail.
        if (other.tag == "Player" && isFindPlayer && YLZJ_GameCol.Instance.IsPlaying)
        {
            AudioManager.Instance.PlaySound(13);
            YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().BeZhua();
            YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().GameFail();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && isFindPlayer && YLZJ_GameCol.Instance.IsPlaying )
        {
            AudioManager.Instance.PlaySound(13);
            YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().BeZhua();
            YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().GameFail();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && isFindPlayer && YLZJ_GameCol.Instance.IsPlaying)
        {
            AudioManager.Instance.PlaySound(13);
            YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().BeZhua();
            YLZJ_GameCol.Instance.player.GetComponent<YLZJ_PlayerCol>().GameFail();
        }
    }


    public void DesEnemy() 
    {
      
        // Spawns the TX/yan prefab at the guard's position, parented under the level's CarPos,
        // before the guard is destroyed.
        GameObject yan = Instantiate(Resources.Load<GameObject>("TX/yan"));
        yan.transform.position = transform.position;
        yan.transform.parent = YLZJ_GameCol.Instance.CarPos.transform;

        AudioManager.Instance.PlaySound(17);
        Destroy(this.gameObject);
    }

    public bool UmbrellaAttact(Transform attacker, Transform attacked, float angle, float radius)
    {             Vector3 targetDir = YLZJ_GameCol.Instance.player.transform.position - attacker.position;
        // The angle to the player comes from the arc cosine of the normalized dot product. It must
        // be under half the cone angle, and the distance must be under radius. With angle 60 and
        // radius 4, a player 3 units away and 20 degrees off gives 20 < 30 and 3 < 4, so the
        // result is true.
        if (Mathf.Acos(Vector3.Dot(targetDir.normalized, attacker.forward)) * Mathf.Rad2Deg  < angle*0.5f
            && targetDir.magnitude < radius)
        { return true; }
        else
            return false;
    }


    public void ToDrawSectorSolid(Transform t, Vector3 center, float angle, float radius)
    {
        //划分三角形个数，此数值越大，碰撞体表面越平滑
        int count = 100;
        // With a 60-degree angle each of the 100 steps is 0.6 degrees, giving 101 edge points from
        // -30 to +30 degrees.
        float perangle = angle / count;
        Vector3 forward =t.forward;
        List<Vector3> vertices = new List<Vector3>();
        //设置扇形定点
        vertices.Add(center);
        for (int i = 0; i <= count; i++)
        {
            //扇形每个三角形定点
            Vector3 start = Quaternion.Euler(0, -angle / 2 + perangle * i, 0) * forward * radius + center;
            vertices.Add(start);
        }
        CreateMesh(vertices);
    }
    #region 生成碰撞体
    GameObject CreateMesh(List<Vector3> vertices)
    {
        //绘制三角形
        Mesh mesh = new Mesh();
        // Builds a fan from vertex 0: n vertices give n-2 triangles, and triangle i joins the
        // center with edge points i+1 and i+2.
        int triangleCount = vertices.Count - 2;
        int[] triangles = new int[triangleCount * 3];
        //生成三角形索引数组
        for (int i = 0; i < triangleCount; i++)
        {
            triangles[3 * i] = 0;
            triangles[3 * i + 1] = i + 1;
            triangles[3 * i + 2] = i + 2;
        }
        // The mesh object is created once and reused. Later calls only replace its mesh, whose
        // vertices are read in that object's local space.
        if (go == null)
        {
            //创建游戏物体
            go = new GameObject("mesh");
            go.transform.position = new Vector3(0,0.1f, 0.5f);
            //添加组件
            mf = go.AddComponent<MeshFilter>();
            mr = go.AddComponent<MeshRenderer>();
            shader = Shader.Find("Unlit/Color");
        }
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles;
        mf.mesh = mesh;
        mr.material.shader = shader;
        mr.material.color = Color.red;
        return go;
    }

    #endregion
}
