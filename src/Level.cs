/*
 * Per-level component that sets up LevelManager when a level object wakes. It resets the drawing
 * and pass flags, copies this level's draw-count limit, picks the ink colour and sets the ball
 * skin. It also turns the marker objects under the "Hint" child into hint LineRenderers and stored
 * point arrays. Later, EnableBallPhysics starts the simulation, and ink calls are forwarded to
 * LevelManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour
{
    #region 基础自检
    [HideInInspector]
    public LevelManager LevelMng;                   // LevelManager
    #endregion
    #region 关卡物理组件
    public Rigidbody2D ball;                        // 小球刚体
    public Rigidbody2D[] initRigidbodys;            // 关卡初始场景刚体
    #endregion
    #region 小球皮肤
    private SpriteRenderer ballSprite;              // 小球显示项皮肤
    #endregion
    #region 墨水长度
    [HideInInspector]
    public float useInkLenght;                      // 墨水已使用量
    #endregion
    #region 提示线
    [HideInInspector]
    public bool isDisplayHint;                      // 是否显示提示线
    [HideInInspector]
    public LineRenderer[] hintlineObjs;             // 提示线对象
    #endregion
    #region 线长限制项
    public bool isDrawLimit;                        // 绘制限制开关
    public int drawTimes;                           // 绘制次数
    #endregion
    /// <summary>
    /// 绘制线列表
    /// </summary>
    [HideInInspector]
    public List<Rigidbody2D> lineRigidList = new List<Rigidbody2D>();

    /// <summary>
    /// 绘制线颜色
    /// </summary>
    public Color inkColor = Color.black;

    /// <summary>
    /// 提示线位置信息
    /// </summary>
    public Dictionary<int, Vector3[]> linePosArrayDic = new Dictionary<int, Vector3[]>();

    void Awake()
    {
        // 获取 LevelManager
        LevelMng = GameObject.Find("Scripts").GetComponent<LevelManager>();
        // Awake overwrites these shared LevelManager flags, so each new level starts in normal
        // mode, drawable and not yet passed.
        LevelMng.gameModel = GameModel.normal;                      // 初始为正常模式
        //默认为可以绘制
        LevelMng.isEnableDrawLine = true;                           // 可绘制标志
        LevelMng.isPassLevel = false;                               // 通关状态标志
        #region 设置绘制次数
        LevelMng.isDrawLimit = isDrawLimit;                         // 是否限制绘制次数
        LevelMng.drawTimes = drawTimes;                             // 总绘制次数
        #endregion
        // 获取墨水颜色
        inkColor = LevelMng.inkSkinObjs[LevelMng.inkIndex];
        #region 小球皮肤获取
        if (ball != null)
        {
            LevelMng.ballRenderer = ballSprite = ball.GetComponent<SpriteRenderer>();
            LevelMng.SetBallSkin(ballSprite);
        }
        #endregion
        #region 设置提示线
        // If there is no "Hint" child, Find returns null and the exception is logged; the level
        // then has no hints.
        try
        {
            Transform hintLine = transform.Find("Hint");
            int hintLength = hintLine.childCount;
            hintlineObjs = new LineRenderer[hintLength];
            /*线索引，线提示序列*/
            for (int i = 0; i < hintLength; i++)
            {
                hintlineObjs[i] = hintLine.GetChild(i).GetComponent<LineRenderer>();
                // GetComponentsInChildren includes the line object itself at index 0, so the
                // actual points start at index 1.
                Transform[] points = hintLine.GetChild(i).GetComponentsInChildren<Transform>();
                hintlineObjs[i].positionCount = points.Length - 1;
                Vector3[] pointArray = new Vector3[hintlineObjs[i].positionCount];
                /*轨迹索引, 单轨迹*/
                for (int j = 1; j < points.Length; j++)
                {
                    hintlineObjs[i].SetPosition(j - 1, points[j].position);
                    pointArray[j-1] = points[j].position;
                    // The marker objects are destroyed once their positions are copied; only the
                    // LineRenderer and the dictionary keep them.
                    Destroy(points[j].gameObject);
                }
                // The key is the child index of the hint line under "Hint".
                linePosArrayDic.Add(i, pointArray);
            }
        }
        catch (System.Exception expection)
        {
            Debug.Log("没有设置提示" + expection);
        }
        #endregion
    }

	void Start () {
		
	}
	
	void Update () {
		
	}

    /// <summary>
    /// 启用小球仿真
    /// </summary>
    public void EnableBallPhysics()
    {
        // If there is no ball, the initial rigidbodies are left kinematic too.
        if (ball == null) return;
        if (ball.isKinematic)
            ball.isKinematic = false;
        // Rigidbodies that start kinematic stay frozen until this call switches them to dynamic
        // simulation.
        if (initRigidbodys.Length > 0)
        {
            for (int i = 0; i < initRigidbodys.Length; i++)
            {
                initRigidbodys[i].isKinematic = false;
            }
        }
    }

    /// <summary>
    /// 墨水使用更新
    /// </summary>
    /// <param name="inkLength"></param>
    public void UsedInk(float inkLength) {
        // Forwards the ink length used to LevelManager; the useInkLenght field is not changed
        // here.
        LevelMng.UpdateInk(inkLength);
    }
    public int GetInk()
    {
        return LevelMng.GetInk();
    }
}
