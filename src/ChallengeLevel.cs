/*
 * Sets up a challenge level when it is created. It finds the LevelManager on the "Scripts" object,
 * switches it to challenge mode with drawing allowed, and applies the selected ink colour and ball
 * skin. Falldown levels also run a camera intro; when it finishes, it enables the level's line
 * physics, the ball and the camera follow. OnDestroy stops that tween and returns the camera to
 * its default position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ChallengeLevel : MonoBehaviour 
{
   [HideInInspector] public LevelManager LevelMng;
    public ChallengeType challengeType;
	public Rigidbody2D ball;

    // 记录生成线段的刚体；
    public List<Rigidbody2D> lineRigidList = new List<Rigidbody2D>();
    public ParticleSystem starPs;
    public Color inkColor = Color.black;
    public Rigidbody2D[] initRigidbodys;
    public Transform[] continuePoints;
    [HideInInspector]public Vector3 camPos;
    SpriteRenderer ballSprite;
    public bool isDrawLimit = false;
    public int drawTimes;
    Tweener camTweener;

    void Awake()
    {
        LevelMng = GameObject.Find("Scripts").GetComponent<LevelManager>();
        LevelMng.gameModel = GameModel.challenge;
        LevelMng.isEnableDrawLine = true;
        LevelMng.isPassLevel = false;
        LevelMng.challengeType = challengeType;

        inkColor = LevelMng.inkSkinObjs[LevelMng.inkIndex];

        if (ball!=null)
        {
            LevelMng.ballRenderer = ballSprite= ball.GetComponent<SpriteRenderer>();
            LevelMng.SetBallSkin(ballSprite);
        }

        if(challengeType == ChallengeType.falldown)
        {
            camPos = new Vector3(0, 0,- 20);
            StartCoroutine(FalldownCamAim());
        }

    }

    void Start () 
	{
	}
	
	void Update ()
	{

	}

    /// <summary>
    /// Makes the ball dynamic and enables ScreenActiveObj on each initial rigidbody, which must
    /// carry one; without a ball nothing is changed.
    /// </summary>
    public void EnableBallPhysics()
    {
        if (ball == null)
        {
            return;
        }

        if (ball.isKinematic == true)
        {
            ball.isKinematic = false;
        }

        if (initRigidbodys.Length > 0)
        {
            for (int i = 0; i < initRigidbodys.Length; i++)
            {
                initRigidbodys[i].GetComponent<ScreenActiveObj>().enabled = true;
            }
        }
    }

    /// <summary>
    /// The panel flag adds 3.5 s once and is then cleared. With it, the 5 s tween starts 5 s after
    /// Awake and ends at 10 s; without it, the tween starts at 1.5 s and ends at 6.5 s.
    /// </summary>
    IEnumerator FalldownCamAim()
    {
        Debug.Log("*************");
        if (LevelMng.GameFCD.chlgPlayPanel.isPlayFalldownUIAnim)
        {
            LevelMng.GameFCD.chlgPlayPanel.isPlayFalldownUIAnim = false;
          yield return   new WaitForSeconds(3.5f);
        }

        yield return new WaitForSeconds(1.5f);
        Debug.Log("*************");
        camTweener = GameFacade.Instance.mainCamera.transform.DOMove(camPos, 5f,false).SetEase(Ease.InOutCubic).OnComplete(() =>
        {
            Debug.Log("……………………………………………………");
            this.enabled = true;
            LevelMng.currentLevelObj.GetComponent<ChallengePhysicsLine>().enabled = true;
            ball.GetComponent<NormalBall>().enabled = true;
            ball.GetComponent<CameraFollow>().enabled = true;
        });
    }

    void OnDestroy()
    {
        Debug.Log("恢复相机位置");
        // Killing the tween keeps its OnComplete from enabling components on a level that is being
        // destroyed.
        if (camTweener!=null)
        {
            camTweener.Kill();
        }

       if( GameFacade.Instance.mainCamera.gameObject != null)
        GameFacade.Instance.mainCamera.transform.position = new Vector3(0, 0, -20);
    }

}
