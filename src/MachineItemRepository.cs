/*
 * Builds the fixed catalogue of machine entries. The constructor takes one scene GameObject per
 * machine and wraps each in a MachineDescription. Each entry gets its kind, type, prices, unlock
 * level, worker level, placement data and lifetime, and is appended to the inherited itemList.
 * After all 29 entries are added, a final pass calls InitMaxRepair on every entry in the list, so
 * it sees the finished field values. Lookups go through FindMachine, which wraps the base Find and
 * casts the result, and nothing in this class changes the list after construction.
 */
using UnityEngine;

/// <summary>
/// Subclass of ItemRepository whose only added member is FindMachine; the list it fills and the
/// Find lookup it relies on both come from the base class.
/// </summary>
public class MachineItemRepository : ItemRepository {

    /// <summary>
    /// Takes 29 GameObjects by position, one per machine; because every parameter has the same
    /// type, passing them in another order still compiles and silently attaches each object to the
    /// wrong entry. The order of entries in itemList does not follow the parameter order: LP350 is
    /// the last parameter but the eleventh entry added, and KP30 the thirteenth.
    /// </summary>
    public MachineItemRepository(GameObject _machine_CT16k20,  GameObject _machine_STM_V, GameObject _machine_CT16k25, GameObject _machine_STM_H, GameObject _machine_SMECPL1600,
                                 GameObject _machine_CT6180, GameObject _machine_PSH7140, GameObject _machine_STD30, GameObject _machine_KSH1432, GameObject _machine_STD40,
                                 GameObject _machine_SMECPL25, GameObject _machine_STM_T, GameObject _machine_VTM3L, GameObject _machine_CT61100, GameObject _machine_SMECPL45,
                                 GameObject _machine_VTM9L, GameObject _machine_STD50, GameObject _machine_CT61160, GameObject _machine_KTM25, GameObject _machine_VTM15L,
                                 GameObject _machine_SMECPL80, GameObject _machine_TK611C, GameObject _machine_LG67, GameObject _machine_LCV500, GameObject _machine_V300, GameObject _machine_V700, GameObject _machine_LM50, GameObject _machine_KP30, GameObject _machine_LP350)
    {

        // Every entry follows the same pattern of constructing with kind, type and GameObject,
        // setting fields, then calling Add; reusing the single variable md works because Add is
        // called before md is reassigned.
        MachineDescription md = new MachineDescription(MachineDescription.KindOfMachine.Turning, MachineDescription.TypeOfMachine.CT16k20, _machine_CT16k20);
        // For every entry with a nonzero priceRUB, priceGold is priceRUB / 500, e.g. 5000 / 500 =
        // 10 here and 220000 / 500 = 440 for CT61160; both are set by hand, so changing one does
        // not update the other.
        md.priceRUB = 5000;
        md.priceGold = 10;
        // playerLvl rises through the regular entries from 1 up to 35 with gaps (19, 21, 22, 24
        // and 28 to 34 never appear); the special offers at the end all use 1.
        md.playerLvl = 1;
        // workersLvl steps up in tiers by playerLvl: 0 for levels 1 to 4, 1 for 5 to 14, 2 for 15
        // to 23, and 3 for 25 and above and for every special offer.
        md.workersLvl = 0;
        // zeroTilePos is a per-entry constant, not computed from tileWidth or tileHeight.
        md.zeroTilePos = new Vector2( 0.355f, - 3.509f );
        // offsetWorkerPos is also set per entry rather than computed: y is -1 everywhere, x is 1
        // for width 2, but width 6 entries use 2 (CT16k25, CT6180, TK611C), 3 (SMECPL45 and
        // others) or 5 (LM50).
        md.offsetWorkerPos = new Vector2( 2, -1 );
        // Footprint in tiles; widths are 2, 4, 6 or 8, and heights are 2 except TK611C, KTM25 and
        // the special offers other than LG67, which use 4 or 6.
        md.tileWidth = 4;
        md.tileHeight = 2;
        // expUp equals playerLvl for every regular entry except this first one (2 against level
        // 1); for the special offers it equals priceGold instead.
        md.expUp = 2;
        // lifeTime is written as 3600 times a multiplier, here 42 × 3600 = 151200; the multipliers
        // never decrease down the regular entries, from 42 up to 190 for KTM25, and are 333 for
        // the special offers (1198800).
        md.lifeTime = 3600 * 42;
        // Only this entry sets scaleIcon; every other entry keeps the value MachineDescription
        // starts with.
        md.scaleIcon = false;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Milling, MachineDescription.TypeOfMachine.STM_V, _machine_STM_V);
        md.priceRUB = 5000;
        md.priceGold = 10;
        md.playerLvl = 2;
        md.workersLvl = 0;
        md.zeroTilePos = new Vector2( 0.058f, - 3.302f );
        md.offsetWorkerPos = new Vector2( 1, -1 );
        md.tileWidth = 2;
        md.tileHeight = 2;
        md.expUp = 2;
        md.lifeTime = 3600 * 42;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Turning, MachineDescription.TypeOfMachine.CT16k25, _machine_CT16k25);
        md.priceRUB = 8000;
        md.priceGold = 16;
        md.playerLvl = 3;
        md.workersLvl = 0;
        md.zeroTilePos = new Vector2( 0.556f, - 3.287f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 6;
        md.tileHeight = 2;
        md.expUp = 3;
        md.lifeTime = 3600 * 44;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Milling, MachineDescription.TypeOfMachine.STM_H, _machine_STM_H);
        md.priceRUB = 9000;
        md.priceGold = 18;
        md.playerLvl = 4;
        md.workersLvl = 0;
        md.zeroTilePos = new Vector2( 0.063f, - 3.283f );
        md.offsetWorkerPos = new Vector2( 1, -1 );
        md.tileWidth = 2;
        md.tileHeight = 2;
        md.expUp = 4;
        md.lifeTime = 3600 * 47;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.TurningCNC, MachineDescription.TypeOfMachine.SMECPL1600, _machine_SMECPL1600);
        md.priceRUB = 10000;
        md.priceGold = 20;
        md.playerLvl = 5;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.280f, - 3.460f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 4;
        md.tileHeight = 2;
        md.expUp = 5;
        md.lifeTime = 3600 * 49;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Turning, MachineDescription.TypeOfMachine.CT6180, _machine_CT6180);
        md.priceRUB = 15000;
        md.priceGold = 30;
        md.playerLvl = 6;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.507f, - 3.177f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 6;
        md.tileHeight = 2;
        md.expUp = 6;
        md.lifeTime = 3600 * 52;
        itemList.Add(md);



        md = new MachineDescription(MachineDescription.KindOfMachine.FlatGrinding, MachineDescription.TypeOfMachine.PSH7140, _machine_PSH7140);
        md.priceRUB = 20000;
        md.priceGold = 40;
        md.playerLvl = 7;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.368f, - 3.236f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 4;
        md.tileHeight = 2;
        md.expUp = 7;
        md.lifeTime = 3600 * 54;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Drilling, MachineDescription.TypeOfMachine.STD30, _machine_STD30);
        md.priceRUB = 25000;
        md.priceGold = 50;
        md.playerLvl = 8;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.119f, - 3.483f );
        md.offsetWorkerPos = new Vector2( 1, -1 );
        md.tileWidth = 2;
        md.tileHeight = 2;
        md.expUp = 8;
        md.lifeTime = 3600 * 57;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.RoundGrinding, MachineDescription.TypeOfMachine.KSH1432, _machine_KSH1432);
        md.priceRUB = 35000;
        md.priceGold = 70;
        md.playerLvl = 9;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.365f, - 3.353f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 4;
        md.tileHeight = 2;
        md.expUp = 9;
        md.lifeTime = 3600 * 59;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Drilling, MachineDescription.TypeOfMachine.STD40, _machine_STD40);
        md.priceRUB = 40000;
        md.priceGold = 80;
        md.playerLvl = 10;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.05833191f, - 3.4f );
        md.offsetWorkerPos = new Vector2( 1, -1 );
        md.tileWidth = 2;
        md.tileHeight = 2;
        md.expUp = 10;
        md.lifeTime = 3600 * 63;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.BandSawMachine, MachineDescription.TypeOfMachine.LP350, _machine_LP350);
        md.priceRUB = 50000;
        md.priceGold = 100;
        md.playerLvl = 11;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.400f, - 3.320f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 4;
        md.tileHeight = 2;
        md.expUp = 11;
        md.lifeTime = 3600 * 66;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.TurningCNC, MachineDescription.TypeOfMachine.SMECPL25, _machine_SMECPL25);
        md.priceRUB = 70000;
        md.priceGold = 140;
        md.playerLvl = 12;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.297f, - 3.301f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 4;
        md.tileHeight = 2;
        md.expUp = 12;
        md.lifeTime = 3600 * 75;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.CrankPress, MachineDescription.TypeOfMachine.KP30, _machine_KP30);
        md.priceRUB = 75000;
        md.priceGold = 150;
        md.playerLvl = 13;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.115f, - 3.205f );
        md.offsetWorkerPos = new Vector2( 1, -1 );
        md.tileWidth = 2;
        md.tileHeight = 2;
        md.expUp = 13;
        md.lifeTime = 3600 * 78;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Milling, MachineDescription.TypeOfMachine.STM_T, _machine_STM_T);
        md.priceRUB = 80000;
        md.priceGold = 160;
        md.playerLvl = 14;
        md.workersLvl = 1;
        md.zeroTilePos = new Vector2( 0.106f, - 3.23f );
        md.offsetWorkerPos = new Vector2( 1, -1 );
        md.tileWidth = 2;
        md.tileHeight = 2;
        md.expUp = 14;
        md.lifeTime = 3600 * 81;
        itemList.Add(md);











        md = new MachineDescription(MachineDescription.KindOfMachine.VerticalMachiningCenter, MachineDescription.TypeOfMachine.VTM3L, _machine_VTM3L);
        md.priceRUB = 100000;
        md.priceGold = 200;
        md.playerLvl = 15;
        md.workersLvl = 2;
        md.zeroTilePos = new Vector2( 0.265f, - 3.223f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 4;
        md.tileHeight = 2;
        md.expUp = 15;
        md.lifeTime = 3600 * 84;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Turning, MachineDescription.TypeOfMachine.CT61100, _machine_CT61100);
        md.priceRUB = 120000;
        md.priceGold = 240;
        md.playerLvl = 16;
        md.workersLvl = 2;
        md.zeroTilePos = new Vector2( 0.731f, - 3.116f );
        md.offsetWorkerPos = new Vector2( 3, -1 );
        md.tileWidth = 8;
        md.tileHeight = 2;
        md.expUp = 16;
        md.lifeTime = 3600 * 90;
        itemList.Add(md);





        md = new MachineDescription(MachineDescription.KindOfMachine.TurningCNC, MachineDescription.TypeOfMachine.SMECPL45, _machine_SMECPL45);
        md.priceRUB = 150000;
        md.priceGold = 300;
        md.playerLvl = 17;
        md.workersLvl = 2;
        md.zeroTilePos = new Vector2( 0.487f, - 3.091f );
        md.offsetWorkerPos = new Vector2( 3, -1 );
        md.tileWidth = 6;
        md.tileHeight = 2;
        md.expUp = 17;
        md.lifeTime = 3600 * 96;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.VerticalMachiningCenter, MachineDescription.TypeOfMachine.VTM9L, _machine_VTM9L);
        md.priceRUB = 170000;
        md.priceGold = 340;
        md.playerLvl = 18;
        md.workersLvl = 2;
        md.zeroTilePos = new Vector2( 0.302f, - 3.169f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 4;
        md.tileHeight = 2;
        md.expUp = 18;
        md.lifeTime = 3600 * 102;
        itemList.Add(md);



        md = new MachineDescription(MachineDescription.KindOfMachine.Drilling, MachineDescription.TypeOfMachine.STD50, _machine_STD50);
        md.priceRUB = 190000;
        md.priceGold = 380;
        // Level 19 is skipped: STD50 follows VTM9L's level 18 with 20.
        md.playerLvl = 20;
        md.workersLvl = 2;
        md.zeroTilePos = new Vector2( 0.042f, - 3.227444f);
        md.offsetWorkerPos = new Vector2( 1, -1 );
        md.tileWidth = 2;
        md.tileHeight = 2;
        md.expUp = 20;
        md.lifeTime = 3600 * 108;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.Turning, MachineDescription.TypeOfMachine.CT61160, _machine_CT61160);
        md.priceRUB = 220000;
        md.priceGold = 440;
        md.playerLvl = 23;
        md.workersLvl = 2;
        md.zeroTilePos = new Vector2( 0.798f, - 3.1468f);
        md.offsetWorkerPos = new Vector2( 3, -1 );
        md.tileWidth = 8;
        md.tileHeight = 2;
        md.expUp = 23;
        md.lifeTime = 3600 * 114;
        itemList.Add(md);





        // From TK611C on, priceRUB is 0 and only priceGold is set; the gold price no longer
        // follows the /500 ratio (450 here).
        md = new MachineDescription(MachineDescription.KindOfMachine.HorizontalBoringMachine, MachineDescription.TypeOfMachine.TK611C, _machine_TK611C);
        md.priceRUB = 0;
        md.priceGold = 450;
        md.playerLvl = 25;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2( 0.418f, - 2.881f );
        md.offsetWorkerPos = new Vector2( 2, -1 );
        md.tileWidth = 6;
        md.tileHeight = 4;
        md.expUp = 25;
        md.lifeTime = 3600 * 125;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.VerticalMachiningCenter, MachineDescription.TypeOfMachine.VTM15L, _machine_VTM15L);
        md.priceRUB = 0;
        md.priceGold = 460;
        md.playerLvl = 26;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2( 0.454f, -2.987f );
        md.offsetWorkerPos = new Vector2( 3, -1 );
        md.tileWidth = 6;
        md.tileHeight = 2;
        md.expUp = 26;
        md.lifeTime = 3600 * 145;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.TurningCNC, MachineDescription.TypeOfMachine.SMECPL80, _machine_SMECPL80);
        md.priceRUB = 0;
        md.priceGold = 470;
        md.playerLvl = 27;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2( 0.510f, - 3.026f );
        md.offsetWorkerPos = new Vector2( 3, -1 );
        md.tileWidth = 6;
        md.tileHeight = 2;
        md.expUp = 27;
        md.lifeTime = 3600 * 160;
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.LatheBoringMachiningCenter, MachineDescription.TypeOfMachine.KTM25, _machine_KTM25);
        md.priceRUB = 0;
        md.priceGold = 500;
        md.playerLvl = 35;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2(0.342f, -2.129f);
        md.offsetWorkerPos = new Vector2( 3, -1 );
        md.tileWidth = 8;
        // KTM25 has the largest footprint, 8 by 6 tiles, and the highest unlock level, 35.
        md.tileHeight = 6;
        md.expUp = 35;
        md.lifeTime = 3600 * 190;
        itemList.Add(md);






        // The remaining five entries are special offers: each sets isSpecOffer, a daily gold
        // profit and an offer window text, and all share playerLvl 1, workersLvl 3 and a 333 ×
        // 3600 lifeTime.
        md = new MachineDescription(MachineDescription.KindOfMachine.LaserCuttingMachine, MachineDescription.TypeOfMachine.LM50, _machine_LM50);
        md.priceRUB = 0;
        md.priceGold = 300;
        md.playerLvl = 1;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2(0.415f, -3.130f);
        md.offsetWorkerPos = new Vector2(5, -1 );
        md.tileWidth = 6;
        md.tileHeight = 4;
        md.expUp = 300;
        md.lifeTime = 3600 * 333;
        md.isSpecOffer = true;
        // profitGoldPerDay is a float and is set only on special offers; regular entries keep the
        // MachineDescription default.
        md.profitGoldPerDay = 40f;
        // offerWindowTypeName is display text, not a key: V300 and V700 carry the same string, so
        // it cannot tell entries apart.
        md.offerWindowTypeName = "Станок лазерной резки";
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.VerticalMachiningCenter, MachineDescription.TypeOfMachine.LCV500, _machine_LCV500);
        md.priceRUB = 0;
        md.priceGold = 250;
        md.playerLvl = 1;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2(0.3985698f, -2.790366f);
        md.offsetWorkerPos = new Vector2(3, -1 );
        md.tileWidth = 6;
        md.tileHeight = 4;
        md.expUp = 250;
        md.lifeTime = 3600 * 333;
        md.isSpecOffer = true;
        md.profitGoldPerDay = 35f;
        md.offerWindowTypeName = "Обрабатывающий центр";
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.FiveAxialMachiningCenter, MachineDescription.TypeOfMachine.V300, _machine_V300);
        md.priceRUB = 0;
        md.priceGold = 350;
        md.playerLvl = 1;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2(0.2802702f, -3.016367f);
        md.offsetWorkerPos = new Vector2(2, -1);
        md.tileWidth = 4;
        md.tileHeight = 4;
        md.expUp = 350;
        md.lifeTime = 3600 * 333;
        md.isSpecOffer = true;
        md.profitGoldPerDay = 45f;
        md.offerWindowTypeName = "Пятиосевой станок";
        itemList.Add(md);

        md = new MachineDescription(MachineDescription.KindOfMachine.FiveAxialMachiningCenter, MachineDescription.TypeOfMachine.V700, _machine_V700);
        md.priceRUB = 0;
        md.priceGold = 500;
        md.playerLvl = 1;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2(0.3595949f, -2.547029f);
        md.offsetWorkerPos = new Vector2(3, -1);
        md.tileWidth = 6;
        md.tileHeight = 4;
        md.expUp = 500;
        md.lifeTime = 3600 * 333;
        md.isSpecOffer = true;
        md.profitGoldPerDay = 55f;
        md.offerWindowTypeName = "Пятиосевой станок";
        itemList.Add(md);



        md = new MachineDescription(MachineDescription.KindOfMachine.SheetPress, MachineDescription.TypeOfMachine.LG67, _machine_LG67);
        md.priceRUB = 0;
        md.priceGold = 150;
        md.playerLvl = 1;
        md.workersLvl = 3;
        md.zeroTilePos = new Vector2(0.625f, -3.158f);
        md.offsetWorkerPos = new Vector2(3, -1 );
        md.tileWidth = 6;
        md.tileHeight = 2;
        md.expUp = 150;
        md.lifeTime = 3600 * 333;
        md.isSpecOffer = true;
        md.profitGoldPerDay = 25f;
        md.offerWindowTypeName = "Листогиб";
        itemList.Add(md);

        // Placed after all Adds so InitMaxRepair sees each entry's final field values; an entry
        // added after this loop would not get the call.
        foreach (ItemDescription item in itemList)
        {
            // The explicit cast assumes every entry in itemList is a MachineDescription; any other
            // ItemDescription would throw InvalidCastException here.
            MachineDescription md_item = (MachineDescription)item;
            md_item.InitMaxRepair();
        }
    }

    /// <summary>
    /// Typed wrapper over the base Find: _machineId and _showError are passed through unchanged,
    /// with _showError defaulting to true.
    /// </summary>
    public MachineDescription FindMachine(string _machineId, bool _showError = true)
    {
        // A null result from Find stays null through the cast, while a found item that is not a
        // MachineDescription throws InvalidCastException.
        return (MachineDescription)Find(_machineId, _showError);
    }
}
