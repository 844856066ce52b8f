/*
 * Matches the four child pieces of a breakable platform to the platform's own look. On Start it
 * caches the SpriteRenderer of the first four children, then Init reads the parent's sprite name
 * and copies the matching entry from each of the four sprite arrays onto the pieces. Arrays and
 * children line up in order, so one feeds child 0, two feeds child 1, three feeds child 2 and fowr
 * feeds child 3.
 */
using UnityEngine;

public class DestroyPlatformManager : MonoBehaviour
{
    /// <summary>
    /// Sized to four, so the object needs at least four children, each carrying a SpriteRenderer.
    /// </summary>
    SpriteRenderer[] ChildRender = new SpriteRenderer[4];
    public SpriteRenderer parentSpriteRender;
    public Sprite[] one;
    public Sprite[] two;
    public Sprite[] three;
    public Sprite[] fowr;
    // Start is called before the first frame update
    void Start()
    {
        for(int i = 0; i < ChildRender.Length; i++)
        {
            ChildRender[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();
        }
        Init();
    }
    void Init()
    {
        // Sprite names 1 to 8 select index name minus one. For example, a parent sprite named 3
        // uses one[2], two[2], three[2] and fowr[2]. Any other name leaves the pieces' sprites as
        // they were.
        switch(parentSpriteRender.sprite.name)
        {
            case "1":
                ChildRender[0].sprite = one[0];
                ChildRender[1].sprite = two[0];
                ChildRender[2].sprite = three[0];
                ChildRender[3].sprite = fowr[0];
                break;
            case "2":
                ChildRender[0].sprite = one[1];
                ChildRender[1].sprite = two[1];
                ChildRender[2].sprite = three[1];
                ChildRender[3].sprite = fowr[1];
                break;
            case "3":
                ChildRender[0].sprite = one[2];
                ChildRender[1].sprite = two[2];
                ChildRender[2].sprite = three[2];
                ChildRender[3].sprite = fowr[2];
                break;
            case "4":
                ChildRender[0].sprite = one[3];
                ChildRender[1].sprite = two[3];
                ChildRender[2].sprite = three[3];
                ChildRender[3].sprite = fowr[3];
                break;
            case "5":
                ChildRender[0].sprite = one[4];
                ChildRender[1].sprite = two[4];
                ChildRender[2].sprite = three[4];
                ChildRender[3].sprite = fowr[4];
                break;
            case "6":
                ChildRender[0].sprite = one[5];
                ChildRender[1].sprite = two[5];
                ChildRender[2].sprite = three[5];
                ChildRender[3].sprite = fowr[5];
                break;
            case "7":
                ChildRender[0].sprite = one[6];
                ChildRender[1].sprite = two[6];
                ChildRender[2].sprite = three[6];
                ChildRender[3].sprite = fowr[6];
                break;
            case "8":
                ChildRender[0].sprite = one[7];
                ChildRender[1].sprite = two[7];
                ChildRender[2].sprite = three[7];
                ChildRender[3].sprite = fowr[7];
                break;
            case "9":
                // Name 9 uses index 8 for the two middle pieces only and clears children 0 and 3,
                // so two and three need nine entries while one and fowr need eight.
                ChildRender[0].sprite = null;
                ChildRender[1].sprite = two[8];
                ChildRender[2].sprite = three[8];
                ChildRender[3].sprite = null;
                break;
        }
    }
}
