/*
 * Describes a product made by orders: its base creation time, product and trash weight per item,
 * and experience per item. TimeOnCreate scales the stored time by the player-level factor, and the
 * per-second rates derive from that scaled time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProduceDescription : ItemDescription
{
    public const String RESOURCES_PATH_PRODUCE = "Produce/";

    protected float timeOnCreate;
    public float weight;
    public float trashWeight;

    public float expPerOne;


    public ProduceDescription(String _produceId) : base(_produceId)
    {

    }

    /// <summary>
    /// The setter stores the base time, and the getter divides by the level factor on every read.
    /// For example, 100 s reads as 10 s at level 2.
    /// </summary>
    public float TimeOnCreate
    {
        get
        {
            return timeOnCreate / OrderDescription.GetPlayrLvlSpeedFactor();
        }
        set
        {
            timeOnCreate = value;
        }
    }

    public override String ResourcesPath()
    {
        return RESOURCES_PATH_PRODUCE;
    }

    public override Boolean BuyMethod(Singleton.Currency _currency)
    {
        return true;
    }

    public override void AddShopTileButtonListeners(Button _button, WindowTileIniter _shopTileIniter, Singleton.Currency _currency)
    {
    }

    /// <summary>
    /// Uses the scaled time: a trashWeight of 2 over 10 s gives 0.2 per second.
    /// </summary>
    public float TrashPerSec()
    {
        return trashWeight / TimeOnCreate;
    }

    public float ProductPerSec()
    {
        return weight / TimeOnCreate;
    }
}
