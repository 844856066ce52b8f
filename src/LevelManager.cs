/*
 * Chooses a level's visual theme when its scene loads and applies it everywhere at once. A single
 * theme index picks the background Image sprite, the sprite of every start platform renderer, and
 * the value written to the generator's numberSpritePlatform. The index comes only from GlobalData.
 * The bonus flag forces one theme; otherwise GlobalData.NumberLevel selects either a fixed theme
 * or a small pool from which Random.Range draws one. InitLevel is private and called only from
 * Awake, so the choice is made once per scene load.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every branch indexes LevelBg and StartPlatform with the same number, so both arrays must list
/// themes in the same order. The highest index used is 21, so each array needs at least 22 entries,
/// or an IndexOutOfRangeException is thrown when that theme is drawn.
/// </summary>
public class LevelManager : MonoBehaviour {

    public Sprite[] LevelBg;//Фоны для уровней

    [Space(10)]
    public Sprite[] StartPlatform;//Стартовая платформа

    [Space(10)]
    public Sprite[] ActivePlatform1;//Рандомные случайные красные платформы
    public Sprite[] ActivePlatform2;//Рандомные случайные цветные платформы
    public Sprite[] ActivePlatform3;//Рандомные случайные серые платформы

    [Space(10)]
    public Sprite[] PosivePlatform1;//Рандомные положительные платформы
    public Sprite[] PosivePlatform2;//Рандомные отрицательные платформы

    [Space(10)]
    public LevelGenerator Generator;//Загружаю данные для генератора

    /// <summary>
    /// Its Inspector sprite stays on screen only when NumberLevel matches no case below, since
    /// every other path replaces it.
    /// </summary>
    public Image BgImage;
    /// <summary>
    /// All renderers receive the same sprite; the array may hold any number of them, including
    /// none.
    /// </summary>
    public SpriteRenderer[] StartPlatformSprite;//Тут я храню стартовую поверхность для двигающейся платформы
    /// <summary>
    /// Holds the latest draw from Random.Range and is read only by the switch right after each
    /// draw, so a stale value never affects the chosen theme.
    /// </summary>
    private int RandomSprite;

    /// <summary>
    /// Unity calls every Awake of a loading scene before any Start, so the sprites and the
    /// generator index are already set when other components start.
    /// </summary>
    void Awake() 
	{
        InitLevel();
    }
    /// <summary>
    /// When adding a theme, keep the three numbers in each branch equal: the background index, the
    /// start platform index and the generator index. A mismatch shows one theme's background with
    /// another's platforms and hands the generator an index that differs from the visible theme.
    /// </summary>
    private void InitLevel()
    {
        // The bonus flag is checked first and overrides NumberLevel completely; theme 9 appears in
        // no regular level's pool, so it is seen only on the bonus level.
        if (GlobalData.BonusLevelActive)
        {
            BgImage.sprite = LevelBg[9];
            // The generator index is assigned inside the loop, so with an empty
            // StartPlatformSprite array the background changes but numberSpritePlatform keeps its
            // previous value; the same holds in every branch below.
            for (int x = 0; x < StartPlatformSprite.Length; x++)
            {

                StartPlatformSprite[x].sprite = StartPlatform[9];
                // Rewritten with the same value on each pass, so all that matters is that the loop
                // runs at least once.
                Generator.numberSpritePlatform = 9;
                // Logs the background name once per start platform renderer, for example three
                // times for three renderers.
                Debug.Log(BgImage.sprite.name);

            }
        }else
        {
            // Levels 0 to 5 draw from three themes, 6 to 11 from two, and 12 to 14 have one fixed
            // theme each. Any other NumberLevel, such as -1 or 15, matches no case, so the
            // background, the start platforms and the generator index keep what they held before.
            switch (GlobalData.NumberLevel)
        {
            // Levels 0, 1 and 2 share the pool of themes 10, 2 and 20 with the same mapping; they
            // differ only in that levels 1 and 2 log the background name.
            case 0:
                {
                    // With int arguments Random.Range excludes the maximum, so Range(0, 3) returns
                    // 0, 1 or 2 with equal chance; a draw of 2, for example, selects theme 20
                    // below.
                    RandomSprite = UnityEngine.Random.Range(0, 3);
                    switch (RandomSprite)
                    {

                        // Draw 0 maps to theme 10, which levels 1 and 2 also use for draw 0.
                        case 0:
                            BgImage.sprite = LevelBg[10];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                // The loop index x only selects the renderer; the theme index
                                // stays fixed for every pass.
                                StartPlatformSprite[x].sprite = StartPlatform[10];
                                Generator.numberSpritePlatform = 10;

                            }

                            break;
                        // Draw 1 maps to theme 2, so case labels and theme indices differ; match
                        // them by reading the assignments, not the labels.
                        case 1:
                            BgImage.sprite = LevelBg[2];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[2];
                                Generator.numberSpritePlatform = 2;

                            }

                            break;
                        // Draw 2 maps to theme 20. The switch has no default, and Range(0, 3)
                        // never needs one because it cannot return 3.
                        case 2:
                            BgImage.sprite = LevelBg[20];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[20];
                                Generator.numberSpritePlatform = 20;

                            }

                            break;
                    }
                   
                    break;
                }
           
            // Same pool and mapping as level 0 (draw 0 to theme 10, 1 to 2, 2 to 20), plus a log
            // of the background name on every loop pass.
            case 1:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 3);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[10];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[10];
                                Generator.numberSpritePlatform = 10;
                                Debug.Log(BgImage.sprite.name);
                            }

                            break;
                        case 1:
                            BgImage.sprite = LevelBg[2];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[2];
                                Generator.numberSpritePlatform = 2;
                                Debug.Log(BgImage.sprite.name);
                            }

                            break;
                        case 2:
                            BgImage.sprite = LevelBg[20];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[20];
                                Generator.numberSpritePlatform = 20;
                                Debug.Log(BgImage.sprite.name);
                            }
                            
                            break;
                    }
                    break;
                }
            // Identical to level 1, with themes 10, 2 and 20 and logging, so a change meant for
            // all of levels 0 to 2 has to be made in three places.
            case 2:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 3);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[10];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[10];
                                Generator.numberSpritePlatform = 10;
                                Debug.Log(BgImage.sprite.name);
                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[2];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[2];
                                Generator.numberSpritePlatform = 2;
                                Debug.Log(BgImage.sprite.name);
                            }
                            break;
                        case 2:
                            BgImage.sprite = LevelBg[20];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[20];
                                Generator.numberSpritePlatform = 20;
                                Debug.Log(BgImage.sprite.name);
                            }
                               
                            break;
                    }
                    break;
                }
            // Levels 3 and 4 use the pool 11, 1 and 7 for draws 0, 1 and 2, without logging.
            case 3:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 3);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[11];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[11];
                                Generator.numberSpritePlatform = 11;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[1];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[1];
                                Generator.numberSpritePlatform = 1;

                            }
                            break;
                        case 2:
                            BgImage.sprite = LevelBg[7];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[7];
                                Generator.numberSpritePlatform = 7;

                            }
                            break;
                    }
                    break;
                }
            // Same pool and mapping as level 3.
            case 4:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 3);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[11];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[11];
                                Generator.numberSpritePlatform = 11;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[1];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[1];
                                Generator.numberSpritePlatform = 1;

                            }
                            break;
                        case 2:
                            BgImage.sprite = LevelBg[7];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[7];
                                Generator.numberSpritePlatform = 7;

                            }
                            break;
                    }
                    break;
                }
            // Level 5 keeps themes 11 and 7 from levels 3 and 4, but draw 1 gives theme 0 instead
            // of theme 1.
            case 5:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 3);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[11];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[11];
                                Generator.numberSpritePlatform = 11;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[0];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[0];
                                Generator.numberSpritePlatform = 0;

                            }
                            break;
                        case 2:
                            BgImage.sprite = LevelBg[7];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[7];
                                Generator.numberSpritePlatform = 7;

                            }
                            break;
                    }
                    break;
                }
            // From level 6 on, each pool has two themes; level 6 picks 14 or 21.
            case 6:
                {
                    // Range(0, 2) yields only 0 or 1. Adding a third theme to one of these levels
                    // needs the upper bound raised to 3 as well as a new case, or the new case is
                    // never reached.
                    RandomSprite = UnityEngine.Random.Range(0, 2);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[14];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[14];
                                Generator.numberSpritePlatform = 14;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[21];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[21];
                                Generator.numberSpritePlatform = 21;

                            }
                            break;
                    }
                    break;
                }
            // Level 7 picks theme 5 or theme 0, sharing theme 0 with draw 1 of level 5.
            case 7:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 2);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[5];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[5];
                                Generator.numberSpritePlatform = 5;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[0];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[0];
                                Generator.numberSpritePlatform = 0;

                            }
                            break;
                    }
                    break;
                }
            // Level 8 picks theme 6 or 13.
            case 8:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 2);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[6];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[6];
                                Generator.numberSpritePlatform = 6;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[13];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[13];
                                Generator.numberSpritePlatform = 13;

                            }
                            break;
                    }
                    break;
                }
            // Level 9 picks theme 12 or 16.
            case 9:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 2);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[12];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[12];
                                Generator.numberSpritePlatform = 12;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[16];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[16];
                                Generator.numberSpritePlatform = 16;

                            }
                            break;
                    }
                    break;
                }
            // Level 10 picks theme 15 or 19.
            case 10:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 2);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[15];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[15];
                                Generator.numberSpritePlatform = 15;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[19];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[19];
                                Generator.numberSpritePlatform = 19;

                            }
                            break;
                    }
                    break;
                }
            // Level 11 picks theme 3 or 4.
            case 11:
                {
                    RandomSprite = UnityEngine.Random.Range(0, 2);
                    switch (RandomSprite)
                    {

                        case 0:
                            BgImage.sprite = LevelBg[3];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[3];
                                Generator.numberSpritePlatform = 3;

                            }
                            break;
                        case 1:
                            BgImage.sprite = LevelBg[4];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[4];
                                Generator.numberSpritePlatform = 4;

                            }
                            break;
                    }
                    break;
                }
            // Levels 12 to 14 make no draw, so RandomSprite is left unchanged and the theme is
            // fixed; level 12 always uses theme 17.
            case 12:
                {
                    BgImage.sprite = LevelBg[17];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[17];
                                Generator.numberSpritePlatform = 17;

                            }
                    break;
                }
            // Level 13 always uses theme 8.
            case 13:
                {
                    BgImage.sprite = LevelBg[8];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[8];
                                Generator.numberSpritePlatform = 8;

                            }
                    break;
                }
            // Level 14 always uses theme 18 and is the last case, so a NumberLevel of 15 or more
            // leaves the background and start platforms with their Inspector sprites.
            case 14:
                {
                    BgImage.sprite = LevelBg[18];
                            for (int x = 0; x < StartPlatformSprite.Length; x++)
                            {

                                StartPlatformSprite[x].sprite = StartPlatform[18];
                                Generator.numberSpritePlatform = 18;

                            }
                    break;
                }
            
            
                }
}

        
            
    }
}
