/*
 * DrawLine: the line drawing shared by normal levels and challenge levels. LevelManager.LoadLevel
 * puts one on each normal level; ChallengePhysicsLine derives from it for challenge levels.
 *
 * While LevelManager.isEnableDrawLine is true, the level isn't passed and CanStartLine() answers
 * true, a mouse press starts a line at the pressed world point; dragging adds a point whenever the
 * mouse has moved minPointDistance and hands the segment's length to SpendInk, which answers false
 * once the ink is gone (the line then ends); the release ends the line. A line is a child "Line"
 * with a LineRenderer, an EdgeCollider2D and a Rigidbody2D that is kinematic while drawing. A line
 * of fewer than two points is removed; a finished one goes to OnLineFinished. The hooks (InkColor,
 * CanStartLine, SpendInk, OnLineFinished) serve a normal level here: ink or draw times, then
 * Level.lineRigidList, Level.EnableBallPhysics and PlayPanel's draw-times display.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawLine : MonoBehaviour
{
    public float lineWidth = 0.1f;
    public float minPointDistance = 0.1f;
    public float inkPerUnit = 5f;                   // 每单位线长消耗的墨水（共100）

    protected LevelManager LevelMng;
    private Level level;

    private GameObject lineObj;
    private LineRenderer lineRenderer;
    private EdgeCollider2D edgeCollider;
    private Rigidbody2D lineBody;
    private List<Vector2> points = new List<Vector2>();

    protected virtual void Awake()
    {
        LevelMng = GameObject.Find("Scripts").GetComponent<LevelManager>();
        level = GetComponent<Level>();
    }

    protected virtual void Update()
    {
        if (!LevelMng.isEnableDrawLine || LevelMng.isPassLevel)
        {
            if (lineObj != null)
            {
                FinishLine();
            }
            return;
        }
        if (Input.GetMouseButtonDown(0) && lineObj == null && CanStartLine())
        {
            StartLine(MouseWorldPoint());
        }
        else if (lineObj != null && Input.GetMouseButton(0))
        {
            Vector2 point = MouseWorldPoint();
            float length = Vector2.Distance(point, points[points.Count - 1]);
            if (length >= minPointDistance)
            {
                AddPoint(point);
                if (!SpendInk(length))
                {
                    FinishLine();
                }
            }
        }
        if (lineObj != null && Input.GetMouseButtonUp(0))
        {
            FinishLine();
        }
    }

    Vector2 MouseWorldPoint()
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return new Vector2(world.x, world.y);
    }

    void StartLine(Vector2 point)
    {
        lineObj = new GameObject("Line");
        lineObj.transform.SetParent(transform, false);
        lineObj.transform.position = point;
        lineRenderer = lineObj.AddComponent<LineRenderer>();
        lineRenderer.useWorldSpace = false;
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.startWidth = lineRenderer.endWidth = lineWidth;
        lineRenderer.startColor = lineRenderer.endColor = InkColor;
        edgeCollider = lineObj.AddComponent<EdgeCollider2D>();
        lineBody = lineObj.AddComponent<Rigidbody2D>();
        lineBody.isKinematic = true;
        points.Clear();
        AddPoint(point);
    }

    void AddPoint(Vector2 point)
    {
        points.Add(point);
        Vector2 origin = lineObj.transform.position;
        Vector2[] localPoints = new Vector2[points.Count];
        for (int i = 0; i < points.Count; i++)
        {
            localPoints[i] = points[i] - origin;
        }
        lineRenderer.positionCount = points.Count;
        lineRenderer.SetPosition(points.Count - 1, localPoints[points.Count - 1]);
        if (points.Count > 1)
        {
            edgeCollider.points = localPoints;
        }
    }

    void FinishLine()
    {
        GameObject line = lineObj;
        lineObj = null;
        if (points.Count < 2)
        {
            Destroy(line);
            return;
        }
        lineBody.isKinematic = false;
        OnLineFinished(lineBody);
    }

    #region 可重写项
    protected virtual Color InkColor
    {
        get { return level.inkColor; }
    }

    protected virtual bool CanStartLine()
    {
        if (LevelMng.isDrawLimit)
        {
            return LevelMng.drawTimes > 0;
        }
        return level.GetInk() > 0;
    }

    protected virtual bool SpendInk(float length)
    {
        if (LevelMng.isDrawLimit)
        {
            return true;
        }
        level.UsedInk(length * inkPerUnit);
        return level.GetInk() > 0;
    }

    protected virtual void OnLineFinished(Rigidbody2D line)
    {
        level.lineRigidList.Add(line);
        if (level.lineRigidList.Count == 1)
        {
            level.EnableBallPhysics();
        }
        if (LevelMng.isDrawLimit)
        {
            LevelMng.drawTimes--;
            GameFacade.Instance.playPanel.UpdateDrawTimes();
            if (LevelMng.drawTimes == 0)
            {
                GameFacade.Instance.playPanel.DisplayDrawLimitTip();
            }
        }
    }
    #endregion
}
