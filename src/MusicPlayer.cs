/*
 * Chooses and controls background music through a BgmPlayer component on the same GameObject,
 * turning the selected MusicType or a fixed screen name into a resource path under the track
 * folder. Play and GameSet both build their path from MusicName, and both do nothing when the type
 * is None. The BgmPlayer reference is fetched in Awake, so every play, stop, fade, pause and
 * resume call depends on that component being present; without it GetComponent yields null and the
 * first call throws. DontDestroy keeps the object alive across scene loads and records that in
 * dontDestroyed.
 */
using UnityEngine;

public class MusicPlayer : SingletonMonobehaviour<MusicPlayer>
{

    public enum MusicType
    {
        Fun,
        Danger,
        Assault,
        Compete,
        None
    }

    /// <summary>
    /// Resource folder prefix of every track.
    /// </summary>
    const string path = "MusicPlayingScripts/";

    /// <summary>
    /// Selected gameplay track, read through MusicName on every Play and GameSet call.
    /// </summary>
    public MusicType music;

    BgmPlayer bgmPlayer;

    [HideInInspector]
    public bool dontDestroyed;

    /// <summary>
    /// The fallback "Fun" is returned only for values outside the declared members, such as an
    /// integer cast to MusicType.
    /// </summary>
    public string MusicName
    {
        get
        {
            switch (music)
            {
                case MusicType.Fun: return "Fun";
                case MusicType.Danger: return "Danger";
                case MusicType.Assault: return "Assault";
                case MusicType.Compete: return "Compete";
                case MusicType.None: return "None";
            }
            return "Fun";
        }
    }


	void Awake ()
    {
        bgmPlayer = GetComponent<BgmPlayer>();
    }

    public void DontDestroy()
    {
        dontDestroyed = true;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Starts the whistle effect and then switches the music to the game-set track at once, so the
    /// two overlap rather than run one after the other.
    /// </summary>
    public void WhistleStop()
    {
        SoundEffectPlayer.Instance.PlayWhistle(555);
        GameSet();
    }

    public void Play()
    {
        if (MusicName == "None") return;
        // For Danger this builds "MusicPlayingScripts/Danger".
        bgmPlayer.PlayMain(path+MusicName);
    }

    public void PlayGameSelector()
    {
        bgmPlayer.PlayMain(path+"GameSelector");
    }

    public void PlayIntermediateScreen()
    {
        bgmPlayer.PlayMain(path+"IntermediateScreen");
    }

    public void PlayMatchResult()
    {
        bgmPlayer.PlayMain(path+"MatchResult");
    }

    public void PlayTitleScreen()
    {
        bgmPlayer.PlayMain(path+"TitleScreen");
    }

    public void PlayGameIntro()
    {
        bgmPlayer.PlayMain(path+"GameIntro");
    }

    public void PlayTutorial()
    {
        bgmPlayer.PlayMain(path+"Tutorial");
    }

    public void PlayGameResult1()
    {
        bgmPlayer.PlayMain(path+"GameResult1");
    }

    public void PlayGameResult2()
    {
        bgmPlayer.PlayMain(path+"GameResult2");
    }

    public void PlaySecretRoom()
    {
        bgmPlayer.PlayMain(path+"SecretRoom");
    }

    public void PlayRematch()
    {
        bgmPlayer.PlayMain(path+"Rematch");
    }

    public void GameSet()
    {
        if (MusicName == "None") return;
        // The suffix is appended directly to the track name, so Assault maps to
        // "MusicPlayingScripts/AssaultGameSet"; each MusicType other than None needs a resource
        // with that combined name.
        bgmPlayer.PlayMain(path+MusicName+"GameSet");
    }



    public void Stop()
    {
        bgmPlayer.StopMain();
    }

    public void FadeOut()
    {
        bgmPlayer.StopMainFade();
    }

    public void PauseBGM()
    {
        bgmPlayer.PauseMain();
    }

    public void ResumeBGM()
    {
        bgmPlayer.ResumeMain();
    }
}
