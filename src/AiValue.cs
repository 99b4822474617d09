/*
 * Holds one tuning number per AI difficulty and returns the one that matches the current
 * MatchManager flags. Easy is used whenever isHardAi is false. Otherwise hard is used unless
 * isProAi is true, so isProAi only matters once isHardAi is set.
 */
using UnityEngine;

public class AiValue
{
    private float easy;
    private float hard;
    private float pro;
    private float easyFluctuate;
    private float hardFluctuate;
    private float proFluctuate;

    /// <summary>
    /// The fluctuations default to zero, so value then returns exactly what valuePrecise returns.
    /// </summary>
    public AiValue(float easy, float hard, float pro)
    {
        this.easy = easy;
        this.hard = hard;
        this.pro = pro;
        this.easyFluctuate = 0;
        this.hardFluctuate = 0;
        this.proFluctuate = 0;
    }

    public AiValue(float easy, float hard, float pro, float easyFluctuate, float hardFluctuate, float proFluctuate)
    {
        this.easy = easy;
        this.hard = hard;
        this.pro = pro;
        this.easyFluctuate = easyFluctuate;
        this.hardFluctuate = hardFluctuate;
        this.proFluctuate = proFluctuate;
    }

    /// <summary>
    /// Scales the chosen base by a random factor in [1 - f, 1 + f]; for example, easy 10 with
    /// easyFluctuate 0.2 gives a result between 8 and 12.
    /// </summary>
    public float value
    {
        get
        {
            if (!MatchManager.isHardAi)
            {
                return (easy * (1f + UnityEngine.Random.Range(-this.easyFluctuate, this.easyFluctuate)));
            }
            if (!MatchManager.isProAi)
            {
                return hard * (1f + UnityEngine.Random.Range(-this.hardFluctuate, this.hardFluctuate));
            }
            return pro * (1f + UnityEngine.Random.Range(-this.proFluctuate, this.proFluctuate));
        }
    }

    public float valuePrecise
    {
        get
        {
            if (!MatchManager.isHardAi)
            {
                return this.easy;
            }
            if (!MatchManager.isProAi)
            {
                return this.hard;
            }
            return this.pro;
        }
    }
}
