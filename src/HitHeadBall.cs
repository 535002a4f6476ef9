/*
 * Moves the challenge ball. A tap that isn't over UI starts the round on the first press. Each
 * such tap pushes the ball up and sideways for about 0.1 s, toward the side given by the Spawner's
 * InLeft, and then gravity takes over. The ball wraps from one screen edge to the other, with its
 * trail hidden during the jump. Collisions report figure-part hits through ChallengeHitHead's
 * dispatcher, track floor contact and end the round on the red box; state is shared through
 * ChallengeHitHead's flags and the play panel's isStarted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HitHeadBall : MonoBehaviour 
{

	public Spawner spawner;
    public TrailRenderer ballTrail;
    private Rigidbody2D rigid;
    private CircleCollider2D ballCollider;

    GameFacade gamefacade;
    public GameFacade GameFCD
    {
        get
        {
            if (gamefacade == null)
            {
                gamefacade = GameFacade.Instance;
            }

            return gamefacade;
        }

    }

    public float x = 3.5f;
    public float y = 10;

	bool isPointOnUI = false;
    bool isBallMoving = false;

    bool isBallTowardsUp = false;

    public bool InLeft = false;

    private float ballMoveTimer = 0;

    ChallengeHitHead challengeHitHead;

    public GameObject guideObj;

    private Vector3 ballPosition;
    public float z = 0;

    void Awake()
    {
        rigid = gameObject.GetComponent<Rigidbody2D>();
        ballCollider = gameObject.GetComponent<CircleCollider2D>();
        spawner = transform.parent.GetComponent<Spawner>();
        challengeHitHead = transform.parent.GetComponent<ChallengeHitHead>();
    }

	void Start () 
	{
	}

	void Update () 
	{
        bool isMoveUp = false;
        Vector2 v = rigid.velocity;
        ballPosition = transform.position;
        // IsPointInUI stores its result in isPointOnUI rather than returning it, so it must run
        // before that field is read.
        if (Input.GetMouseButtonDown(0) && challengeHitHead.isTimeOut == false)
        {
            IsPointInUI();

            if (isPointOnUI == false)
            {
                if (GameFCD.chlgPlayPanel.isStarted == false)
                {
                    GameFCD.chlgPlayPanel.isStarted = true;

                    if (rigid.isKinematic == true)
                    {
                        rigid.isKinematic = false;
                    }

                    if (guideObj != null)
                    {
                        guideObj.SetActive(false);
                    }
                }

                // Each accepted tap re-arms the push, but a tap during a running push doesn't
                // lengthen it, because ballMoveTimer keeps counting toward 0.1 s.
                isBallMoving = true;
                isBallTowardsUp = true;

            }
        }

        if (GameFCD.chlgPlayPanel.isStarted == true)
        {
            // During the push the velocity is overwritten every frame; with x 3.5 and y 10 it is
            // (3.5, 10) when spawner.InLeft is false and (-3.5, 10) when it is true.
            if (ballMoveTimer < 0.1f && isBallTowardsUp)
            {
                ballMoveTimer += Time.deltaTime;
                v = new Vector3(spawner.InLeft == false ? x : -x, y, z);
                rigid.velocity = v;
            }
            else
            {
                if (isBallMoving == true)
                {
                    // The first frame after the push resets the sideways speed but keeps the
                    // vertical speed, so the ball arcs under gravity from there.
                    if (isBallTowardsUp == true)
                    {
                        isBallTowardsUp = false;
                        v.x = spawner.InLeft == false ? x : -x;
                        rigid.velocity = v;
                    }

                    ballMoveTimer = 0;
                }
            }

            // Adding the radius lets the ball leave view fully before it jumps. Only a ball still
            // moving outward wraps, and it lands exactly on ±offset, so it isn't wrapped again
            // next frame. Example: ScreenSize.x 3 and radius 0.25 give offset 3.25, so at x -3.3
            // moving left the ball is moved to 3.25.
            float offset = GameFCD.ScreenSize.x + ballCollider.radius;

            if (ballPosition.x < -offset)
            {
                if (v.x < 0)
                {
                    ballPosition.x = offset;
                    isMoveUp = true;
                }
            }
            else if (ballPosition.x > offset)
            {
                if (v.x > 0)
                {
                    ballPosition.x = -offset;
                    isMoveUp = true;
                }
            }

            if (isMoveUp == true)
            {
                rigid.MovePosition(ballPosition);
                if (ballTrail != null)
                {
                    // A zero trail time keeps the trail from streaking across the screen during the
                    // jump; TrailTurn restores 0.3 s after the crossing.
                    ballTrail.time = 0;
                    StartCoroutine(TrailTurn(ballTrail,0.3f,ballPosition));
                }
            }
        }
	}

    IEnumerator TrailTurn(TrailRenderer trail, float time,Vector3 pos)
    {
        // Notes the ball's side of x = 0 before MovePosition applies at the next physics step,
        // then polls at each frame's end until the side changes; it keeps looping until that
        // happens.
        var isAreive = transform.position.x > 0? true : false;
        var isAraive2 = isAreive;
        while (true)
        {
            isAraive2 = transform.position.x > 0 ? true : false;
            if (isAraive2 != isAreive)
            {
                trail.time = time;
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void IsPointInUI()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) 
            {
                isPointOnUI = false;
            }
            else
            {
                isPointOnUI = true;
            }
        }
        else if (!EventSystem.current.IsPointerOverGameObject())
        {
            isPointOnUI = false;
        }
        else
        {
            isPointOnUI = true;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (challengeHitHead.isFinish == false)
        {
            // AleadyHit lets each ChallengeItem call Pass and dispatch "touch_obstacle" only once,
            // even when several of its parts are struck.
            if (collision.collider.name.Contains("point"))
            {
                Obstacle obstacle = collision.transform.GetComponent<Obstacle>();

                if (null != obstacle.challengeItem && obstacle.challengeItem.AleadyHit == false)
                {
                    obstacle.challengeItem.AleadyHit = true;
                    obstacle.challengeMan.Pass();

                    ChallengeHitHead.EventDispatcher.DispatchEventWith<ChallengeItem, Part>("touch_obstacle", obstacle.challengeItem, obstacle.part);
                }

                challengeHitHead.isOnFloor = false;
            }
            else if (collision.collider.tag == "Floor")
            {
                challengeHitHead.isOnFloor = true;
            }
        }

        if (collision.collider.name == "RedBox" && challengeHitHead.isFinish == false)
        {

            // isFinish is set before GameOver so later RedBox contacts don't end the round a
            // second time.
            challengeHitHead.isFinish = true;

            challengeHitHead.GameOver(false);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        challengeHitHead.isOnFloor = false;
    }

}
