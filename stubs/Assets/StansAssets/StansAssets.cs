// Stand-in for Stan's Assets mobile plug-ins (Ultimate Mobile, Mobile Native Popups, Soomla Grow): game services, purchases, banners, mail and native dialogs.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public static T Instance
	{
		get { return instance; }
	}
}

public enum UM_ConnectionState
{
	UNDEFINED,
	CONNECTING,
	CONNECTED,
	DISCONNECTED
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public static Action OnPlayerConnected;

	UM_ConnectionState _ConnectionState = UM_ConnectionState.UNDEFINED;

	public UM_ConnectionState ConnectionSate
	{
		get { return _ConnectionState; }
	}

	public void Connect()
	{
		// Connects at once with no sign-in screen and raises OnPlayerConnected before Connect
		// returns, whereas the plug-in signs in asynchronously.
		_ConnectionState = UM_ConnectionState.CONNECTED;
		Console.WriteLine("[games] player signed in");
		if (OnPlayerConnected != null)
			OnPlayerConnected();
	}

	public void ShowAchievementsUI()
	{
		Console.WriteLine("[games] achievements shown");
	}

	public void ShowLeaderBoardsUI()
	{
		Console.WriteLine("[games] leaderboards shown");
	}

	public void UnlockAchievement(string id)
	{
		Console.WriteLine("[games] achievement " + id + " unlocked");
	}

	public void SubmitScore(string leaderboard, long score)
	{
		Console.WriteLine("[games] score " + score + " submitted to " + leaderboard);
	}
}

public class UM_InAppProduct
{
	public string id;
	public string LocalizedPrice;
	public float ActualPriceValue;
}

public class GooglePurchaseTemplate
{
	public string originalJson;
	public string signature;
}

public class UM_PurchaseResult
{
	public bool isSuccess;
	public UM_InAppProduct product;
	public GooglePurchaseTemplate Google_PurchaseInfo;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

	// The store's catalogue, filled by the host.
	public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();

	List<string> _paid = new List<string>();

	public void Init()
	{
		Console.WriteLine("[purchases] billing connected, " + InAppProducts.Count + " products");
	}

	public UM_InAppProduct GetProductById(string id)
	{
		foreach (UM_InAppProduct product in InAppProducts)
		{
			if (product.id == id)
				return product;
		}
		return null;
	}

	public void Purchase(string id)
	{
		// No store screen appears. Only ids given to MarkPaidForTest succeed, and the result
		// arrives before Purchase returns.
		bool paid = _paid.Contains(id);
		Console.WriteLine("[purchases] purchase " + id + (paid ? ": paid" : ": not paid"));
		FinishFlow(id, paid);
	}

	public void RestorePurchases()
	{
		Console.WriteLine("[purchases] restore: " + _paid.Count + " purchases");
		foreach (string id in _paid.ToArray())
			FinishFlow(id, true);
	}

	// The only way a product gets paid: a test's own call.
	public void MarkPaidForTest(string id)
	{
		if (!_paid.Contains(id))
			_paid.Add(id);
	}

	void FinishFlow(string id, bool paid)
	{
		UM_PurchaseResult result = new UM_PurchaseResult();
		result.isSuccess = paid;
		result.product = GetProductById(id);
		if (result.product == null)
		{
			result.product = new UM_InAppProduct();
			result.product.id = id;
		}
		if (paid)
		{
			result.Google_PurchaseInfo = new GooglePurchaseTemplate();
			result.Google_PurchaseInfo.originalJson = "{\"productId\":\"" + id + "\",\"orderId\":\"" + Guid.NewGuid() + "\"}";
			// The signature is a SHA-256 hash of the JSON, not Google Play's RSA signature of it.
			byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(result.Google_PurchaseInfo.originalJson));
			result.Google_PurchaseInfo.signature = Convert.ToBase64String(hash);
		}

		if (OnPurchaseFlowFinishedAction != null)
			OnPurchaseFlowFinishedAction(result);
	}
}

public enum GADBannerSize
{
	BANNER,
	SMART_BANNER,
	MEDIUM_RECTANGLE,
	FULL_BANNER,
	LEADERBOARD
}

public static class UM_AdManager
{
	static int _lastId;
	static Dictionary<int, string> _banners = new Dictionary<int, string>();

	public static int CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		// Banners are only recorded and logged; no ad is loaded or shown.
		_lastId++;
		_banners[_lastId] = anchor + " (" + size + ")";
		return _lastId;
	}

	public static void ShowBanner(int id)
	{
		Console.WriteLine("[ads] banner " + id + " shown at " + _banners[id]);
	}

	public static void DestroyBanner(int id)
	{
		if (_banners.Remove(id))
			Console.WriteLine("[ads] banner " + id + " removed");
	}
}

public static class UM_ShareUtility
{
	public static void SendMail(string subject, string body, string recipients)
	{
		// Only prints; no mail composer opens.
		Console.WriteLine("[mail] to " + recipients + ", subject \"" + subject + "\", body \"" + body + "\"");
	}
}

public enum MNDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

public class MobileNativeDialog
{
	// How the open popup (a dialog or a rate-us) takes its answer.
	static Action<MNDialogResult> _open;

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		// No popup appears. The answer comes only through Answer, and a later popup takes over the
		// pending answer.
		Console.WriteLine("[dialog] \"" + title + "\" " + message + " [" + yes + "] [" + no + "]");
		Open(Close);
	}

	void Close(MNDialogResult result)
	{
		if (OnComplete != null)
			OnComplete(result);
	}

	internal static void Open(Action<MNDialogResult> answer)
	{
		_open = answer;
	}

	// Host side: the player's answer to the open popup.
	public static void Answer(MNDialogResult result)
	{
		if (_open == null)
		{
			Console.WriteLine("[dialog] no dialog open");
			return;
		}
		Action<MNDialogResult> answer = _open;
		_open = null;
		answer(result);
	}
}

public class MobileNativeRateUs
{
	string _title;
	string _message;
	string _rate;
	string _later;
	string _no;
	string _androidUrl;

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeRateUs(string title, string message, string rate, string later, string no, bool isRateUs)
	{
		_title = title;
		_message = message;
		_rate = rate;
		_later = later;
		_no = no;
	}

	// The stand-in plays the Android build, where the App Store id is not used.
	public void SetAppleId(string appleId)
	{
	}

	public void SetAndroidAppUrl(string url)
	{
		_androidUrl = url;
	}

	public void Start()
	{
		Console.WriteLine("[dialog] \"" + _title + "\" " + _message + " [" + _rate + "] [" + _later + "] [" + _no + "]");
		MobileNativeDialog.Open(Close);
	}

	void Close(MNDialogResult result)
	{
		if (result == MNDialogResult.RATED && !string.IsNullOrEmpty(_androidUrl))
			Application.OpenURL(_androidUrl);
		if (OnComplete != null)
			OnComplete(result);
	}
}

public static class AN_SoomlaGrow
{
	public static void Init()
	{
		Console.WriteLine("[soomla] grow initialized");
	}
}
