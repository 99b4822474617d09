/*
 * Runs a slot-machine reveal that slides game banners from startPoint toward endPoint and stops
 * when the chosen game reaches x = 0. Start loads allGames from the GameInfoList resource, and
 * both spin coroutines look up the target there by systemGameName. SpinCustom moves only the
 * target banner. SpinRandom launches banners with icons from a shuffle bag, one every gapTime,
 * from a pool of maxBanner slots, and adds the target once spinUntilRank banners have been
 * launched. While the random spin is in State 0, a touch in Update speeds up time. Both coroutines
 * end with the target's grow animation, a sound and the game intro.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlotGameManager : SingletonMonobehaviour<SlotGameManager>
{
    /// <summary>
    /// Pool size; banners, isMovings and rankBanners are parallel arrays indexed by pool slot.
    /// </summary>
    const int maxBanner = 10;
    public GIGameBanner bannerPrefab;
    public Vector3 startPoint;
    public Vector3 endPoint;
    [HideInInspector]
    public int State = -1;
    List<GameInfo> allGames = new List<GameInfo>();
    public ParticleSystem phang;
    GIGameBanner[] banners = new GIGameBanner[maxBanner];
    bool[] isMovings = new bool[maxBanner];
    /// <summary>
    /// Launch rank of the banner in each slot; its start time is rank * gapTime.
    /// </summary>
    int[] rankBanners = new int[maxBanner];
    public float waitAfterSetCenter = 0.2f;


    [Header("Random")]
    public int spinUntilRank = 30;
    public float moveTime = 0.2f;
    public float gapTime = 0.08f;

    [Header("Sound")]
    public float soundGap = 0.1f;
    public string tackSoundMethod;
    public string boomSoundMethod;

    bool skip = false;
    /// <summary>
    /// Besides speeding up the spin, this value is compared with Time.timeScale to mute tack sounds
    /// while the spin is skipped.
    /// </summary>
    float kTimescale = 20;

    bool isRandomMode = false;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(startPoint, 0.1f);
        Gizmos.DrawWireSphere(endPoint, 0.1f);
    }

    void Start ()
    {
        var all = Resources.Load<GameInfoList>("GameInfoList");
        foreach (var obj in all.GetAllInfos(false))
        {
            allGames.Add(obj);
        }
    }
	
	void Update ()
    {
        if (isRandomMode && State == 0)
        {
            Vector3 touchPosition;
            // Only the Began phase counts, and skip blocks repeats, so one touch triggers the
            // speed-up once.
            if (!skip && InputUtility.GetTouchStateAnywhere(out touchPosition) == TouchState.Began)
            {
                skip = true;
                // countTime grows by Time.deltaTime, so the whole spin runs 20 times faster.
                Time.timeScale = kTimescale;
                SoundEffectPlayer.Instance.PlayOrchestralHit(555);
                SoundEffectPlayer.Instance.PlayNoiseHit(555);
            }
        }
    }

    public void SpinCustom(string systemGameName)
    {
        StartCoroutine(CRSpinCustom(systemGameName, 1.7f));
    }

    public void SpinRandom(string systemGameName)
    {
        isRandomMode = true;
        StartCoroutine(CRSpinRandom(systemGameName, 1.7f));
    }

    IEnumerator CRSpinCustom(string systemGameName, float firstDelay)
    {
        yield return new WaitForSeconds(firstDelay);

        GameInfo targetGame = null;
        // No break, so the last match wins; with no match targetGame stays null.
        foreach (var g in allGames)
        {
            if (systemGameName == g.systemGameName)
            {
                targetGame = g;
            }
        }

        GIGameBanner targetBanner = Instantiate(bannerPrefab) as GIGameBanner;
        targetBanner.sprite.enabled = true;
        targetBanner.sprite.sprite = targetGame.gameIcon;
        targetBanner.transform.position = startPoint;
        targetBanner.sprite.sortingOrder = 9999;

        float countTime = 0;
        SoundEffectPlayer.Instance.PlaySoundByName(tackSoundMethod);
        phang.Play();
        while (true)
        {
            // Lerp clamps t to 0..1; with moveTime 0.2 the banner reaches endPoint after 0.2 s
            // unless x crosses 0 first.
            targetBanner.transform.position = Vector3.Lerp(startPoint, endPoint, countTime / moveTime);
            if (targetBanner != null)
            {
                if (targetBanner.transform.position.x <= 0)
                {
                    // diff = -x, so the new x is exactly 0.
                    var diff = 0 - targetBanner.transform.position.x;
                    targetBanner.transform.position = new Vector3(targetBanner.transform.position.x + diff, targetBanner.transform.position.y, targetBanner.transform.position.z);
                    break;
                }
            }
            countTime += Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(waitAfterSetCenter);

        targetBanner.PlayGrow();

        yield return new WaitForSeconds(0.1f);
        phang.Stop();
        SoundEffectPlayer.Instance.PlaySoundByName(boomSoundMethod);
        GameIntro.Instance.PlayIntroRoutine();
    }

    IEnumerator CRSpinRandom(string systemGameName, float firstDelay)
    {
        yield return new WaitForSeconds(firstDelay);

        // Every game except the target goes in with weight 1, so filler icons never show the
        // target.
        var bags = new ShuffleBag<GameInfo>();
        GameInfo targetGame = null;
        foreach (var g in allGames)
        {
            if (systemGameName != g.systemGameName)
            {
                bags.Add(g, 1);
            }
            else
            {
                targetGame = g;
            }
        }

        GIGameBanner targetBanner = null;
        int countBanner = 0;
        float countTime = 0;

        float soundCD = soundGap;
        while (true)
        {
            if (countTime >= 0.2f)
            {
                State = 0;
            }
            for (int i = 0; i < maxBanner; i++)
            {
                if (isMovings[i])
                {
                    var banner = banners[i].transform;
                    var startTime = rankBanners[i] * gapTime;
                    var sqr = Vector3.SqrMagnitude(banner.position - endPoint);
                    // Within about 0.003 units of endPoint the slot is freed and hidden so it can
                    // be reused.
                    if (sqr <= 0.00001f)
                    {
                        isMovings[i] = false;
                        banners[i].sprite.enabled = false;
                    }
                    else
                    {
                        // For rank 5 with gapTime 0.08 and moveTime 0.2, t = (countTime - 0.4) /
                        // 0.2.
                        banner.position = Vector3.Lerp(startPoint, endPoint, (countTime - startTime) / moveTime);
                    }
                }
            }
            if (targetBanner != null)
            {
                if (targetBanner.transform.position.x <= 0)
                {
                    Time.timeScale = 1;
                    var diff = 0 - targetBanner.transform.position.x;
                    var index = System.Array.FindIndex(banners, p => p == targetBanner);
                    Debug.Log(index + "_" + rankBanners[index] + "_" + banners[index].sprite.sprite.name);
                    for (int i = 0; i < maxBanner; i++)
                    {
                        if (banners[i] != null)
                        {
                            Debug.Log(rankBanners[i]);
                            // t = (moveTime/2 + diffRank*gapTime)/moveTime puts the target
                            // (diffRank 0) at t = 0.5; with moveTime 0.2 and gapTime 0.08, one
                            // rank earlier gives t = 0.9, and two ranks later gives -0.3, clamped
                            // to startPoint.
                            var diffRank = rankBanners[index] - rankBanners[i];
                            var banner = banners[i].transform;
                            banner.position = Vector3.Lerp(startPoint, endPoint, (moveTime/2 + diffRank * gapTime) / moveTime);
                        }
                    }
                    break;
                }
            }
            countTime += Time.deltaTime;

            var previousCount = countBanner;
            // Number of banners that should have launched by now, e.g. countTime 0.17 with gapTime
            // 0.08 gives 3. A long frame, as when sped up, launches several ranks in one pass.
            countBanner = (int)(countTime / gapTime) + 1;

            for (int current = previousCount; current < countBanner; current++)
            {
                GIGameBanner freeBanner = null;
                int index = -1;
                // Takes the first idle slot and creates its banner on first use; if all slots are
                // moving, this rank is launched with no banner.
                for (int i = 0; i < maxBanner; i++)
                {
                    if (!isMovings[i])
                    {
                        if (banners[i] == null)
                        {
                            banners[i] = Instantiate(bannerPrefab) as GIGameBanner;
                        }
                        freeBanner = banners[i];
                        index = i;
                        break;
                    }
                }
                // If no slot is free, targetBanner stays null and the target is tried again at the
                // next rank.
                if (current >= spinUntilRank && targetBanner == null)
                {
                    if (freeBanner != null)
                    {
                        isMovings[index] = true;
                        rankBanners[index] = current;
                        freeBanner.sprite.enabled = true;
                        freeBanner.sprite.sprite = targetGame.gameIcon;
                        freeBanner.transform.position = startPoint;
                        // Drawn above the filler banners.
                        freeBanner.sprite.sortingOrder = 9999;
                        targetBanner = freeBanner;
                        // Tack sounds are muted while the spin is sped up.
                        if (Time.timeScale != kTimescale)
                        {
                            SoundEffectPlayer.Instance.PlaySoundByName(tackSoundMethod);
                        }
                    }
                }
                else if (freeBanner != null)
                {
                    isMovings[index] = true;
                    rankBanners[index] = current;
                    freeBanner.sprite.enabled = true;
                    freeBanner.sprite.sprite = bags.Next().gameIcon;
                    freeBanner.transform.position = startPoint;
                    if (Time.timeScale != kTimescale)
                    {
                        SoundEffectPlayer.Instance.PlaySoundByName(tackSoundMethod);
                    }
                }
            }

            yield return null;
        }
        State = 1;
        phang.Play();
        yield return new WaitForSeconds(waitAfterSetCenter);
        phang.Stop();
        targetBanner.PlayGrow();

        // Other moving banners play their out animation while the target grows.
        for (int i = 0; i < maxBanner; i++)
        {
            if (isMovings[i] && banners[i] != null && banners[i] != targetBanner)
            {
                banners[i].PlayOut();
            }
        }

        yield return new WaitForSeconds(0.1f);
        SoundEffectPlayer.Instance.PlaySoundByName(boomSoundMethod);
        GameIntro.Instance.PlayIntroRoutine();
    }
}
