/*
 * The shop screen, run as one panel on UIManager's stack. Awake finds the back button and coin
 * text under "Top" and wires the button. OnEnter writes GameFacade's coin count into the text and
 * shows the panel, and OnExit hides it. The back button plays the button sound and pops the top
 * panel off UIManager's stack. If the play panel is still active and a level object exists, it
 * shows that level object again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : BasePanel
{
    private UIManager uiManager;
    public UIManager UIMng
    {
        get
        {
            // The manager is looked up on first use and then kept; UIManager.Instance builds the
            // manager itself if none exists yet.
            if (uiManager == null)
            {
                uiManager = UIManager.Instance;
            }
            return uiManager;
        }
    }

    private GameFacade gameFcd;
    public GameFacade GameFCD
    {
        get
        {
            if (gameFcd == null)
            {
                gameFcd = GameFacade.Instance;
            }
            return gameFcd;
        }
    }

    private Button backBtn;
    private Text coinTxt;

    private void Awake()
    {
        backBtn = transform.Find("Top/BackBtn").GetComponent<Button>();
        coinTxt = transform.Find("Top/CoinTxt").GetComponent<Text>();

        backBtn.onClick.AddListener(BackBtnClick);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        UpdateCoins(GameFCD.coinNum);
        gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        base.OnExit();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新金币
    /// </summary>
    public void UpdateCoins(int num)
    {
        coinTxt.text = num.ToString();
    }

    /// <summary>
    /// 返回按钮，从游戏界面进入时重新显示关卡
    /// </summary>
    private void BackBtnClick()
    {
        GameFCD.PlayNorAudioByName("AudioClip/Button");
        UIMng.PopPanel();
        if (GameFCD.playPanel.gameObject.activeSelf && GameFCD.LevelMng.currentLevelObj != null)
        {
            GameFCD.LevelMng.currentLevelObj.SetActive(true);
        }
    }
}
