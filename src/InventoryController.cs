/*
 * Holds the coin balance in memory and in PlayerPrefs under "Coins", changing it only through the
 * coin balance change event. On Start, any "CoinsPending" amount is credited through that same
 * event and then reset to zero, which works because OnEnable has already subscribed.
 */
using System.Globalization;
using UnityEngine;
using Midelio;

public class InventoryController : Singleton<InventoryController> {

    private int _coins = 0;

    public string Coins
    {
        get
        {
            // "N0" with the invariant culture groups thousands with commas and drops decimals,
            // e.g. 1234567 becomes "1,234,567".
            return _coins.ToString("N0", CultureInfo.InvariantCulture);
        }
    }

    public override void Awake()
    {
        base.Awake();
        _coins = PlayerPrefs.GetInt("Coins", 0);
    }

    void OnEnable()
    {
        GameEvents.OnCoinBalanceChange += BalanceChanged;       
    }

    void OnDisable()
    {
        GameEvents.OnCoinBalanceChange -= BalanceChanged;
    }

    void BalanceChanged(int amount)
    {
        // A negative amount subtracts; each change is written to PlayerPrefs immediately.
        _coins += amount;
        PlayerPrefs.SetInt("Coins", _coins);
    }

    public int GetCoins()
    {
        return _coins;
    }

    void Start()
    {
        int pending = PlayerPrefs.GetInt("CoinsPending", 0);
        if (pending > 0)
        {
            GameEvents.CoinBalanceChange(pending);
            PlayerPrefs.SetInt("CoinsPending", 0);
        }
    }
}
