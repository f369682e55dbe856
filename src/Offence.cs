/*
 * Tracks a wanted level raised by pedestrian kills, car explosions and cop kills. The level is
 * shown as zero to three stars with a siren, and CreateAI is asked to spawn police at set levels.
 * Instance is set in Awake, so other objects can report offences through it once Start runs.
 */
using UnityEngine;

public class Offence : MonoBehaviour
{
    public GameObject[] stars;

    public AudioSource sirenFX;

    public static Offence Instance;

    int pedastrianKilled;
    int carsExploded;
    int copsKilled;

    int currentOffenceLevel;

    private void Awake()
    {
        Instance = this;
    }
    void Start ()
    {
        ShowStars(0);
	}
    public void PedastrianKilled()
    {
        pedastrianKilled++;
        DangerousLevelUp(1);
    }
    public void CarsExploded()
    {
        carsExploded++;
        DangerousLevelUp(1);
    }
    public void CopsKilled()
    {
        copsKilled++;
        DangerousLevelUp(2);
    }
    /// <summary>
    /// If no cop can be spawned for the new level, the same amount is taken back, so the level
    /// stays raised only when a spawn succeeded or none was needed. For example, level 3 plus a cop
    /// kill gives 5, which needs no spawn, so it stays at 5.
    /// </summary>
    void DangerousLevelUp(int amount)
    {
        currentOffenceLevel += amount;

        CheckStars();

        if (!CreateCop())
        {
            DangerousLevelDown(amount);
        }
    }
    public void DangerousLevelDown(int amount)
    {
        currentOffenceLevel -= amount;
        // Only lowering clamps the level to the range 0 to 100; raising adds without a limit.
        currentOffenceLevel = Mathf.Clamp(currentOffenceLevel, 0, 100);

        CheckStars();
    }
    void CheckStars()
    {
        // Levels 2 to 3 show one star, 4 to 5 two stars, and 6 or more three stars.
        if(currentOffenceLevel >= 6)
        {
            ShowStars(3);
        }
        else if (currentOffenceLevel >= 4)
        {
            ShowStars(2);
        }
        else if (currentOffenceLevel >= 2)
        {
            ShowStars(1);
        }
        else
        {
            ShowStars(0);
        }
    }
    bool CreateCop()
    {
        // The spawn argument rises with the level: 6 or more uses 2, exactly 4 uses 1, and exactly
        // 2 uses 0. Nearby spawns are tried up to 10 times before far ones. Levels 0, 1, 3 and 5
        // need no spawn and count as success.
        if (currentOffenceLevel >= 6)
        {
            for(int i = 0; i < 10; i++)
            {
                if(CreateAI.CREATE_AI.CreateAICopNear(2))
                {
                    return true;
                }
            }
            for (int i = 0; i < 10; i++)
            {
                if(CreateAI.CREATE_AI.CreateAICopFar(2))
                {
                    return true;
                }
            }
            return false;
        }
        else if (currentOffenceLevel == 4)
        {
            for (int i = 0; i < 10; i++)
            {
                if (CreateAI.CREATE_AI.CreateAICopNear(1))
                {
                    return true;
                }
            }
            for (int i = 0; i < 10; i++)
            {
                if (CreateAI.CREATE_AI.CreateAICopFar(1))
                {
                    return true;
                }
            }
            return false;
        }
        else if (currentOffenceLevel == 2)
        {
            for (int i = 0; i < 10; i++)
            {
                if (CreateAI.CREATE_AI.CreateAICopNear(0))
                {
                    return true;
                }
            }
            for (int i = 0; i < 10; i++)
            {
                if (CreateAI.CREATE_AI.CreateAICopFar(0))
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return true;
        }
    }
    void ShowStars(int num)
    {
        foreach(GameObject star in stars)
        {
            star.gameObject.SetActive(false);
        }
        // num must not exceed the number of stars.
        for(int i = 0; i < num; i++)
        {
            stars[i].SetActive(true);
        }
        // The siren plays whenever at least one star shows. Calling Play again on a playing source
        // restarts its clip.
        if (sirenFX)
        {
            if (num == 0)
            {
                sirenFX.Stop();
            }
            else
            {
                sirenFX.Play();
            }
        }   
    }
}
