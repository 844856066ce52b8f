/*
 * Drives a falling obstacle that drops while it is not on a platform and slides sideways in a
 * random direction. It damages the player on contact and destroys itself. Start picks the
 * obstacle's sprite from the name of the sprite on the "BG" image. FixedUpdate samples a small
 * circle at the object's position against the platform and player layers, and Update moves the
 * obstacle using the IsPlatform flag that this sampling sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObstracleManager : MonoBehaviour
{
    public LayerMask WatsIsPlatform;
    public LayerMask WatsIsPlayer;
    public bool IsPlatform;
    public bool IsPlayer;
    public Sprite[] SpriteBody;

    private SpriteRenderer sr;
    private int RandDir;
    private float timer;
    private Image BG;
    private GameObject LastPlatform;

    static Dictionary<string, int> bm;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        BG = GameObject.Find("BG").GetComponent<Image>();

        InitSpriteBody();
    }

    private void FixedUpdate()
    {
        LayerDetected();
    }

    private void Update()
    {
        MoveObstracle();
    }

    /// <summary>
    /// Background names not listed here leave the renderer's sprite unchanged, and several
    /// backgrounds share one SpriteBody entry.
    /// </summary>
    private void InitSpriteBody()
    {
        switch (BG.sprite.name)
        {
            case "BG-04":
                sr.sprite = SpriteBody[1];
                break;

            case "BG-05":
                sr.sprite = SpriteBody[1];
                break;

            case "BG-15":
                sr.sprite = SpriteBody[0];
                break;

            case "BG-22":
                sr.sprite = SpriteBody[0];
                break;

            case "BG-17":
                sr.sprite = SpriteBody[2];
                break;

            case "BG-13":
                sr.sprite = SpriteBody[3];
                break;

            case "BG-09":
                sr.sprite = SpriteBody[4];
                break;
        }

    }

    private void LayerDetected()
    {
        // Both checks use a circle of radius 0.1 at the object's position. The Collider2D result
        // becomes a bool through Unity's implicit object-to-bool check.
        IsPlatform = Physics2D.OverlapCircle(transform.position, 0.1f, WatsIsPlatform);

        IsPlayer = Physics2D.OverlapCircle(transform.position, 0.1f, WatsIsPlayer);

        if (IsPlayer)
        {
            FindObjectOfType<GameManager>().DamagePlayer();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// While the obstacle is on a platform, the timer is held at 0.2 and it slides 0.01 per frame
    /// in RandDir. After it leaves, it keeps sliding until the timer runs out and then falls 0.04
    /// per frame. Every falling frame draws a new RandDir of 0 or 1, because the int upper bound of
    /// Random.Range is exclusive.
    /// </summary>
    private void MoveObstracle()
    {
        if (IsPlatform == false)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;

                switch (RandDir)
                {
                    case 0:
                        transform.Translate(transform.right * 0.01f);
                        break;
                    case 1:
                        transform.Translate(-transform.right * 0.01f);
                        break;
                }
            }
            else
            {
                transform.Translate(-transform.up * 0.04f);
                RandDir = Random.Range(0, 2);
            }
        }
        else if (IsPlatform == true)
        {
            timer = 0.2f;
            switch (RandDir)
            {
                case 0:
                    transform.Translate(transform.right * 0.01f);
                    break;
                case 1:
                    transform.Translate(-transform.right * 0.01f);
                    break;
            }
        }
    }
}
