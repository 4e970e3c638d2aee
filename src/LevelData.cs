/*
 * Global level counters and fixed tuning values for bubble speed, player speed and scale, shared
 * through static members.
 */
using UnityEngine;

public sealed class LevelData {
    public static int m_nLevel = 0;
    public static int m_maxLevel;

    /// <summary>
    /// Returns 1 below level 16 and 2 from level 16 on.
    /// </summary>
    public static float AutoGrowLevel {
        get {
            return m_nLevel < 16 ? 1.0f : 2.0f;
        }
    }

    //bubble data
    public static readonly float m_speed = 4.0f;
    public static readonly float m_maxSpeed = 7f;
    public static readonly float m_speedStep = 0.1f;

    //player data
    public static readonly float m_playerSpeed = 5.5f;
    public static readonly float m_playerMaxSpeed = 8.5f;
    public static readonly float m_playerSpeedUp = 1.6f;

    public static readonly float m_initScale = 0.5251f;
    public static readonly float m_scaleStep = 0.0125f;

}
