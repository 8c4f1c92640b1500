/*
 * Builds the fixed catalogue of 20 raw materials, one entry for every combination of four metals
 * (steel, aluminum, brass, copper) and five shapes (rod, hexahedron, square, sheet, pipe). Each
 * entry gets a ruble and a gold price and is appended to the inherited itemList, grouped by shape
 * in the order listed.
 */
using UnityEngine;

/// <summary>
/// Adds no lookup method of its own, unlike MachineItemRepository; callers use the base Find.
/// </summary>
public class MaterialItemRepository : ItemRepository
{
    public MaterialItemRepository()
    {
        // Only this first entry sets playerLvl, to 0; the other 19 keep the MaterialDescription
        // default.
        MaterialDescription md = new MaterialDescription(MaterialDescription.MaterialType.SteelRod);
        // Within each shape priceRUB climbs steel, aluminum, brass, copper by a fixed step: 200
        // for rod, hexahedron and square (e.g. 400, 600, 800, 1000), 300 for sheet and pipe (1000,
        // 1300, 1600, 1900).
        md.priceRUB = 400;
        // priceGold is set per entry, not computed from priceRUB: 400 gives 1 here, while 1200
        // gives 2 for SteelPipe and 1500 gives 3 for AluminumPipe.
        md.priceGold = 1;
        md.playerLvl = 0;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.AluminumRod);
        md.priceRUB = 600;
        md.priceGold = 1;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.BrassRod);
        md.priceRUB = 800;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.CopperRod);
        md.priceRUB = 1000;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.SteelHexahedron);
        md.priceRUB = 500;
        md.priceGold = 1;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.AluminumHexahedron);
        md.priceRUB = 700;
        md.priceGold = 1;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.BrassHexahedron);
        md.priceRUB = 900;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.CopperHexahedron);
        md.priceRUB = 1100;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.SteelSquare);
        md.priceRUB = 600;
        md.priceGold = 1;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.AluminumSquare);
        md.priceRUB = 800;
        md.priceGold = 1;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.BrassSquare);
        md.priceRUB = 1000;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.CopperSquare);
        md.priceRUB = 1200;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.SteelSheet);
        md.priceRUB = 1000;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.AluminumSheet);
        md.priceRUB = 1300;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.BrassSheet);
        md.priceRUB = 1600;
        md.priceGold = 3;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.CopperSheet);
        md.priceRUB = 1900;
        md.priceGold = 4;
        itemList.Add(md);

        // Pipe is the most expensive shape in rubles, from 1200 for steel to 2100 for copper.
        md = new MaterialDescription(MaterialDescription.MaterialType.SteelPipe);
        md.priceRUB = 1200;
        md.priceGold = 2;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.AluminumPipe);
        md.priceRUB = 1500;
        md.priceGold = 3;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.BrassPipe);
        md.priceRUB = 1800;
        md.priceGold = 4;
        itemList.Add(md);

        md = new MaterialDescription(MaterialDescription.MaterialType.CopperPipe);
        md.priceRUB = 2100;
        md.priceGold = 4;
        itemList.Add(md);
    }
}
