/*
 * Runs a seven-slot daily sign-in panel whose progress lives in static fields saved to
 * PlayerPrefs. Each OnEnable reloads that state, animates the panel in, and marks each slot as
 * signed, signable or locked. SignIn(count) is the button entry: it rewards at once, or for count
 * 2 only after a rewarded ad. It then hands Sign a callback, which SignIn(Action) runs with the
 * incremented day count before saving. CloseSign animates the panel out and may show an
 * interstitial under a cooldown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TJSDK;

public class SignInPanel : MonoBehaviour
{
	/// <summary>
	/// Slots are found by the child names 1 to 7, so slot i is day i+1.
	/// </summary>
	private GameObject[] signRoot;
	private bool signState;

	private CanvasGroup CG;
	private Transform Tran_Board;
	private Button BtnAD;
	/// <summary>
	/// Set in OnEnable to the one slot in the canSign state; Sign marks this slot as claimed.
	/// </summary>
	private GameObject activeRoot;
	public GameObject coinEffect;
	private int lastIndex;
	private GameObject lastRoot;

	/// <summary>
	/// Shared by all instances and filled by InitSignData. SignDay counts total sign-ins;
	/// lastSignTime holds the DateTime ticks of the latest one.
	/// </summary>
	private static int SignDay;
	private static long lastSignTime;
	private static long GameFirstTime;

	static System.Action qj;

	private enum DayState
	{
		signed,
		canSign,
		canNotSign
	}

	private void OnEnable ()
	{
		// Reloads the saved state first, because every day-state check below reads these statics.
		InitSignData ();
		CG = gameObject.FindChild<CanvasGroup> ("CG");
		Tran_Board = gameObject.FindChild<Transform> ("BG");
		Tran_Board.localScale = Vector3.zero;
		CG.DOKill ();
		CG.alpha = 0;
		// SetUpdate(true) lets the tweens ignore time scale, so the panel still animates while the
		// game is paused.
		CG.DOFade (1, 0.2f).SetUpdate (true).SetEase (Ease.Linear);
		Tran_Board.DOScale (1, 0.2f).SetUpdate (true).SetEase (Ease.OutBack);
		BtnAD = gameObject.FindChild<Button> ("BtnAD");
		BtnAD.gameObject.SetActive (false);
		// The double-reward button shows only when ads are on and today is not yet signed.
		if (TJCfg.adOpen)
		{
			if (!CheckTodaySignInState ())
				BtnAD.gameObject.SetActive (true);
		}
		GameObject sign = gameObject.FindChild ("Sign");
		if (CheckTodaySignInState ())
		{
			sign.transform.GetChild(0).GetComponent<Text>().text = "已领取";
		}else{
			sign.transform.GetChild(0).GetComponent<Text>().text = "领取";
		}
		signRoot = new GameObject[7];
		signState = CheckTodaySignInState ();
		for (int i = 0; i < signRoot.Length; i++)
		{
			signRoot[i] = gameObject.FindChild ((i + 1).ToString ());
			GameObject _root = signRoot[i];
			// For example, with SignDay 3 and today unsigned, slots 0 to 2 are signed, slot 3 is
			// canSign and slots 4 to 6 are locked. At SignDay 7 the modulo wraps and all slots
			// start over.
			DayState _state = CheckDayState (i);
			_root.FindChild ("HasGet").SetActive (_state == DayState.signed);
			if (_state == DayState.canSign)
			{
				activeRoot = _root;
			}
		}
	}

	public void ShowSign()
	{
		gameObject.SetActive(true);
		TJGsa.Event(new TJGsa.Param(){id = "qddk"});
	}

	public void CloseSign ()
	{
		CG.DOKill ();
		CG.DOFade (0, 0.2f).SetUpdate (true).SetEase (Ease.InQuad);
		Tran_Board.DOScale(Vector3.zero, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete (()=>{
			gameObject.SetActive (false);
		});
		// An interstitial shows at most once per cooldown under the key Sign, and never when
		// GetIsWeekPack is true. The timer restarts even when no ad was shown.
		if (Singleton<AdsTimeManager>.instance.CdOver ("Sign", 8))
		{
			if(!GameAddSet.instance.GetIsWeekPack())
			{
				TJAds.Param delayAds = new TJAds.Param();
				TJAds.ShowNormal(delayAds);
			}
			Singleton<AdsTimeManager>.instance.SetTimer ("Sign");
		}
	}

	public void SignIn (int count)
	{
		// Once today is signed, the method gives no reward and shows no ad.
		if (CheckTodaySignInState ())
		{
			return;
		}
		// count multiplies the reward. For 2, Sign runs only from the ad's reward callback, so a
		// missing ad grants nothing and leaves today unsigned.
		if (count == 2)
		{
			TJAds.Param signIn = new TJAds.Param();
			signIn.cbi.Add(VELMENEX.DevKit.EventType.发放奖励, () =>
			{
				Sign (activeRoot,count);
				GameAddSet.gameCount++;
			});
			signIn.cbi.Add(VELMENEX.DevKit.EventType.没有广告, ()=>{
				TJSDKBase.Instance.ShowToast("暂无广告");
			});
			TJAds.ShowReward(signIn);
		}
		else
		{
			Sign (activeRoot,count);
		}
	}

	private void ADExtra ()
	{
		switch (lastIndex)
		{
			case 1:
				AddCoin (40);
				break;
			case 2:
				AddCoin (60);
				break;
			case 3:
				AddCoin (100);
				break;
			case 4:
				AddCoin (120);
				break;
			case 5:
				AddCoin (160);
				break;
			case 6:
				AddCoin (180);
				break;
			case 0:
				AddCoin (220);
				break;
		}
		CG.DOKill ();
		CG.DOFade (0, 0.2f).SetUpdate (true).SetEase (Ease.InQuad);
		Tran_Board.DOScale (Vector3.zero, 0.2f).SetUpdate (true).SetEase (Ease.Linear).OnComplete (() =>
		{
			gameObject.SetActive (false);
		});
	}

	private void Sign (GameObject root, int count)
	{
		if (count == 2)
		{
			// If the panel was closed while the ad played, reactivating it re-runs OnEnable before
			// the reward is applied.
			gameObject.SetActive(true);
			TJGsa.Event(new TJGsa.Param(){id = "sbqd"});
		}
		lastRoot = root;
		SignIn (days =>
		{
			// days is the incremented SignDay. The first sign-in gives index 1 and 15 coins, the
			// seventh gives index 0 and 165, and the eighth wraps back to 15. count doubles the
			// coins, but currency keeps the base amount that is reported below.
			int index = (days) % 7;
			lastIndex = index;
			int currency = 0;
			switch (index)
			{
				case 1:
					currency = 15;
					AddCoin (15 * count);
					break;
				case 2:
					currency = 40;
					AddCoin (40 * count);
					break;
				case 3:
					currency = 65;
					AddCoin (65 * count);
					break;
				case 4:
					currency = 90;
					AddCoin (90 * count);
					break;
				case 5:
					currency = 115;
					AddCoin (115 * count);
					break;
				case 6:
					currency = 140;
					AddCoin (140 * count);
					break;
				case 0:
					currency = 165;
					AddCoin (165 * count);
					break;
			}
			if (index == 0)
			{
				index = 7;
			}
			TJGsa.Bonus(new TJGsa.Param(){source = 2, coin = currency});
			root.FindChild ("HasGet").SetActive (true);
			GameObject sign = gameObject.FindChild ("Sign");
			sign.transform.GetChild(0).GetComponent<Text>().text = "已领取";
			BtnAD.gameObject.SetActive (false);
		});
	}

	private DayState CheckDayState (int index)
	{
		if (!CheckTodaySignInState ())
		{
			if (index == SignDay % 7)
			{
				return DayState.canSign;
			}
			else if (index < SignDay % 7)
			{
				return DayState.signed;
			}
			else
			{
				return DayState.canNotSign;
			}
		}
		else
		{
			// After today's sign-in, SignDay already includes today, so the slot just claimed
			// falls below (SignDay - 1) % 7 + 1 (all seven after the seventh) and shows as signed.
			if (index < (SignDay - 1) % 7 + 1)
			{
				return DayState.signed;
			}
			else
			{
				return DayState.canNotSign;
			}
		}
	}

	private int GetToDay ()
	{
		int day = SignDay % 7;
		if (CheckTodaySignInState())
		{
			return day;
		}
		return day + 1;
	}

	public static void InitSignData ()
	{
		SignDay = PlayerPrefs.GetInt ("SignDay");
		// A missing or unparsable value leaves lastSignTime at 0, which CheckTodaySignInState
		// treats as never signed.
		long.TryParse (PlayerPrefs.GetString ("lastSignTime"), out lastSignTime);
	}

	public static bool CheckTodaySignInState ()
	{
		if (lastSignTime == 0)
		{
			return false;
		}
		// Compares calendar dates in local time, so a sign-in just before midnight allows another
		// one just after it.
		System.DateTime t1 = new System.DateTime (lastSignTime);
		if (System.DateTime.Now.Date == t1.Date)
		{
			return true;
		}
		return false;
	}

	public void SignIn (System.Action<int> callBack)
	{
		// The callback sees the new count while lastSignTime still holds the previous time. Both
		// values are written to PlayerPrefs only after the callback returns.
		SignDay += 1;
		callBack.Invoke (SignDay);
		lastSignTime = System.DateTime.Now.Ticks;
		PlayerPrefs.SetString ("lastSignTime", lastSignTime.ToString ());
		PlayerPrefs.SetInt ("SignDay", SignDay);
	}

	private void AddCoin (int coinCount)
	{
		// Plays the coin effect, then adds the coins to the total; coinEffect must carry a
		// CoinEffect component.
		coinEffect.GetComponent<CoinEffect> ().PlayEffect ();
		CoinData.Instance.currentCoinNum += coinCount;
	}

	private int GetCoin ()
	{
		return 0;
	}
}
