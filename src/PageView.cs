/*
 * The level pages' view: pages lie 1300 apart along x under content (as LevelSelectManager lays
 * them out). pageTo slides content to a page and reports a change of page to LevelSelectManager.
 */
using DG.Tweening;
using UnityEngine;

public class PageView : MonoBehaviour
{
    public Transform content;
    int curPage;

    public void pageTo(int index)
    {
        content.DOLocalMoveX(-index * 1300f, 0.3f).SetEase(Ease.InOutSine);
        if (index != curPage)
        {
            int prePage = curPage;
            curPage = index;
            LevelSelectManager.Instance.OnPageChange(curPage, prePage);
        }
    }
}
