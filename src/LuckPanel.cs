/*
 * Runs an eight-slot reward wheel. On enable it deals reward ids 0–7 across Items, and the
 * RotReward coroutine steps the selectItem highlight from slot to slot, first at a fixed pace for
 * a random time and then more and more slowly, until GetReward pays out. A coin payout runs
 * CoinAnim, which counts up the coin text and writes the new total to GameFacade and the pass
 * panel; id 7 calls DoubleRewardTimeCtrl instead. After the first stop a respin button appears,
 * paid by a rewarded ad or by 30 coins. A respin keeps the same layout and ends with the OK
 * button, and closing may load the next falldown challenge level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LuckPanel : MonoBehaviour
{

	public RectTransform[] Items;
	public RectTransform selectItem;
	float timerRecord;
	/// <summary>
	/// Seconds the highlight runs at full speed before it slows. OnEnable and AgainBtnMethod
	/// overwrite it with a random value from 1 to 4 before every spin, so the inspector value never
	/// drives a spin.
	/// </summary>
	public float timer = 3;//执行时间
	bool isRot;
	/// <summary>
	/// Slot where the last spin stopped; a respin starts moving from here.
	/// </summary>
	int currentIndex;
	Text coinTxt;
	Button closeBtn;
	Button rewardAgainBtn;
	Button okBtn;
	/// <summary>
	/// Pool of reward ids not yet dealt. SetItem removes each id it uses, so no two slots share a
	/// reward.
	/// </summary>
	List<int> rewardList = new List<int>();
	/// <summary>
	/// Reward id for each slot, indexed like Items; GetReward reads it to choose the payout.
	/// </summary>
	int[] rewardResults = new int[8];
	/// <summary>
	/// Once true, the end of a spin shows the OK button instead of the respin button.
	/// </summary>
	bool isHasAgain;//是否已再来一次
	public GameObject videoImg;
	public GameObject coinImg;
	public PassPanel passpanel;
	Transform coinAnimObjsTran;
	public GameObject[] coinAnimObjs;//奖励金币栏
	/// <summary>
	/// Kept so that closing or respinning can hide the flash that GetReward turned on.
	/// </summary>
	GameObject flashObject;//关卡转盘的特效
	void Awake()
	{
		
		coinTxt = transform.Find("CoinTxt").GetComponent<Text>();
		closeBtn = transform.Find("RewardPanel/closeBtn").GetComponent<Button>();
		rewardAgainBtn = transform.Find("againBtn").GetComponent<Button>();
		okBtn = transform.Find("OKBtn").GetComponent<Button>();
		coinAnimObjsTran = transform.Find("CoinAnimObjs").transform;
		// Rebuilt from the CoinAnimObjs children, which replaces anything assigned in the
		// inspector.
		coinAnimObjs = new GameObject[coinAnimObjsTran.childCount];

		for (int i = 0; i < coinAnimObjs.Length; i++)
		{
			coinAnimObjs[i] = coinAnimObjsTran.GetChild(i).gameObject;
		}

		rewardAgainBtn.onClick.AddListener(AgainBtnClick);
		closeBtn.onClick.AddListener(CloseBtnClick);
		okBtn.onClick.AddListener(CloseBtnClick);
		// When config data is ready, shows videoImg if ads are on and coinImg otherwise, matching
		// the two ways AgainBtnClick pays for a respin.
		TJCfg.WaitForData(() =>
		{
			if (TJCfg.adOpen)
			{
				coinImg.SetActive(false);
				videoImg.SetActive(true);
			}
			else
			{
				coinImg.SetActive(true);
				videoImg.SetActive(false);
			}
		});
	}
	void OnEnable()
	{
		rewardAgainBtn.gameObject.SetActive(false);
		okBtn.gameObject.SetActive(false);
		isHasAgain = false;
		Debug.Log("过关6" + GameFacade.Instance.coinNum);
		coinTxt.text = GameFacade.Instance.coinNum.ToString();
		timer = Random.Range(1.0f, 4.0f);
		currentIndex = 0;
		selectItem.position = Items[0].position;
		rewardList.Clear();
		for (int i = 0; i < 8; i++)
		{
			rewardList.Add(i);
		}
		// Must follow the refill above, because CreateRewardList draws from rewardList and empties
		// it as it deals.
		CreateRewardList();
		isRot = true;
		StartCoroutine(RotReward());
	}
	void Start()
	{
	}
	void Update()
	{

	}
	/// <summary>
	/// 关闭按钮
	/// </summary>
	void CloseBtnClick()
	{
		GameFacade.Instance.PlayNorAudioByName("AudioClip/Button");
		
		if (flashObject != null)
		{
			flashObject.SetActive(false);
		}
		
		//继续游戏
		gameObject.SetActive(false);

		// Only the falldown challenge moves on to its next level here; in every other case the
		// panel just hides.
		if (GameFacade.Instance.LevelMng.gameModel == GameModel.challenge)
		{
			switch (GameFacade.Instance.LevelMng.challengeType)
			{
				case ChallengeType.falldown:

					GameFacade.Instance.chlgPlayPanel.LoadNextLevel();


					break;
				case ChallengeType.hithead:
					break;
				case ChallengeType.wormhole:
					break;
				case ChallengeType.maze:
					break;
				case ChallengeType.ghost:
					break;
			}
		}
	}
	/// <summary>
	/// 再来一次
	/// </summary>
	void AgainBtnClick()
	{
		if (TJCfg.adOpen)
		{
			GameFacade.Instance.adsMng.ShowIncent(AgainBtnCallBackIncent);
		}
		else
		{
			// With ads off, a respin costs 30 coins from the pass panel's data, which is saved and
			// shown before the spin starts. With fewer than 30 coins the tip window opens and
			// nothing is spent.
			if (passpanel.GetComponent<PassPanel>().GameFCD.coinNum >= 30)
			{
				passpanel.GetComponent<PassPanel>().GameFCD.coinNum -= 30;
				TJGsa.Buy(new TJGsa.Param
				{
					id = "AD_ddzp2",
					price = 30,
					amount = 1,
				});
				passpanel.GetComponent<PassPanel>().GameFCD.SaveCoinData();
				passpanel.GetComponent<PassPanel>().UpdateCoins(passpanel.GetComponent<PassPanel>().GameFCD.coinNum);
				AgainBtnMethod();
			}
			else
			{//金币不足提示  
				passpanel.tipWindow.GetComponent<TipWindow>().ShowWindow();
			}

		}
		// Logged on every click, whether or not the respin happens.
		AdsManager.Event("settlement_again", string.Empty, string.Empty);

	}
	void AgainBtnMethod()
	{
		if (flashObject != null)
		{
			flashObject.SetActive(false);
		}
		
		isHasAgain = true;

		// Unlike OnEnable, this does not redeal rewardResults, so the respin runs over the same
		// rewards, starting from where the last spin stopped.
		timer = Random.Range(1.0f, 4.0f);
		selectItem.position = Items[currentIndex].position;
		rewardList.Clear();
		for (int i = 0; i < 8; i++)
		{
			rewardList.Add(i);
		}
		isRot = true;
		StartCoroutine(RotReward());
		rewardAgainBtn.gameObject.SetActive(false);
	}
	void AgainBtnCallBackIncent(bool result)
	{//观看状态
		if (result)
		{
			AgainBtnMethod();
		}
		else
		{
			TJSDKBase.Instance.ShowToast("暂无视频");
		}
		
	}
	/// <summary>
	/// Moves selectItem one slot per step and wraps after slot 7, so Items needs eight entries. The
	/// loop ends only through the break in the slowdown branch.
	/// </summary>
	IEnumerator RotReward()
	{
		if (isRot)
		{
			int index = currentIndex;
			float t = 0;
			while (true)
			{
				if (timer <= 0)
				{
					// Slowdown: each wait adds t, which grows by 0.05 per step. Once t reaches 0.8
					// the loop stops on the current slot without stepping again.
					yield return new WaitForSeconds(Time.fixedDeltaTime * 5 + t);
					t += 0.05f;
					if (t >= 0.8f)
					{
						t = 0;
						isRot = false;
						// Saved so that a respin starts from here.
						currentIndex = index;
						
						GetReward(index);

						if (!isHasAgain)
						{
							AgainBtnAnim();
						}
						else
						{
							OkBtnAnim();
						}
						break;
					}
					index++;
					if (index == 8)
					{
						index = 0;
					}
				}
				else
				{
					// With a 0.02 s fixed step this waits 0.1 s, and timer drops by the same
					// amount.
					yield return new WaitForSeconds(Time.fixedDeltaTime * 5);
					timer -= Time.fixedDeltaTime * 5;

					index++;
					if (index == 8)
					{
						index = 0;
					}
				}
				
				GameFacade.Instance.PlayNorAudioByName("AudioClip/Spin");
				
				selectItem.position = Items[index].position;
			}
		}
	}

	/// <summary>
	/// Maps the reward id to coins (5, 10, 15, 10, 30, 15, 50 for ids 0–6) and lights the slot's
	/// flash child. Id 7 calls DoubleRewardTimeCtrl and adds no coins, because CoinAnim starts only
	/// for the other ids.
	/// </summary>
	void GetReward(int itmeIndex)
	{
		int result = rewardResults[itmeIndex];
	
		int coinNum = 0;

		switch (result)
		{
			case 0:
				coinNum = 5;
				break;
			case 1:
				coinNum = 10;
				break;
			case 2:
				coinNum = 15;
				break;
			case 3:
				coinNum = 10;
				break;
			case 4:
				coinNum = 30;
				break;
			case 5:
				coinNum = 15;
				break;
			case 6:
				coinNum = 50;
				break;
			case 7:
				coinNum = 100;
				GameFacade.Instance.DoubleRewardTimeCtrl();
				break;
		}
		flashObject = Items[itmeIndex].Find("flash").gameObject;
		flashObject.SetActive(true);
		if (result != 7)
		{
			// Places the coin animation group on the winning slot. The coroutine runs on
			// GameFacade, so deactivating this panel on close does not stop the payout.
			coinAnimObjsTran.position = Items[itmeIndex].position;
			GameFacade.Instance.StartCoroutine(CoinAnim(coinNum));
		}
	}
	/// <summary>
	/// 金币增加动画
	/// </summary>
	void GetCoin(int coinNum)
	{
		Debug.Log(GameFacade.Instance.coinNum);
		// Example: with 120 coins and a reward of 30, the text counts from 120 to 150 over one
		// second. It reads the total before CoinAnim stores the new one, so the call order there
		// matters.
		int coin = GameFacade.Instance.coinNum + coinNum;
		int tempCoin = GameFacade.Instance.coinNum;
		DOTween.To(() => tempCoin, x => tempCoin = x, coin, 1f).OnUpdate(() =>
		{
			coinTxt.text = tempCoin.ToString();
		}).OnComplete(() =>
		{
			coinTxt.text = coin.ToString();
		});
	}
	/// <summary>
	/// 创建奖励
	/// </summary>
	void CreateRewardList()
	{
		for (int i = 0; i < Items.Length; i++)
		{
			// Picks a random position in the shrinking pool; the eight slots draw from 8, 7, … 1
			// remaining ids.
			int index = Random.Range(0, rewardList.Count);
			SetItem(i, index);
		}
	}
	void SetItem(int itemIndex, int rewardIndex)
	{
		int reward = rewardList[rewardIndex];
		rewardResults[itemIndex] = reward;
		switch (reward)
		{
			case 0:
				Items[itemIndex].Find("Coin/Num").GetComponent<Text>().text = "+5";
				Items[itemIndex].Find("Coin").gameObject.SetActive(true);
				Items[itemIndex].Find("Two").gameObject.SetActive(false);
				break;
			case 1:
				Items[itemIndex].Find("Coin/Num").GetComponent<Text>().text = "+10";
				Items[itemIndex].Find("Coin").gameObject.SetActive(true);
				Items[itemIndex].Find("Two").gameObject.SetActive(false);
				break;
			case 2:
				Items[itemIndex].Find("Coin/Num").GetComponent<Text>().text = "+15";
				Items[itemIndex].Find("Coin").gameObject.SetActive(true);
				Items[itemIndex].Find("Two").gameObject.SetActive(false);
				break;
			case 3:
				Items[itemIndex].Find("Coin/Num").GetComponent<Text>().text = "+10";
				Items[itemIndex].Find("Coin").gameObject.SetActive(true);
				Items[itemIndex].Find("Two").gameObject.SetActive(false);
				break;
			case 4:
				Items[itemIndex].Find("Coin/Num").GetComponent<Text>().text = "+30";
				Items[itemIndex].Find("Coin").gameObject.SetActive(true);
				Items[itemIndex].Find("Two").gameObject.SetActive(false);
				break;
			case 5:
				Items[itemIndex].Find("Coin/Num").GetComponent<Text>().text = "+15";
				Items[itemIndex].Find("Coin").gameObject.SetActive(true);
				Items[itemIndex].Find("Two").gameObject.SetActive(false);
				break;
			case 6:
				Items[itemIndex].Find("Coin/Num").GetComponent<Text>().text = "+50";
				Items[itemIndex].Find("Coin").gameObject.SetActive(true);
				Items[itemIndex].Find("Two").gameObject.SetActive(false);
				break;
			// Id 7 shows the Two badge and hides the coin label.
			case 7:
				Items[itemIndex].Find("Coin/Num").GetComponent<Text>().text = "+50";
				Items[itemIndex].Find("Coin").gameObject.SetActive(false);
				Items[itemIndex].Find("Two").gameObject.SetActive(true);
				break;

		}
		rewardList.RemoveAt(rewardIndex);
	}
	void AgainBtnAnim()
	{
		// Grows from zero scale to full size with an overshoot over 0.5 s.
		rewardAgainBtn.transform.localScale = Vector3.zero;
		rewardAgainBtn.gameObject.SetActive(true);
		rewardAgainBtn.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
	
	}
	void OkBtnAnim()
	{
		okBtn.transform.localScale = Vector3.zero;
		okBtn.gameObject.SetActive(true);
		okBtn.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
	}
	/// <summary>
	/// 金币动画
	/// </summary>
	IEnumerator CoinAnim(int coinNum)
	{
		// Waits 0.5 s, reveals the coin objects one every 0.05 s, waits another 0.5 s, then plays
		// the sound and counts up the text.
		yield return new WaitForSeconds(0.5f);
	
		for (int i = 0; i < coinAnimObjs.Length; i++)
		{
			coinAnimObjs[i].gameObject.SetActive(true);
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(0.5f);
		GameFacade.Instance.PlayNorAudioByName("AudioClip/Coin");
		GetCoin(coinNum);

		// In the falldown challenge, the challenge panel also plays its own coin animation.
		if (GameFacade.Instance.LevelMng.gameModel == GameModel.challenge)
		{
			switch (GameFacade.Instance.LevelMng.challengeType)
			{
				case ChallengeType.falldown:
					GameFacade.Instance.chlgPlayPanel.PlayCoinAnim(coinNum);
					break;
				case ChallengeType.hithead:
					break;
				case ChallengeType.wormhole:
					break;
				case ChallengeType.maze:
					break;
				case ChallengeType.ghost:
					break;
			}
		}

		Debug.Log(GameFacade.Instance.coinNum);
		// Computed only after GetCoin has read the old total. GameFacade and the pass panel both
		// receive the new value, and then it is saved.
		int coin = GameFacade.Instance.coinNum + coinNum;
		GameFacade.Instance.UpdateCoins(coin);
		GameFacade.Instance.passPanel.UpdateCoins(coin);

		GameFacade.Instance.SaveCoinData();
     
	}
}
