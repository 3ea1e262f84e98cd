//----------------------
//主な役割　
//・シーンをまたいで共有する値
//----------------------
public static class mainParam {

    /// <summary>
    /// -2 back to the title from retry, -1 title turned away, 0 lead-in, 1 fleet, 2 boss, 4 Earth lost,
    /// 9 game over.
    /// </summary>
    public static int m_gameMode = 0;
    public static int m_pre_gameMode = 0;

    public static float m_earthHP = 100;
    public static bool m_isEarthAlive = true;
    public static float m_playerSpeedNow = 20;
    public static bool isEnabledMyShoot = false;
    public static float FADE_TIME = 2;

    public static int m_nowCreateEnemyShipNum = 0;
    public static int m_nowLostEnemyShipNum = 0;

    //------------------
    //敵艦の出現位置 依存度高
    //------------------
    // Spacing of the five slots on a spawn line, and how far the lines lie from Earth; never 0, since a
    // slot at (0, 0, 0) reads as taken.
    public static float m_enemyStart_distance = 50;
    public static float m_enemyStart_point = 500;

    public const int MAX_ENEMYSHIP_NUM = 20;
    public const float ENEMYSHIP_WARP_INTER = 0.5f;
}
