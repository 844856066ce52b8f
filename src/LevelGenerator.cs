/*
 * Builds the level as rows of 13 platforms, each row a new empty GameObject two units above the
 * previous one, with record marker lines between rows. Generate lays out a given number of rows by
 * calling platformPack, which picks each platform's type, sprite and pickup through chained random
 * draws, while Platform makes the bare sprite, collider and PlatformManager. Awake builds the
 * first 10 rows, and later calls to Generate keep stacking rows upward because OldPosY only grows.
 * LineRecord makes marker lines for the last round, the best record and fixed milestones, and
 * Update keeps the latest one centred on the camera's parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGenerator : MonoBehaviour {
    public Vector2 PlayerCurrentPos;
    public GameObject [] OtherObj;
    public LevelManager Lm;
    public int numberSpritePlatform;
    public Sprite [] EatSprite;
    public Sprite Squat;
    public Material fontMaterial;
    public Image BG;
    public GameObject Trip;
    GameObject LineRecordObj;
    public Sprite [] SpriteNumberRecord;
    Transform cameraMainParent;
    /// <summary>
    /// Flips on each start row so those rows alternate between x offsets of -13.85 and -12.85,
    /// staggering the rows by one unit.
    /// </summary>
    bool half;
    int CountPlatforms = 0;
    /// <summary>
    /// Y of the next row; rows sit at -1, 1, 3 and so on, two units apart.
    /// </summary>
    float OldPosY = -1;

    /// <summary>
    /// Runs in Awake, before any Start, so the first 10 rows exist before other objects initialise.
    /// </summary>
    void Awake () {
        Generate (10, true);
    }

    /// <summary>
    /// Only the most recent marker line follows the camera horizontally; earlier lines stay where
    /// they were created.
    /// </summary>
    void Update () {
        if (LineRecordObj != null) {
            LineRecordObj.transform.position = new Vector2 (cameraMainParent.position.x, LineRecordObj.transform.position.y);
        }
    }

    void Start () {
        Init ();
    }

    void Init () {
        cameraMainParent = Camera.main.transform.parent;
    }

    /// <summary>
    /// CountPlatforms counts rows, not single platforms, and is raised after each row is built, so
    /// the checks below see the 1-based number of the row just placed.
    /// </summary>
    public void Generate (int Count, bool isStart) {
        for (int i = 0; i < Count; i++) {
            GameObject newPack = platformPack (OldPosY, isStart);
            newPack.name = "Platforms: " + CountPlatforms;
            CountPlatforms ++;
            // A last-round marker goes halfway between that row and the next, e.g. LastRound 37
            // puts it at y OldPosY + 1 after the 37th row.
            if (GlobalData.LastRound != 0 && CountPlatforms == GlobalData.LastRound) {
                LineRecordObj = LineRecord (OldPosY + 1, 6);
            }
            // When the best record equals the last round, only the last-round line (sprite 6) is
            // drawn. A best record of 0 never matches, because the count is already at least 1
            // here.
            if (CountPlatforms == GlobalData.BestRecord) {
                if (CountPlatforms != GlobalData.LastRound) {
                    LineRecordObj = LineRecord (OldPosY + 1, 7);
                }
            }
            // Milestone lines use sprites 0 to 5. If one shares a row with a record line, it is
            // created after it and replaces it as the line that follows the camera.
            switch (CountPlatforms) {
                case 100:  LineRecordObj = LineRecord (OldPosY + 1, 0);   break;
                case 200:  LineRecordObj = LineRecord (OldPosY + 1, 1);   break;
                case 300:  LineRecordObj = LineRecord (OldPosY + 1, 2); break;
                case 400:  LineRecordObj = LineRecord (OldPosY + 1, 3);   break;
                case 500:  LineRecordObj = LineRecord (OldPosY + 1, 4);  break;
                case 1000: LineRecordObj = LineRecord (OldPosY + 1, 5); break;
            }
            OldPosY += 2;
        }
    }

    GameObject platformPack (float PosY, bool IsStart) {
        GameObject newPack = new GameObject ();
        float PosX;
        // Non-start rows always use the -13.85 offset and set half, so a start row that came next
        // would take the -12.85 offset.
        if (IsStart) {
            if (!half) {
                PosX = PlayerCurrentPos.x - 13.85f;
                half = true;
            } else {
                PosX = PlayerCurrentPos.x - 12.85f;
                half = false;
            }

        } else {
            PosX = PlayerCurrentPos.x - 13.85f;
            half = true;
        }

        // Decides whether the row's first platform is drawn from the positive types (0) or from
        // the active and standard types (1); each later platform's state comes from the previous
        // draw.
        int rand = Random.Range (0, 2);

        // Thirteen platforms 2.5 apart span 30 units, e.g. from x -13.85 to 16.15 relative to the
        // player.
        for (int i = 0; i < 13; i++) {
            GameObject pack = Platform (new Vector2 (PosX, PosY), CountPlatforms);
            pack.transform.SetParent (newPack.transform);
            int rand1 = 0;
            switch (rand) {
                case 0:
                    rand1 = Random.Range (0, 3);
                    pack.GetComponent<PlatformManager> ().TypePlatform = rand1 + 4;
                    // rand1 + 4 equals TypePlatform, 4 to 6; type 6 has no sprite.
                    switch (rand1 + 4) {
                        case 4: pack.GetComponent<SpriteRenderer> ().sprite = Lm.PosivePlatform1 [numberSpritePlatform];  break;
                        case 5: pack.GetComponent<SpriteRenderer> ().sprite = Lm.PosivePlatform2 [numberSpritePlatform];  break;
                        case 6: pack.GetComponent<SpriteRenderer> ().sprite = null;  break;
                    }
                    // Forcing state 1 means two positive platforms never sit next to each other.
                    rand = 1;
                    break;

                case 1:
                    rand1 = Random.Range (0, 50);
                    // Out of 50 values, 10–16 give type 1 and 20–26 give type 2, each a 7-in-50
                    // chance. Both are skipped on the first row, where CountPlatforms is still 0.
                    if (rand1 >= 10 && rand1 < 17 && CountPlatforms != 0) {
                        pack.GetComponent<SpriteRenderer> ().sprite = Lm.ActivePlatform2 [numberSpritePlatform];
                        pack.GetComponent<PlatformManager> ().TypePlatform = 1;
                        if (CountPlatforms != 0) {
                            rand = Random.Range (0, 2);
                        } else {
                            rand = 1;
                        }
                    } else if (rand1 >= 20 && rand1 < 27 && CountPlatforms != 0) {
                        pack.GetComponent<SpriteRenderer> ().sprite = Lm.ActivePlatform3 [numberSpritePlatform];
                        pack.GetComponent<PlatformManager> ().TypePlatform = 2;
                        if (CountPlatforms != 0) {
                            rand = Random.Range (0, 2);
                        } else {
                            rand = 1;
                        }
                    } else {
                        // A trap platform (type 3 with a Trip child) needs draw 5, a row after the
                        // first and the background sprite named BG-20.
                        if (rand1 == 5 && CountPlatforms != 0 && BG.sprite.name == "BG-20") {
                            pack.GetComponent<SpriteRenderer> ().sprite = Lm.ActivePlatform1 [numberSpritePlatform];
                            pack.GetComponent<PlatformManager> ().TypePlatform = 3;
                            GameObject hole = Instantiate (Trip, pack.transform.position, Quaternion.identity);
                            hole.transform.SetParent (pack.transform);
                            hole.transform.localScale = new Vector2 (1.7f,1.7f);
                            // This break leaves the outer switch at once, skipping the pickup and
                            // type-0 setup and leaving rand at 1, so the next platform again draws
                            // from state 1.
                            break;
                        }

                        // Pickups sit 0.7 above the platform and are parented to it, so they move
                        // and are destroyed with it.
                        if (!GlobalData.BonusLevelActive) {
                            int rand2 = Random.Range (0, 500);
                            if (rand1 >= 30 && rand1 <= 31) {
                                pack.GetComponent<PlatformManager>().Coin = true;
                                GameObject coin = Instantiate (OtherObj [0], new Vector2 (pack.transform.position.x, pack.transform.position.y + 0.7f), Quaternion.identity);
                                coin.transform.SetParent(pack.transform);
                            }
                            else if (rand1 >= 40 && rand1 <= 50) {
                                pack.GetComponent<PlatformManager>().Health = true;
                                int rand3 = Random.Range (0, EatSprite.Length);
                                GameObject health = Instantiate (OtherObj [1], new Vector2 (pack.transform.position.x, pack.transform.position.y + 0.7f), Quaternion.identity);
                                health.GetComponent<SpriteRenderer>().sprite = EatSprite[rand3];
                                health.transform.localScale = new Vector2 (0.6f, 0.6f);
                                health.transform.SetParent(pack.transform);
                            }
                            else if (rand2 == 250) {
                                pack.GetComponent<PlatformManager> ().Cloud = true;
                                GameObject Cloud = Instantiate (OtherObj [2], new Vector2 (pack.transform.position.x, pack.transform.position.y + 0.7f), Quaternion.identity);
                                Cloud.transform.localScale = new Vector2 (0.5f, 0.5f);
                                Cloud.transform.SetParent (pack.transform);
                            }
                        } else {
                            // In a bonus level every standard platform carries a coin, and health
                            // and cloud pickups never appear.
                            pack.GetComponent<PlatformManager>().Coin = true;
                            GameObject coin = Instantiate (OtherObj [0], new Vector2 (pack.transform.position.x, pack.transform.position.y + 0.7f), Quaternion.identity);
                            coin.transform.SetParent(pack.transform);
                        }
                        pack.GetComponent<SpriteRenderer> ().sprite = Lm.ActivePlatform1 [numberSpritePlatform];
                        pack.GetComponent<PlatformManager> ().TypePlatform = 0;
                        // On the first row the state stays at 1, so once a positive platform is
                        // placed, that row's remaining platforms are standard.
                        if (CountPlatforms != 0) {
                            rand = Random.Range (0, 2);
                        } else {
                            rand = 1;
                        }
                    }
                    break;
            }
            // Moves the x position along for the next platform of the row.
            PosX += 2.5f;
        }

        return newPack;
    }

    /// <summary>
    /// The 50 × 0.1 scale stretches the Squat sprite into a thin horizontal line centred on the
    /// player's x.
    /// </summary>
    GameObject LineRecord (float posY, int numberSprite) {
        GameObject LineRecord = new GameObject ();
        LineRecord.transform.position = new Vector2 (PlayerCurrentPos.x, posY);
        SpriteRenderer LineSprite = LineRecord.AddComponent <SpriteRenderer> ();
        LineSprite.sprite = Squat;
        LineRecord.transform.localScale =  new Vector2 (50, 0.1f);
        GameObject numberObj = new GameObject ();
        
        if (numberSprite < 6) {
            // The scale and rotation are set before SetParent, which keeps the world transform, so
            // the line's stretch does not distort the number; record sprites (6 and 7) are drawn
            // twice the size of milestone sprites.
            numberObj.transform.localScale =  new Vector2 (0.4f, 0.4f);
        } else {
            numberObj.transform.localScale =  new Vector2 (0.8f, 0.8f);
        }
        SpriteRenderer newLevelSprite = numberObj.AddComponent <SpriteRenderer> ();
        if (GlobalData.NumberLevel == 14) {
            numberObj.transform.rotation = Quaternion.Euler (0, 0, 180);
        }
        newLevelSprite.sprite = SpriteNumberRecord [numberSprite];
        numberObj.transform.SetParent (LineRecord.transform);
        // This local offset is in the line's scaled space, so y 4 × 0.1 puts the number 0.4 world
        // units above the line.
        numberObj.transform.localPosition = new Vector2 (0, 4);

        return LineRecord;
    }

    /// <summary>
    /// numberPack stores the row index, which is 0 for the first row, on the platform's
    /// PlatformManager.
    /// </summary>
    GameObject Platform (Vector2 pos, int numberPack) {
        GameObject platform = new GameObject ();
        SpriteRenderer sprite = platform.AddComponent <SpriteRenderer> ();
        PlatformManager PM = platform.AddComponent <PlatformManager> ();
        PM.numberPack = numberPack;
        platform.transform.localPosition = pos;
        platform.transform.localScale = new Vector2 (0.7f, 0.7f);
        platform.name = "platform";
        platform.tag = "Platform";
        platform.layer = LayerMask.NameToLayer ("Platform");
        BoxCollider2D b2D= platform.AddComponent <BoxCollider2D> ();
        // In local units; with the 0.7 scale, the collider covers 1.4 × 0.406 world units.
        b2D.size = new Vector2 (2, 0.58f);
        
        return platform;
    }
}
