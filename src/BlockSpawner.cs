/*
 * Builds obstacle groups at an x position derived from the ball and returns the spawned objects as
 * a list. Spawn computes that x and sends it to one of four generators. Each generator uses
 * GetBool checks to pick a layout, instantiates prefabs under this spawner through Create, and
 * sizes them from the ball collider's radius and GameFacade.Instance.ScreenSize.y. Start must run
 * before Spawn, because it caches the ball and its collider. GetStageDifficulity is static and
 * stands apart: it builds a per-stage list by passing two arrays to PutValues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BlockSpawner : MonoBehaviour
{
    private Transform ball;

    [SerializeField] private GameObject squarePrefab;
    [SerializeField] private GameObject dangerPrefab;
    [SerializeField] private GameObject translatePrefab;

    private CircleCollider2D ballCollider;
    /// <summary>
    /// Every generator multiplies the prefab renderer's width by widTimes and divides its height by
    /// heightTimes, then scales the result by 0.3 and by the block height. With 3.5 for both, a 1×1
    /// sprite and height 4 give a block about 1.05 × 1.14.
    /// </summary>
    public float widTimes = 3.5f;
    public float heightTimes= 3.5f;
    void Start()
    {
        // Reads the ball once, and Spawn relies on this cached transform and collider. Until Start
        // has run, both fields are unset.
        ball = ChallengeHitHead.Instance.ball;
        ballCollider = ball.GetComponent<CircleCollider2D>();
    }

    void Update()
    {
    }
    
    /// <summary>
    /// The prefab is parented to this spawner and then placed at a world position, so the spawner's
    /// own offset does not shift it.
    /// </summary>
    private GameObject Create(GameObject prefab, Vector3 position)
    {
        var block = Instantiate(prefab, transform);
        block.transform.position = position;
        return block;
    }

    /// <summary>
    /// Difficulty 0 returns null, so callers must check the result before using it. Any value
    /// outside 0–4, negatives included, goes to the default branch.
    /// </summary>
    public List<GameObject> Spawn(int difficulty, bool inLeft)
    {
        switch (difficulty)
        {
            case 0:
                return null;
            case 1:
                float ratio = 0.42f;
                // Mixes 42% of the ball's x with 58% of a side edge, which is +3 when inLeft is
                // false and -3 when it is true. Ball x 1 with inLeft false gives 0.42 + 1.74 =
                // 2.16.
                float posX = ratio * ball.transform.position.x + (1 - ratio) * (!inLeft ? 3f : -3f);
                return GenerateBlocksFor1(posX, inLeft);
            case 2:
                // Takes the midpoint of the ball's x and the edge: ball x 1 with inLeft false
                // gives (1 + 3) / 2 = 2. Cases 3 and 4 use the same formula.
                posX = (ball.transform.position.x + (!inLeft ? 3f : -3f)) / 2;
                return GenerateBlocksFor2(posX, inLeft);
            case 3:
                posX = (ball.transform.position.x + (!inLeft ? 3f : -3f)) / 2;
                return GenerateBlocksFor3(posX, inLeft);
            case 4:
                posX = (ball.transform.position.x + (!inLeft ? 3f : -3f)) / 2;
                return GenerateBlocksFor4(posX, inLeft);
            default:
                ratio = 1f / 3f;
                // Two thirds ball and one third edge, so the blocks sit nearer the ball. Ball x 1
                // with inLeft true gives 0.667 - 1 = -0.333.
                posX = (1 - ratio) * ball.transform.position.x + ratio * (!inLeft ? 3f : -3f);
                // The chained checks try layout 4, then 3, then 2, and fall back to layout 1 when
                // all three fail.
                if (MyExtension.GetBool(0.5f))
                    return GenerateBlocksFor4(posX, inLeft);
                if (MyExtension.GetBool(0.5f))
                    return GenerateBlocksFor3(posX, inLeft);
                if (MyExtension.GetBool(0.5f))
                    return GenerateBlocksFor2(posX, inLeft);
                return GenerateBlocksFor1(posX, inLeft);
        }
    }

    /// <summary>
    /// Makes only plain square blocks: one block above centre, one block below centre, or a
    /// top-and-bottom pair with a gap between them.
    /// </summary>
    private List<GameObject> GenerateBlocksFor1(float posX, bool inLeft)
    {
        var blocks = new List<GameObject>();
        if (MyExtension.GetBool(0.5f))
        {
            // The height is a random 3.5 to 5.5, capped at ScreenSize.y minus 2. The centre is
            // raised by a fifth of it, so height 5 puts the centre at y = 1.
            float height = Mathf.Min(Random.Range(3.5f, 5.5f), GameFacade.Instance.ScreenSize.y - 2f);
            Debug.Log("Y坐标-1-1："+Random.Range(3.5f, 5.5f)+"--"+(GameFacade.Instance.ScreenSize.y - 2f)+"---"+height);
            float posY = height * 0.2f;
            var block = Create(squarePrefab, new Vector3(posX, posY, 0));
            var size = block.GetComponent<SpriteRenderer>().size;
            size = new Vector2(size.x*widTimes,size.y/ heightTimes);
            // Renderer and collider get the same size, so the hit area matches what is drawn.
            block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * size.x, height * size.y);
            block.GetComponent<BoxCollider2D>().size = new Vector2(0.3f * size.x, height * size.y);
            blocks.Add(block);
        }
        else
        {
            if (MyExtension.GetBool(0.5f))
            {
                float height = Mathf.Min(Random.Range(3.5f, 5.5f), GameFacade.Instance.ScreenSize.y - 2f);
                Debug.Log("Y坐标-1-2："+Random.Range(3.5f, 5.5f)+"--"+(GameFacade.Instance.ScreenSize.y - 2f)+"---"+height);

                // The centre is lowered by 5% of the height, so height 4 puts it at y = -0.2.
                float posY = height * 0.05f;
                var block = Create(squarePrefab, new Vector3(posX, -posY, 0));
                var size = block.GetComponent<SpriteRenderer>().size;
                size = new Vector2(size.x*widTimes,size.y/ heightTimes);
                block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * size.x, height * size.y);
                block.GetComponent<BoxCollider2D>().size = new Vector2(0.3f * size.x, height * size.y);
                blocks.Add(block);
            }
            else
            {
                //上下对称
                var dir = MyExtension.GetBool(0.5f);
                // offset moves both blocks of the pair up or down by the same amount. This shifts
                // the gap off centre by one to three ball radii.
                float offset = Random.Range(ballCollider.radius, ballCollider.radius * 3f);
                Debug.Log("Y坐标-1-3："+ballCollider.radius+"--"+(ballCollider.radius * 3f)+"----"+offset);

                // Example: radius 0.25, offset 0.5 and ScreenSize.y 10 give height min(3.5, 6.5) =
                // 3.5 and posY 3.3. With dir false, the top block centres at 3.8 and the mirrored
                // bottom block at -2.8.
                float height = Mathf.Min(3.5f, GameFacade.Instance.ScreenSize.y - 3f - offset);
                float posY = height - 0.2f;
                var block = Create(squarePrefab, new Vector3(posX, posY + (!dir ? offset : -offset), 0f));
                var size = block.GetComponent<SpriteRenderer>().size;
                size = new Vector2(size.x*widTimes,size.y/ heightTimes);
                block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * size.x, height * size.y);
                block.GetComponent<BoxCollider2D>().size = new Vector2(0.3f * size.x, height * size.y);
                blocks.Add(block);
                // The lower block's height is recomputed from five ball radii. Its position still
                // mirrors the upper block's posY.
                height = Mathf.Min(3.5f, GameFacade.Instance.ScreenSize.y  - ballCollider.radius*5f);
                block = Create(squarePrefab, new Vector3(posX, -posY + (!dir ? offset : -offset), 0));
                var asize = block.GetComponent<SpriteRenderer>().size;
                asize = new Vector2(asize.x*widTimes,asize.y/ heightTimes);
                Debug.Log("高度：："+asize+"---"+size);
                block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * asize.x, height * asize.y);
                block.GetComponent<BoxCollider2D>().size = new Vector2(0.3f * asize.x, height * asize.y);
                blocks.Add(block);
            }
        }

        return blocks;
    }

    /// <summary>
    /// Mixes plain and danger blocks or uses a moving block. The layouts are: square above with
    /// danger below, danger above with square below, a single danger block at y = 1, or a translate
    /// block travelling between y = 4 and y = -4.
    /// </summary>
    private List<GameObject> GenerateBlocksFor2(float posX, bool inLeft)
    {
        var blocks = new List<GameObject>();
        if (MyExtension.GetBool(0.5f))
        {
            var dir = MyExtension.GetBool(0.5f);
            float offset = Random.Range(ballCollider.radius, ballCollider.radius * 3f);
            Debug.Log("Y坐标-2-1："+ballCollider.radius+"--"+(ballCollider.radius * 3f)+"---"+offset);

            float height = Mathf.Min(2.5f, GameFacade.Instance.ScreenSize.y - 3f - offset);
            float posY = height + 0.3f;
            var block = Create(squarePrefab, new Vector3(posX, posY + (!dir ? offset : -offset), 0f));
            var size = block.GetComponent<SpriteRenderer>().size;
            size = new Vector2(size.x*widTimes,size.y/ heightTimes*1.5f);
            block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * size.x, height * size.y);
            block.GetComponent<BoxCollider2D>().size = new Vector2(0.3f * size.x, height * size.y);
            blocks.Add(block);
            height = Mathf.Min(3.5f, GameFacade.Instance.ScreenSize.y  - ballCollider.radius*5f);
            block = Create(dangerPrefab, new Vector3(posX, -posY + (!dir ? offset : -offset), 0));
            var asize = block.GetComponent<SpriteRenderer>().size;
            asize = new Vector2(asize.x*widTimes,asize.y/ heightTimes*2);
            block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * asize.x, height * asize.y);
            // Danger prefabs need a child at index 0 with a BoxCollider2D and a SpriteRenderer.
            // That child is made 0.05 larger than the block's renderer in each axis, so its
            // outline and hit area reach slightly past the drawn block.
            block.transform.GetChild(0).GetComponent<BoxCollider2D>().size =  new Vector2(0.3f * asize.x+0.05f, height * asize.y+0.05f);
            block.transform.GetChild(0).GetComponent<SpriteRenderer>().size =  new Vector2(0.3f * asize.x+0.05f, height * asize.y+0.05f);

            blocks.Add(block);
        }
        else
        {
            if (MyExtension.GetBool(0.5f))
            {
                var dir = MyExtension.GetBool(0.5f);
                float offset = Random.Range(ballCollider.radius, ballCollider.radius * 3f);
                float height = Mathf.Min(3.5f, GameFacade.Instance.ScreenSize.y - 3f - offset);
                Debug.Log("Y坐标-2-2："+offset+"--"+height);
                float posY = height + 0.2f;
                var block = Create(dangerPrefab, new Vector3(posX, posY + (!dir ? offset : -offset), 0f));
                var size = block.GetComponent<SpriteRenderer>().size;
                size = new Vector2(size.x*widTimes,size.y/ heightTimes*2);
                block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * size.x, height * size.y);
                block.transform.GetChild(0).GetComponent<BoxCollider2D>().size =  new Vector2(0.3f * size.x+0.05f, height * size.y+0.05f);
                block.transform.GetChild(0).GetComponent<SpriteRenderer>().size =  new Vector2(0.3f * size.x+0.05f, height * size.y+0.05f);

                blocks.Add(block);
                height = Mathf.Min(3.5f, GameFacade.Instance.ScreenSize.y  - ballCollider.radius*5f);
                block = Create(squarePrefab, new Vector3(posX, -posY + (!dir ? offset : -offset), 0));
                var asize = block.GetComponent<SpriteRenderer>().size;
                asize = new Vector2(asize.x*widTimes,asize.y/ heightTimes*1.5f);
                block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * asize.x, height * asize.y);
                block.GetComponent<BoxCollider2D>().size = new Vector2(0.3f * asize.x, height * asize.y);
                blocks.Add(block);
            }
            else
            {
                if (MyExtension.GetBool(0.5f))
                {
                    var block = Create(dangerPrefab, new Vector3(posX, 1f, 0f));
                    Debug.Log("Y坐标-2-3："+1+"--"+1);
                    var size = block.GetComponent<SpriteRenderer>().size;
                    size = new Vector2(size.x*widTimes,size.y/ heightTimes*2);
                    // Uses a fixed height factor of 3, so this block ignores the ball radius and
                    // the screen size.
                    block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * size.x, 3f * size.y);
                    block.transform.GetChild(0).GetComponent<BoxCollider2D>().size =  new Vector2(0.3f * size.x+0.05f, 3f * size.y+0.05f);
                    block.transform.GetChild(0).GetComponent<SpriteRenderer>().size =  new Vector2(0.3f * size.x+0.05f, 3f * size.y+0.05f);

                    blocks.Add(block);
                }
                else
                {
                    // Translate blocks are sized through localScale rather than renderer size.
                    // targetPos and speed are set straight after instantiation, so they are
                    // already in place when PhysicsAnim's Start reads them.
                    PhysicsAnim block = Create(translatePrefab, new Vector3(posX, 4f, 0f)).GetComponent<PhysicsAnim>();
                    block.transform.localScale = new Vector3(0.21f,2f , 1);
                    block.targetPos = new Vector3(posX, -4f, 0f);
                    block.speed = 2.5f;
                    blocks.Add(block.gameObject);
                }
            }
        }

        return blocks;
    }

    /// <summary>
    /// Makes either two danger blocks above and below an offset gap, or one translate block
    /// starting at y = -4 and heading for y = 4.
    /// </summary>
    private List<GameObject> GenerateBlocksFor3(float posX, bool inLeft)
    {
        var blocks = new List<GameObject>();
        if (MyExtension.GetBool(0.5f))
        {
            var dir = MyExtension.GetBool(0.5f);
            float offset2 = Random.Range(ballCollider.radius, ballCollider.radius * 3f);
            Debug.Log("Y坐标-3-1："+offset2+"--"+offset2);

            float height = Mathf.Min(3.5f, GameFacade.Instance.ScreenSize.y - 3f - offset2);
            float posY = height + 0.2f;
            var block = Create(dangerPrefab, new Vector3(posX, posY + (!dir ? offset2 : -offset2), 0f));
            var size = block.GetComponent<SpriteRenderer>().size;
            size = new Vector2(size.x*widTimes,size.y/ heightTimes*2);
            block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * size.x, height * size.y);
            block.transform.GetChild(0).GetComponent<BoxCollider2D>().size =  new Vector2(0.3f * size.x+0.05f, height * size.y+0.05f);
            block.transform.GetChild(0).GetComponent<SpriteRenderer>().size =  new Vector2(0.3f * size.x+0.05f, height * size.y+0.05f);

            blocks.Add(block);
            height = Mathf.Min(3.5f, GameFacade.Instance.ScreenSize.y - ballCollider.radius*5f);
            block = Create(dangerPrefab, new Vector3(posX, -posY + (!dir ? offset2 : -offset2), 0));
            var asize = block.GetComponent<SpriteRenderer>().size;
            asize = new Vector2(asize.x*widTimes,asize.y/ heightTimes*2);
            block.GetComponent<SpriteRenderer>().size = new Vector2(0.3f * asize.x, height * asize.y);
            block.transform.GetChild(0).GetComponent<BoxCollider2D>().size =  new Vector2(0.3f * asize.x+0.05f, height * asize.y+0.05f);
            block.transform.GetChild(0).GetComponent<SpriteRenderer>().size =  new Vector2(0.3f * asize.x+0.05f, height * asize.y+0.05f);

            blocks.Add(block);
        }
        else
        {
            PhysicsAnim block = Create(translatePrefab, new Vector3(posX, -4f, 0f)).GetComponent<PhysicsAnim>();
            block.transform.localScale = new Vector3(0.21f,2f , 1);
            block.targetPos = new Vector3(posX, 4f, 0f);
            block.speed = 2.5f;
            blocks.Add(block.gameObject);
        }
        return blocks;
    }

    //双移动
    private List<GameObject> GenerateBlocksFor4(float posX, bool inLeft)
    {
        // Two translate blocks close in from both ends: the upper one swings between y = 4 and
        // 1.05, the lower one between -4 and -1.05. At their closest, their centres are 2.1 apart.
        var blocks = new List<GameObject>();
        PhysicsAnim block = Create(translatePrefab, new Vector3(posX, 4f, 0f)).GetComponent<PhysicsAnim>();
        block.transform.localScale = new Vector3(0.21f,2f , 1);
        block.targetPos = new Vector3(posX, 1.05f, 0f);
        block.speed = 2.5f;
        blocks.Add(block.gameObject);
        block = Create(translatePrefab, new Vector3(posX, -4f, 0f)).GetComponent<PhysicsAnim>();
        block.transform.localScale = new Vector3(0.21f,2f , 1);
        block.targetPos = new Vector3(posX, -1.05f, 0f);
        block.speed = 2.5f;
        blocks.Add(block.gameObject);
        return blocks;
    }

    //方块参数
    // {difficulty, weight}
    public static List<int> GetStageDifficulity(int stage)
    {
        // Starts as ten zeros, then PutValues receives the pair of arrays chosen by stage. Any
        // stage outside 1 to 6 uses the default pair.
        var result = new List<int>(new int[10]);
        switch (stage)
        {
            case 1:
                result.PutValues(new[] {0, 1, 2,3}, new[] {1, 1,2});
                break;
            case 2:
                result.PutValues(new[] {0}, new[] {1, 1, 1, 2, 2,3});
                break;
            case 3:
                result.PutValues(new[] {0}, new[] {1, 1, 2, 2, 2, 3, 3,4});
                break;
            case 4:
                result.PutValues(new[] {0, 1,2}, new[] {3, 3,3});
                break;
            case 5:
                result.PutValues(new[] {0, 1,2}, new[] {3, 3, 3, 4,4});
                break;
            case 6:
                result.PutValues(new[] {0, 1,2}, new[] {3, 3, 4, 4,4,4});
                break;
            default:
                result.PutValues(new[] {0, 1}, new[] {2, 2, 2, 2, 3, 3, 5, 5});
                break;
        }

        return result;
    }

}
