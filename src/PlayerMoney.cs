/*
 * Keeps the player's money in PlayerPrefs as Base64 of the integer's bytes and reports every
 * change through UnityEvents. onMoneyUpdate gets the new total as text and onMoneyChanged gets the
 * signed amount. Money reads and writes prefs on every access, and its default comes from
 * mDefaultMoney, which OnEnable fills, so OnEnable must run before Money is used.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[RequireComponent(typeof(AudioSource))]
public class PlayerMoney : MonoBehaviour {
    [Space()]
    public bool withSound = true;
    public int defaultMoney = 0;

    [Space()]
    public StringEvent onMoneyUpdate;
    public IntEvent onMoneyChanged;
    
    [Space()]
    public bool logs;

    public static bool Infinite
    {
        get {
            // Always false, so every spend is checked against the balance and the "INF" text is
            // never shown.
            return false;
        }
    }
    string PREFS_TAG { get { return "player_money".GetHashCode().ToString(); } }

    public int Money
    {
        get
        {
            mMoney = PlayerPrefs.GetString(PREFS_TAG, mDefaultMoney);
            return BitConverter.ToInt32(Convert.FromBase64String(mMoney), 0);
        }
        internal set {
            mMoney = Convert.ToBase64String(BitConverter.GetBytes(value));
            PlayerPrefs.SetString(PREFS_TAG, mMoney);
        }
    }

    private string mDefaultMoney;
    private string mMoney;
    AudioSource source;
    
    void OnEnable () {
        mDefaultMoney = Convert.ToBase64String(BitConverter.GetBytes(defaultMoney));
        source = GetComponent<AudioSource>();
        if (withSound && !source)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
        }
        LoadMoney();
    }

    void LoadMoney()
    {
        mMoney = PlayerPrefs.GetString(PREFS_TAG, mDefaultMoney);
        if (PlayerPrefs.HasKey(PREFS_TAG))
        {
            // Rewrites an already saved value back through the setter, re-encoding it the same
            // way.
            Money = Money;
        }
        UpdateMoney();
    }

    private bool TryToGetMoney(int value)
    {
        if (logs)
            Debug.LogFormat("Try to get money {0}", value);
        return Infinite || Money >= value;
    }

    public bool GetMoney(int value)
    {
        bool result = TryToGetMoney(value);
        if (result)
        {
            // Spending goes through AddMoney with a negative amount. For example, with 100 held,
            // GetMoney(30) passes the check, stores 70, fires onMoneyChanged(-30) and plays the
            // sound. If the balance is too small, nothing changes and false is returned.
            AddMoney(-1 * value);
        }
        return result;
    }

    public void GetAll()
    {
        if (!Infinite)
            AddMoney(-1 * Money, false);
    }

    public void AddMoney(int value)
    {
        AddMoney(value, true);
    }

    public void AddMoney(int _money, bool sound)
    {
        if (logs)
            Debug.LogFormat("Add money {0}", _money);
        if (_money == 0)
            return;

        if (!Infinite)
            Money += _money;
        UpdateMoney();
        onMoneyChanged.Invoke(_money);
        
        if(withSound && sound)
            source.Play();
    }
    
    void UpdateMoney()
    {
        if (logs)
            Debug.LogFormat("Update money {0}", Money);
        onMoneyUpdate.Invoke(Infinite ? "INF" : Money.ToString());
    }

    [System.Serializable]
    public class StringEvent : UnityEvent<string> { }
    [System.Serializable]
    public class IntEvent : UnityEvent<int> { }
}
