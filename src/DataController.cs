/*
 * Loads saved settings, store items and statistics from ZPlayerPrefs into the shared GameData
 * singleton at Start, then on each Update writes back whichever values changed. Every saved value
 * has a private copy holding what was last loaded or written. Each Sync method compares GameData
 * against that copy, calls SetInt or SetFloat only when they differ, and then updates the copy, so
 * unchanged values cause no writes. Settings, powerups, utilities and the ads flag save on any
 * change, while most statistics save only when they grow and none save during play.
 */
using UnityEngine;

public class DataController : MonoBehaviour
{
    bool mRemoveAds;

    GameData data = GameData.Instance;

    int mTotalRound;
    /// <summary>
    /// Also the default for totalcoins, so a first launch starts with 2000 coins.
    /// </summary>
    int mTotalCoins = 2000;
    long mLifeTimer;
    int mLifeTimeCoins;
    int mBestScore;
    float mBestTimer;
    int mMostCoins;

    int mMusic = 1;
    int mEffect = 1;
    int mLeftHandCtl = 1;

    /// <summary>
    /// Key names pair by index with mPowerups and GameData.m_powerup, and both arrays have four
    /// slots.
    /// </summary>
    string[] mPowerupStr = { "maxpower", "korate", "grownspeed", "hitpower" };
    int[] mPowerups = new int[4];
    string[] mUtilTotalStr = { "util01", "util02", "util03" };
    /// <summary>
    /// Also the defaults read at first launch: 5, 10 and 40 of the three utilities.
    /// </summary>
    int[] mUtilTotal = { 5,10,40 };

	void Start () 
    {
        ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
        LoadGameData();
	}
	
	void Update () 
    {
        // Runs every frame, and the copies mean a call writes nothing when nothing changed.
        SyncSettings();
        SyncStoreData();
        SyncStaticsData();
	}

    void LoadGameData()
    {
        LoadSettings();
        LoadStoreData();
        LoadStaticsData();
    }

    // settings
    void LoadSettings()
    {
        data.Music = mMusic = ZPlayerPrefs.GetInt("music", 1, true);
        data.Effect = mEffect = ZPlayerPrefs.GetInt("effects", 1, true);

        data.LeftHandCtl = mLeftHandCtl = ZPlayerPrefs.GetInt("lefthandctl", 1, true);
    }

    void SyncSettings()
    {
        // music
        if (data.Music != mMusic)
        {
            ZPlayerPrefs.SetInt("music", mMusic = data.Music);
        }

        // effects
        if (data.Effect != mEffect)
        {
            ZPlayerPrefs.SetInt("effects", mEffect = data.Effect);
        }

        // hand
        if (data.LeftHandCtl != mLeftHandCtl)
        {
            ZPlayerPrefs.SetInt("lefthandctl", mLeftHandCtl = data.LeftHandCtl);
        }
    }

    // store related
    void LoadStoreData()
    {
        LoadPowerupData();
        LoadUtilData();
        LoadAdsData();
    }

    void SyncStoreData()
    {
        SyncPowerupData();
        SyncUtilData();
        SyncAdsData();
    }

    void LoadPowerupData()
    {
        for (int i = 0; i < mPowerups.Length; i++)
        {
            data.m_powerup[i] = mPowerups[i] = ZPlayerPrefs.GetInt(mPowerupStr[i], 0, true);
        }
    }

    void SyncPowerupData()
    {
        for (int i = 0; i < mPowerups.Length; i++)
        {
            if (data.m_powerup[i] != mPowerups[i])
            {
                mPowerups[i] = data.m_powerup[i];
                ZPlayerPrefs.SetInt(mPowerupStr[i], mPowerups[i]);
            }
        }
    }

    void LoadUtilData()
    {
        for (int i = 0; i < mUtilTotal.Length; i++)
        {
            // Passing mUtilTotal[i] as the default keeps its initial count when no key exists yet.
            data.m_util_total[i] = mUtilTotal[i] = ZPlayerPrefs.GetInt(mUtilTotalStr[i], mUtilTotal[i], true);
        }
    }

