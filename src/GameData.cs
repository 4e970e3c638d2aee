/*
 * Holds one shared set of game state: settings, coins, scores, timers, energy, counters and store
 * tables. There are two kinds of accessor. The g_-prefixed properties assign values directly and
 * are what DataController uses when loading and saving. Most of the others add their input to a
 * running total and update related records, treating zero or non-positive input as a reset. The
 * string properties format these values for display.
 */
using UnityEngine;

public sealed class GameData 
{
    /// <summary>
    /// Created once on first use of the class, and the private constructor keeps it the only
    /// instance.
    /// </summary>
    static readonly GameData instance = new GameData();

    public bool g_pauseGame;
    
    bool m_bMusic = false;
    /// <summary>
    /// DataController replaces these flags on load with stored values or its default of 1.
    /// </summary>
    bool m_bEffects = true;
    bool m_bLeftHand = true;

    // coins
    int m_totalRound = 0;
    int m_totalCoins = 0; // buying coins, gassing coins
    int m_lifeTimeCoins = 0; // collected coins
    int m_mostCoins = 0;    // max coins in a single run
    int m_singleRunCoins = 0; // coins    

    // scores
    public bool g_record;
    int m_bestScore = 0;
    int m_score = 0;

    // timer
    long m_lifeTimer = 0;
    float m_bestTimer = 0;
    float m_runTimer = 0;

    // energy
    const float ONE_POWER = 0.0025f;
    float m_nEnergy = 0f;

    // K.O.
    public int m_KOCounter;

    // bad guy
    public int m_totalBadGuy;            // total bad guys in game
    public int m_badGuyInScreen;

    // ads
    public bool m_bRemoveAds;

    // control mode
    public bool isBtnCtl = true;        // false is joystick mode
    public bool useJoystickCtl = true;  

    // powerups
    public int[] m_powerup = new int[4];

    public readonly int[] m_pw_levelup_cost = { 500, 1000, 2500, 5000, 10000 };
    /// <summary>
    /// Has six entries against five costs; the sixth text, "Completion", has no matching cost.
    /// </summary>
    public readonly string[] m_pw_levelup_cost_str = { "500", "1,000", "2,500", "5,000", "10,000", "Completion" };

    //max size the player can reach
    public readonly int[] m_pw_maxPower = { 50, 60, 80, 110, 150, 200 };
    public readonly string[] m_pw_maxPower_str = { "Max 50", "Max 60", "Max 80", "Max 110", "Max 150", "Max 200" };
    public readonly float[] m_pw_maxPower_scale = { 0.6251f, 0.6501f, 0.7001f, 0.7751f, 0.8751f, 1f };

    //chance to mess up player
    public readonly int[] m_pw_chanceToHurt = { 0, 10, 20, 35, 50, 75 };

    //growth speed
    public readonly float[] m_pw_scaleupSpeed = { 0.035f, 0.05f, 0.075f, 0.125f, 0.25f, 0.5f };

    //damage power to bad guys
    public readonly int[] m_pw_damagePower = { 5, 6, 7, 8, 9, 10 };

    // utilities
    public int[] m_util_total = new int[3];
    public int[] m_util_cost = { 500, 300, 200 };
    public readonly string[] m_util_cost_str = { "500", "300", "200" };

    // shops
    public readonly int[] m_shop_coins = { 2500, 10000, 25000, 75000 };

    // std singleton
    GameData() { }

    public static GameData Instance
    {
        get
        {
            return instance;
        }
    }

    // music
    public int Music
    {
        get { return m_bMusic ? 1 : 0; }
        // Any odd value turns the flag on and any even value turns it off, while the getter
        // returns only 1 or 0.
        set { m_bMusic = ((value % 2) == 1) ? true : false; }
    }

    // effects
    public int Effect
    {
        get { return m_bEffects ? 1 : 0; }
        set { m_bEffects = ((value % 2) == 1) ? true : false; }
    }

    // LeftHand
    public int LeftHandCtl
    {
        get { return m_bLeftHand ? 1 : 0; }
        set { m_bLeftHand = ((value % 2) == 1) ? true : false; }
    }

    // update total number of game plays
    public int TotalRound
    {
        get { return m_totalRound; }
        // The input is ignored: every assignment adds exactly one round.
        set { m_totalRound++; }
    }

    public int g_totalRound
    {
        get { return m_totalRound; }
        set { m_totalRound = value; }
    }

    // collected coins
    public int TotalCoins
    {
        get { return m_totalCoins; }
        set 
        { 
            // Negative values lower the balance without touching lifetime coins, so spending never
            // reduces the lifetime count.
            m_totalCoins += value; 
            if (value > 0)  // if not positive double count
                m_lifeTimeCoins += value; 
        }
    }

    public int g_totalCoins
    {
        get { return m_totalCoins; }
        set { m_totalCoins = value; }
    }

