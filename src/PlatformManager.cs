/*
 * Decides each frame whether a platform counts as solid (IsActive) according to TypePlatform, but
 * only for platforms near the player's current platform index. Start turns off collision for
 * platforms that have no sprite. Update disables the component once numberPack falls more than one
 * behind pc.NumberPlatform, and it skips platforms more than one ahead unless they are type 2. It
 * runs TypeManager while ActiveScript is set, and types whose state is settled clear ActiveScript
 * so they are no longer processed.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    public int TypePlatform;
    public int numberPack;

    public bool ActiveScript = true;
    public bool IsActive;
    public bool IsUsed;
    public bool Health;
    public bool Coin;
    public bool Cloud;
    public bool IsObstracle;

    private SpriteRenderer sr;
    private bool alphaMode;

    private float TimerDetroy = 0.8f;
    private PlayerController pc;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        pc = FindObjectOfType<PlayerController>();

        if (sr.sprite == null)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    private void Update()
    {
        // For example, with NumberPlatform 5, pack 3 is disabled, packs 4 to 6 are handled, and
        // pack 7 is skipped unless it is type 2. Disabling does not return early, so the rest of
        // this Update still runs in the current frame.
        if (numberPack< pc.NumberPlatform-1)
        {
            this.enabled = false;
        }

        if (numberPack > pc.NumberPlatform + 1 && TypePlatform != 2)
        {
            return;
        }

        if (ActiveScript)
        {
            TypeManager(TypePlatform);
        }
    }

    private void TypeManager(int _type)
    {
        // Obstacle platforms are never solid. They return before the switch and leave ActiveScript
        // set, so this check repeats every frame.
        if (IsObstracle)
        {
            IsActive = false;
            return;
        }

        switch (_type)
        {
            // Types 0, 4 and 5 set IsActive once, solid for type 0 and not solid for types 4 and
            // 5, and then stop being processed.
            case 0:
                if (!IsActive)
                {
                    IsActive = true;
                }
                ActiveScript = false;
                break;
            // Type 1 stays solid until IsUsed becomes true. It then stays solid for another 0.8 s,
            // after which it hides its sprite, spawns a break effect that is given this renderer,
            // removes the effect after 3 s and stops.
            case 1:
                if (!IsUsed)
                {
                    if (!IsActive)
                    {
                        IsActive = true;
                    }
                }
                else
                {
                    if (TimerDetroy > 0)
                    {
                        if (!IsActive)
                        {
                            IsActive = true;
                        }
                        TimerDetroy -= Time.deltaTime;
                    }
                    else
                    {
                        IsActive = false;
                        sr.enabled = false;
                        GameObject DestroyPlatform = Instantiate(pc.DestroyPlatformEffect[0], transform.position, Quaternion.identity);
                        DestroyPlatform.GetComponent<DestroyPlatformManager>().parentSpriteRender = sr;
                        Destroy(DestroyPlatform, 3f);
                        ActiveScript = false;
                    }
                }
                break;
            case 2:
                // Type 2 blinks. While TimerDetroy counts down, the platform is solid. Afterwards
                // its alpha falls by 3 per second, so a fade from 1 takes about 0.33 s, and the
                // platform is solid only while alpha is above 0.5. Once alpha reaches 0, it rises
                // again. When alpha reaches 1, the timer resets to 2 s, and clearing alphaMode
                // makes the next pass fade out.
                if (TimerDetroy <= 0)
                {
                    if (sr.color.a > 0.5f)
                    {
                        if (!IsActive)
                        {
                            IsActive = true;
                        }
                    }
                    else if (IsActive)
                    {
                        IsActive = false;
                    }

                    if (sr.color.a > 0 == true)
                    {
                        if (alphaMode == false)
                        {
                            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a - Time.deltaTime * 3);
                        }
                        else
                        {
                            sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a + Time.deltaTime * 3);
                        }

                        if (sr.color.a >= 1.0f)
                        {
                            TimerDetroy = 2;
                        }
                    }
                    else if (sr.color.a <= 0)
                    {
                        alphaMode = true;
                        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a + Time.deltaTime);
                    }
                }
                else
                {
                    if (!IsActive)
                    {
                        IsActive = true;
                    }
                    TimerDetroy -= Time.deltaTime;
                    alphaMode = false;
                }
                break;
            case 3:
                // The distance is measured to the first child of the first child. Within 0.5 units
                // the platform is not solid, and otherwise it is solid.
                float D = Vector2.Distance(transform.position, transform.GetChild(0).GetChild(0).position);
                if (D < 0.5f)
                {
                    if (IsActive)
                    {
                        IsActive = false;
                    }
                }
                else
                {
                    if (!IsActive)
                    {
                        IsActive = true;
                    }
                }
                break;
            case 4:
                if (IsActive)
                {
                    IsActive = false;
                }
                ActiveScript = false;
                break;
            case 5:
                if (IsActive)
                {
                    IsActive = false;
                }
                ActiveScript = false;
                break;
        }

    }
}