    void SyncUtilData()
    {
        for (int i = 0; i < mUtilTotal.Length; i++)
        {
            if (data.m_util_total[i] != mUtilTotal[i])
            {
                mUtilTotal[i] = data.m_util_total[i];
                ZPlayerPrefs.SetInt(mUtilTotalStr[i], mUtilTotal[i]);
            }
        }
    }

    void LoadAdsData()
    {
        int nAds = ZPlayerPrefs.GetInt("adsfree", 0, true);

        // Any odd stored value means ads are removed, and SyncAdsData only ever writes 1 or 0.
        mRemoveAds = (nAds % 2) == 1;
        data.m_bRemoveAds = mRemoveAds;
    }

    void SyncAdsData()
    {
        if (data.m_bRemoveAds != mRemoveAds)
        {
            mRemoveAds = data.m_bRemoveAds;

            ZPlayerPrefs.SetInt("adsfree", mRemoveAds == true ? 1 : 0);
        }
    }

    void LoadStaticsData()
    {
        data.g_totalCoins = mTotalCoins = ZPlayerPrefs.GetInt("totalcoins", mTotalCoins, true);
        data.g_totalRound = mTotalRound = ZPlayerPrefs.GetInt("totalround", 0, true);
        data.g_lifeTimer = mLifeTimer = ZPlayerPrefs.GetInt("lifetimer", 0, true);
        data.g_lifeTimeCoins = mLifeTimeCoins = ZPlayerPrefs.GetInt("lifetimecoins", 0, true);
        // The maximum level goes straight into LevelData rather than GameData and has no private
        // copy.
        LevelData.m_maxLevel = ZPlayerPrefs.GetInt("maxlevel", 0, true);
        data.g_bestScore = mBestScore = ZPlayerPrefs.GetInt("bestscore", 0, true);
        data.g_bestTimer = mBestTimer = ZPlayerPrefs.GetFloat("besttimer", 0f, true);
        data.g_mostCoins = mMostCoins = ZPlayerPrefs.GetInt("mostcoins", 0, true);
    }

    void SyncStaticsData()
    {
        // While a round is played, no statistic is saved. The copies keep their old values, so the
        // changes are written on a later frame.
        if (GameManager.game_state == GameManager.STATE_PLAY)
            return;

        // totalCoins
        if (mTotalCoins != data.g_totalCoins)
        {
            mTotalCoins = data.g_totalCoins;
            ZPlayerPrefs.SetInt("totalcoins", mTotalCoins);
        }

        // total round
        if (mTotalRound < data.g_totalRound)
        {
            mTotalRound = data.g_totalRound;
            ZPlayerPrefs.SetInt("totalround", mTotalRound);
        }

        // lifetimer
        if (mLifeTimer < data.g_lifeTimer)
        {
            mLifeTimer = data.g_lifeTimer;
            ZPlayerPrefs.SetInt("lifetimer", (int)mLifeTimer);
        }

        // lifetimecoins
        if (mLifeTimeCoins < data.g_lifeTimeCoins)
        {
            mLifeTimeCoins = data.g_lifeTimeCoins;
            ZPlayerPrefs.SetInt("lifetimecoins", mLifeTimeCoins);
        }

        // maxlevel
        if (LevelData.m_maxLevel < (LevelData.m_nLevel + 1))
        {
            LevelData.m_maxLevel = (LevelData.m_nLevel + 1);
            ZPlayerPrefs.SetInt("maxlevel", LevelData.m_maxLevel);
        }

        // bestScore
        if (mBestScore < data.g_bestScore)
        {
            mBestScore = data.g_bestScore;
            ZPlayerPrefs.SetInt("bestscore", mBestScore);
        }

        // besttimer
        if (mBestTimer < data.g_bestTimer)
        {
            mBestTimer = data.g_bestTimer;
            ZPlayerPrefs.SetFloat("besttimer", mBestTimer);
        }

        // mostCoins
        if (mMostCoins < data.g_mostCoins)
        {
            mMostCoins = data.g_mostCoins;
            ZPlayerPrefs.SetInt("mostcoins", mMostCoins);
        }
    }
}
