/*
 * NormalBall: the ball's behaviour. Touching (trigger or collision) an object tagged "Finish" passes
 * the level once: LevelManager.isPassLevel is set and drawing is turned off. In normal mode the screen
 * darkens and after 0.5 s the PlayPanel gives way to the PassPanel, which gets PassLevel(ink left).
 * In challenge mode the level's starPs plays and ChlgPlayPanel.PassLevel is called; touching one of
 * ChallengeLevel.continuePoints records its position as ChlgPlayPanel.continuePoint.
 */
using DG.Tweening;
using UnityEngine;

public class NormalBall : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        Reach(other.gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Reach(collision.gameObject);
    }

    void Reach(GameObject other)
    {
        LevelManager levelMng = LevelManager.Instance;
        GameFacade gameFcd = GameFacade.Instance;
        if (levelMng.gameModel == GameModel.challenge)
        {
            ChallengeLevel challengeLevel = levelMng.currentLevelObj.GetComponent<ChallengeLevel>();
            if (System.Array.IndexOf(challengeLevel.continuePoints, other.transform) >= 0)
            {
                gameFcd.chlgPlayPanel.continuePoint = other.transform.position;
            }
        }
        if (other.tag != "Finish" || levelMng.isPassLevel)
        {
            return;
        }
        levelMng.isPassLevel = true;
        levelMng.isEnableDrawLine = false;
        if (levelMng.gameModel == GameModel.challenge)
        {
            levelMng.currentLevelObj.GetComponent<ChallengeLevel>().starPs.Play();
            gameFcd.chlgPlayPanel.PassLevel();
            return;
        }
        int ink = levelMng.GetInk();
        gameFcd.ScreenDarken();
        int i = 0;
        DOTween.To(() => i, x => i = x, 1, 0.5f).OnComplete(() =>
        {
            gameFcd.UIMng.PopPanel();
            gameFcd.UIMng.PushPanel(UIPanelType.PassPanel);
            gameFcd.passPanel.PassLevel(ink);
        });
    }
}
