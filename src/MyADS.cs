/*
 * Downloads icon images from the wwwIcon URLs in a coroutine and puts each one into the Image at
 * the same index. It also opens links on request and reads a saved "day" value from PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MyADS : MonoBehaviour
{
    public string[] wwwIcon;
    public Image[] sprite;

    private int _currentDay;

    private void Start()
    {
        StartCoroutine(LoadImageUrl());

        if (PlayerPrefs.HasKey("day"))
        {
            _currentDay = PlayerPrefs.GetInt("day");
        }
    }

    IEnumerator LoadImageUrl()
    {
        for (int i = 0; i < wwwIcon.Length; i++)
        {
            WWW www = new WWW(wwwIcon[i]);
            // Yielding on the WWW object makes each download finish before the next one starts.
            yield return www;
            if (i < sprite.Length)
            {
                // The rect is cut from the texture's bottom-left corner, and the pivot is
                // normalized, so (0.1, 0.1) sits near that corner.
                Sprite spr = Sprite.Create(www.texture, new Rect(0,0, 100, 100), new Vector2(0.1f, 0.1f));
                sprite[i].sprite = spr;
            }
            else
            {
                Sprite spr = Sprite.Create(www.texture, new Rect(0,0, 1024, 500), new Vector2(0.1f, 0.1f));
                sprite[i].sprite = spr;
            }
        }
    }

    public void OpenUrl(string _url) 
    {
        Application.OpenURL(_url);
    }
}