    public int g_lifeTimeCoins
    {
        get { return m_lifeTimeCoins; }
        set { m_lifeTimeCoins = value; }
    }

    public int g_mostCoins
    {
        get { return m_mostCoins; }
        set { m_mostCoins = value; }
    }

    // this is coins collected in the current scene
    public int Coins
    {
        get { return m_singleRunCoins; }
        set
        {
            // A positive value adds to three counters and may raise the record. For example, with
            // 30 single-run coins and a record of 40, adding 15 makes 45 and sets the record to
            // 45. Zero or a negative value only clears the single-run count.
            if (value > 0)
            {
                m_lifeTimeCoins += value; 
                m_singleRunCoins += value;
                m_totalCoins += value;
                if (m_singleRunCoins > m_mostCoins)
                    m_mostCoins = m_singleRunCoins;
            }
            else
                m_singleRunCoins = 0;
        }
    }

    //store the best score in the run-time
    public int g_bestScore
    {
        get { return m_bestScore; }
        set { m_bestScore = value; }
    }

    // current game score, the input value is added with current value
    public int Score
    {
        get { return m_score; }
        set
        {
            // Zero starts a new score and clears g_record. Any other value, negative included, is
            // added, and passing the best score sets both a new best and g_record.
            if (value == 0)
            {
                m_score = 0;
                g_record = false;
            }
            else
            {
                m_score += value;
                if (m_score > m_bestScore)
                {
                    m_bestScore = m_score;
                    g_record = true;
                }
            }
        }
    }

    public long g_lifeTimer
    {
        get { return m_lifeTimer; }
        set { m_lifeTimer = value; }
    }
    
    // game life timer
    public long LifeTimer
    {
        get { return m_lifeTimer; }
        set { m_lifeTimer += value; }
    }

    public float g_bestTimer
    {
        get { return m_bestTimer; }
        set { m_bestTimer = value; }
    }

    public float RunTimer
    {
        get { return m_runTimer; }
        set 
        { 
            // Unlike the other timers this one assigns rather than adds, and it only ever raises
            // the best time.
            m_runTimer = value;
            if (m_bestTimer < m_runTimer)
                m_bestTimer = m_runTimer;
        }
    }

    public float GetEnergy
    {
        get { return m_nEnergy; }
        set 
        { 
            // A value near zero resets the energy; anything else adds to it.
            if (Mathf.Approximately(value, 0))
                m_nEnergy = 0;
            else
                m_nEnergy += value; 
        }
    }

    public string TotalCoinStr
    {
        // N0 adds the current culture's group separators and shows no decimals.
        get { return string.Format("{0:N0}", m_totalCoins); }
    }

    public string MostCoinStr
    {
        get { return string.Format("{0:N0}", m_mostCoins); }
    }

    public string LifeTimeCoinStr
    {
        get { return string.Format("{0:N0}", m_lifeTimeCoins); }
    }

    public string CoinStr
    {
        get { return string.Format("{0:N0}", m_singleRunCoins); }
    }

    public string BestScoreStr
    {
        get { return string.Format("{0:N0}", m_bestScore); }
    }

    public string LifeTimerStr
    {
        get 
        {
            long _time = m_lifeTimer;
            // Converts seconds to h:m:s without padding: 3725 gives "1:2:5".
            long hr = (_time / 60 / 60);
            long min = (_time / 60) % 60;
            long sec = _time % 60;

            return string.Empty + hr + ":" + min + ":" + sec;
        }
    }

    public string BestTimerStr
    {
        get 
        {
            int _time = (int)m_bestTimer;
            int min = (_time / 60) % 60;
            int sec = _time % 60;
            // The last part is tenths of a second: 75.36 gives "1:15.3". Minutes wrap at 60, so
            // whole hours are not shown.
            int ms = (int)(m_bestTimer * 10) % 10;

            return string.Empty + min + ":" + sec + "." + ms;
        }
    }

    public string RunTimerStr
    {
        get 
        {
            int _time = (int)m_runTimer;
            int min = (_time / 60) % 60;
            int sec = _time % 60;
            int ms = (int)(m_runTimer * 10) % 10;

            return string.Empty + min + ":" + sec + "." + ms;
        }
    }

    public string ScoreStr
    {
        get { return string.Format("{0:N0} pts", m_score); }
    }

    public string ScoreStr2
    {
        get { return string.Format("Score: {0:N0}", m_score); }
    }

    public string EnergyStr
    {
        get 
        {
            // Each ONE_POWER of energy counts as one power, truncated toward zero, and negative
            // results show as 0.
            int _ep = (int)(m_nEnergy / ONE_POWER);
            _ep = (_ep > 0) ? _ep : 0;
            return string.Format("{0:N0} power", _ep); 
        }
    }

    public string KOStr
    {
        get { return string.Format("{0:N0} K.O.", m_KOCounter); }
    }

    public string BadCountStr
    {
        get { return string.Empty + m_badGuyInScreen + " bubble"; }
    }
}
