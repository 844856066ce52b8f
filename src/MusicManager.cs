/*
 * Keeps one music object alive across scene loads and crossfades between a pre-game track and a
 * game track while the active scene is named "Game". On Start, the first instance counted in
 * GlobalData.CountMusic keeps itself and renames itself, while later instances destroy the object
 * named "Musics". Each frame, StartMusic picks which source fades in, and both sources stop
 * outside the "Game" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    public AudioSource GameMusic;
    public AudioSource PreGameMusic;

    [Space(10f)]
    public bool StartMusic;

    private GameObject thisGameObject;

    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        ManagerSoundMusic();
    }

    private void Init()
    {
        if (GlobalData.CountMusic == 0)
        {
            thisGameObject = this.gameObject;
            // The new name stops GameObject.Find("Musics") in later instances from matching this
            // object.
            this.gameObject.name = "Current Music object";
            GlobalData.CountMusic += 1;
        }
        else
        {
            Destroy(GameObject.Find("Musics"));
        }

        PreGameMusic.volume = 1;
        GameMusic.volume = 0;

        GameMusic.Stop();
    }

    private void ManagerSoundMusic()
    {
        if (SceneManager.GetActiveScene().name != "Game")
        {
            GameMusic.Stop();
            PreGameMusic.Stop();
            return;
        }

        if (StartMusic)
        {
            if (!GameMusic.isPlaying)
            {
                GameMusic.Play();
            }

            // At a rate of 2 per second, a full crossfade takes about 0.5 s, or roughly 30 frames
            // at 60 fps. AudioSource clamps volume to 0..1, so the volume can reach exactly 0 for
            // the check below.
            PreGameMusic.volume -= Time.deltaTime * 2;
            GameMusic.volume += Time.deltaTime * 2;

            if (PreGameMusic.volume == 0)
            {
                PreGameMusic.Stop();
            }
        }
        else
        {
            if (!PreGameMusic.isPlaying)
            {
                PreGameMusic.Play();
            }

            GameMusic.volume -= Time.deltaTime * 2;
            PreGameMusic.volume += Time.deltaTime * 2;

            if (GameMusic.volume == 0)
            {
                GameMusic.Stop();
            }
        }
    }
}
