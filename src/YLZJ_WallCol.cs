/*
 * On start, tweens the wall over 0.5 s: the X type moves to world y -10, and any other type moves
 * to world x 10.
 */
using UnityEngine;
using DG.Tweening;

public enum WallType
{
    X,Z
}
public class YLZJ_WallCol : MonoBehaviour
{
    public WallType wallType;
    void Start()
    {
        if (wallType == WallType.X)
        {
            transform.DOMoveY(-10, 0.5f);
        }
        else
        {
            transform.DOMoveX(10, 0.5f);
        }
    }
    void Update()
    {

    }
}
