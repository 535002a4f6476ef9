/*
 * Spawns challenge figures from offscreen. Start places the first prefab at a fixed spot. Each
 * Spawn call picks a prefab, starts it past the screen edge on the side chosen by InLeft and
 * slides it to a fixed x on that side. TurnDirection flips the side for the next Spawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spawner : MonoBehaviour
{
    // Object to clone
    public Transform original;

    public ChallengeItem[] spawners;

    private ChallengeItem.DirectionType direction;

    private bool inleft;
    public bool InLeft
    {
        get
        {
            return inleft;
        }

        private set
        {
            inleft = value;
        }
    }

    private int currentIndex = -1;

    void Start()
    {
        GameStart();
    }

    void Update()
    {

    }

    public void TurnDirection()
    {
        InLeft = !InLeft;
    }

    public void Spawn()
    {

        if (InLeft == true)
        {
            direction = ChallengeItem.DirectionType.Left;
        }
        else
        {
            direction = ChallengeItem.DirectionType.Right;
        }

        // With InLeft false the figure starts at ScreenSize.x + 5 and targets 2.45; with InLeft
        // true both values are mirrored.
        float x = InLeft == false ? GameFacade.Instance.ScreenSize.x + 5.0f : -GameFacade.Instance.ScreenSize.x - 5.0f;
        float targetX = InLeft == false ? 2.45f : -2.45f;

        float posY;

        // Start already sets currentIndex to 0, so index 0 at y = -2 applies only if Spawn runs
        // before Start. Later spawns take a random height between -0.5 and 0.1 of ScreenSize.y,
        // for example -2.5 to 0.5 when it is 5.
        if (currentIndex >= 0)
        {

            currentIndex = MyExtension.GenerateRandom(spawners, currentIndex);

            posY = Random.Range(GameFacade.Instance.ScreenSize.y * -0.5f, GameFacade.Instance.ScreenSize.y * 0.1f);

        }
        else
        {
            currentIndex = 0;

            posY = -2;

        }

        

        ChallengeItem part = spawners[currentIndex];

        ChallengeItem newPart = Instantiate(part, original);
        
        newPart.InitPosition(direction, new Vector3(x, posY, 0), new Vector3(targetX, posY, 0));

        newPart.Show();
        
    }

    private void GameStart()
    {
        currentIndex = 0;

        ChallengeItem part = spawners[0];

        ChallengeItem newPart = Instantiate(part, original);

        // direction still holds its default value here, because Spawn hasn't set it yet.
        newPart.InitPosition(direction, new Vector3(7.75f, -1.63f, 0), new Vector3(2.19f, -1.63f, 0));

        newPart.Show();
    }
}
