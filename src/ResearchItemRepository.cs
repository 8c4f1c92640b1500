/*
 * Fills the research catalogue entirely in code and adds the entries to itemList in the order
 * written. There are four chains of four upgrades each (technological, staff education, storage
 * and machine access), followed by four temporary premiums. Within each chain, every step after
 * the first names the previous step in preResearchType. The steps of a chain climb together in
 * player level (5, 15, 25, 35), in rubles (5000 to 200000) and in gold (10 to 400). The third
 * constructor argument is written as 60 * 60 * N, e.g. 60 * 60 * 12 = 43200.
 */
using UnityEngine;

public class ResearchItemRepository : ItemRepository
{
    public ResearchItemRepository()
    {

        //Подшипники
        ResearchDescription item = new ResearchDescription(ResearchDescription.ResearchKind.Technological, ResearchDescription.ResearchType.StrongBearings, 60 * 60 * 1);
        // Entry-level steps cost 5000 rubles and 10 gold at player level 5; the same numbers open
        // the other three chains.
        item.priceRUB = 5000f;
        item.priceGold = 10;
        // expUp rises within this chain from 50 to 500, and each chain starts from a different
        // value: 50, 60, 70 and 80.
        item.expUp = 50;
        item.playerLvl = 5;
        // degradationFactor falls along the chain, through 0.90, 0.80 and 0.6 to 0.3, so later
        // steps carry smaller factors.
        item.degradationFactor = 0.90f;
        item.description = string.Format("Установка сверхпрочных подшипников на все станки позволит снизить вероятность их поломки.");
        // scaleIcon is turned off here and for the storage and machine entries; the education and
        // premium entries leave it at whatever ResearchDescription starts with.
        item.scaleIcon = false;
        this.itemList.Add(item);

        //Шестерни
        item = new ResearchDescription(ResearchDescription.ResearchKind.Technological, ResearchDescription.ResearchType.LightGears, 60 * 60 * 3);
        // Naming StrongBearings links this step to the previous one; renaming a predecessor's type
        // without updating this line would leave the link pointing at the old type.
        item.preResearchType = ResearchDescription.ResearchType.StrongBearings;
        item.priceRUB = 50000f;
        item.priceGold = 100;
        item.expUp = 100;
        item.playerLvl = 15;
        item.degradationFactor = 0.80f;
        item.description = string.Format("Установив облегчённые шестерни на все станки мы повысим их надёжность.");
        item.scaleIcon = false;
        this.itemList.Add(item);

        //Вал
        item = new ResearchDescription(ResearchDescription.ResearchKind.Technological, ResearchDescription.ResearchType.TitaniumShaft, 60 * 60 * 12);
        item.preResearchType = ResearchDescription.ResearchType.LightGears;
        item.priceRUB = 100000f;
        item.priceGold = 200;
        item.expUp = 150;
        item.playerLvl = 25;
        item.degradationFactor = 0.6f;
        item.description = string.Format("Установка титановых валов позволит поднять надёжность всех станков на новый уровень, поломки будут происходить намного реже.");
        item.scaleIcon = false;
        this.itemList.Add(item);

        //Высокооборотистые двигатели
        item = new ResearchDescription(ResearchDescription.ResearchKind.Technological, ResearchDescription.ResearchType.HighSpeedEngines, 60 * 60 * 24);
        item.preResearchType = ResearchDescription.ResearchType.TitaniumShaft;
        // The top-tier prices of 200000 rubles and 400 gold repeat across all four chains.
        item.priceRUB = 200000f;
        item.priceGold = 400;
        item.expUp = 500;
        item.playerLvl = 35;
        // The last technological step has the largest argument of the chain, 60 * 60 * 24 = 86400,
        // and the lowest degradationFactor.
        item.degradationFactor = 0.3f;
        item.description = string.Format("Установка на станки высокооборотных двигателей позволит повысить их производительность и надёжность.");
        item.scaleIcon = false;
        this.itemList.Add(item);

        //Курсы повышения квалификации
        //Рабочие
        item = new ResearchDescription(ResearchDescription.ResearchKind.EmplsEducation, ResearchDescription.ResearchType.EducationWorker, 60 * 60 * 1);
        item.priceRUB = 5000f;
        item.priceGold = 10;
        item.expUp = 60;
        item.playerLvl = 5;
        item.defectFactor = 0.3f;
        item.description = string.Format("Организация курсов повышения квалификации для рабочих позволит снизить процент брака производимой продукции и соответственно увеличить прибыль от выполняемых заказов.");
        this.itemList.Add(item);

        item = new ResearchDescription(ResearchDescription.ResearchKind.EmplsEducation, ResearchDescription.ResearchType.EducationRepairer, 60 * 60 * 3);
        // Each education step requires the one before it, in the order worker, repairer, engineer,
        // main engineer.
        item.preResearchType = ResearchDescription.ResearchType.EducationWorker;
        item.priceRUB = 50000f;
        item.priceGold = 100;
        item.expUp = 110;
        item.playerLvl = 15;
        item.defectFactor = 0.5f;
        item.description = string.Format("Организация курсов повышения квалификации для ремонтников позволит повысить их производительность.");
        this.itemList.Add(item);

        item = new ResearchDescription(ResearchDescription.ResearchKind.EmplsEducation, ResearchDescription.ResearchType.EducationEngineer, 60 * 60 * 12);
        item.preResearchType = ResearchDescription.ResearchType.EducationRepairer;
        item.priceRUB = 100000f;
        item.priceGold = 200;
        item.expUp = 160;
        item.playerLvl = 25;
        item.defectFactor = 0.6f;
        item.description = string.Format("Организация курсов повышения квалификации для инженеров позволит повысить общую производительность на заводе и снизить процент бракованной продукции.");
        this.itemList.Add(item);

        item = new ResearchDescription(ResearchDescription.ResearchKind.EmplsEducation, ResearchDescription.ResearchType.EducationMainEngineer, 60 * 60 * 24);
        item.preResearchType = ResearchDescription.ResearchType.EducationEngineer;
        item.priceRUB = 200000f;
        item.priceGold = 400;
        // expUp is not uniform across chains: the final step jumps to 600 here, against 500, 700
        // and 800 in the other chains.
        item.expUp = 600;
        item.playerLvl = 35;
        item.defectFactor = 0.9f;
        item.description = string.Format("После конференции по металлообработке для главного инженера и последующего внедрения в производство передовых технологий, количество бракованной продукции практически сойдёт на нет.");
        this.itemList.Add(item);

        //Склады
        item = new ResearchDescription(ResearchDescription.ResearchKind.Store, ResearchDescription.ResearchType.StoreSort, 60 * 60 * 1);
        item.priceRUB = 5000f;
        item.priceGold = 10;
        item.expUp = 70;
        item.playerLvl = 5;
        item.storageFactor = 1;
        // tileTxt and description read storageFactor, so it must be assigned before these lines.
        item.tileTxt = string.Format("+{0} дополнительный слот", item.storageFactor);
        item.description = string.Format("Выполнение данного исследования позволяет купить {0} дополнительный слот на складе материалов.", item.storageFactor);
        item.scaleIcon = false;
        this.itemList.Add(item);

        item = new ResearchDescription(ResearchDescription.ResearchKind.Store, ResearchDescription.ResearchType.StoreSheet, 60 * 60 * 3);
        item.preResearchType = ResearchDescription.ResearchType.StoreSort;
        item.priceRUB = 50000f;
        item.priceGold = 100;
        item.expUp = 120;
        item.playerLvl = 15;
        item.storageFactor = 2;
        // From here on a different format string with the plural noun form is used; only the first
        // storage entry, with factor 1, uses the singular.
        item.tileTxt = string.Format("+{0} дополнительных слота", item.storageFactor);
        item.description = string.Format("Выполнение данного исследования позволяет купить {0} дополнительных слота на складе материалов.", item.storageFactor);
        item.scaleIcon = false;
        this.itemList.Add(item);

        item = new ResearchDescription(ResearchDescription.ResearchKind.Store, ResearchDescription.ResearchType.StorePipe, 60 * 60 * 12);
        item.preResearchType = ResearchDescription.ResearchType.StoreSheet;
        item.priceRUB = 100000f;
        item.priceGold = 200;
        item.expUp = 170;
        item.playerLvl = 25;
        item.storageFactor = 3;
        item.tileTxt = string.Format("+{0} дополнительных слота", item.storageFactor);
        item.description = string.Format("Выполнение данного исследования позволяет купить {0} дополнительных слота на складе материалов.", item.storageFactor);
        item.scaleIcon = false;
        this.itemList.Add(item);

        // The final storage step adds the largest factor, 4, after StorePipe.
        item = new ResearchDescription(ResearchDescription.ResearchKind.Store, ResearchDescription.ResearchType.StoreSpecial, 60 * 60 * 24);
        item.preResearchType = ResearchDescription.ResearchType.StorePipe;
        item.priceRUB = 200000f;
        item.priceGold = 400;
        item.expUp = 700;
        item.playerLvl = 35;
        item.storageFactor = 4;
        item.tileTxt = string.Format("+{0} дополнительных слота", item.storageFactor);
        item.description = string.Format("Выполнение данного исследования позволяет купить {0} дополнительных слота на складе материалов.", item.storageFactor);
        item.scaleIcon = false;
        this.itemList.Add(item);

        // Machine entries point machinesLvlFactor at the MachineDescription.KindOfMachine that
        // shares their ResearchType name. They chain TurningCNC, VerticalMachiningCenter,
        // HorizontalBoringMachine and LatheBoringMachiningCenter through preResearchType.
        item = new ResearchDescription(ResearchDescription.ResearchKind.Machines, ResearchDescription.ResearchType.TurningCNC, 60 * 60 * 1);
        item.priceRUB = 5000f;
        item.priceGold = 10;
        item.expUp = 80;
        item.playerLvl = 5;
        item.machinesLvlFactor = MachineDescription.KindOfMachine.TurningCNC;
        item.description = string.Format("Выполнение данного исследования позволит закупать токарные станки с ЧПУ.");
        item.scaleIcon = false;
        this.itemList.Add(item);

        item = new ResearchDescription(ResearchDescription.ResearchKind.Machines, ResearchDescription.ResearchType.VerticalMachiningCenter, 60 * 60 * 3);
        item.preResearchType = ResearchDescription.ResearchType.TurningCNC;
        item.priceRUB = 50000f;
        item.priceGold = 100;
        item.expUp = 130;
        item.playerLvl = 15;
        item.machinesLvlFactor = MachineDescription.KindOfMachine.VerticalMachiningCenter;
        item.description = string.Format("Выполнение данного исследования позволит закупать вертикальные обрабатывающие центры.");
        item.scaleIcon = false;
        this.itemList.Add(item);

        item = new ResearchDescription(ResearchDescription.ResearchKind.Machines, ResearchDescription.ResearchType.HorizontalBoringMachine, 60 * 60 * 12);
        item.preResearchType = ResearchDescription.ResearchType.VerticalMachiningCenter;
        item.priceRUB = 100000f;
        item.priceGold = 200;
        item.expUp = 180;
        item.playerLvl = 25;
        item.machinesLvlFactor = MachineDescription.KindOfMachine.HorizontalBoringMachine;
        item.description = string.Format("Выполнение данного исследования позволит закупать горизинтально-расточные станки.");
        item.scaleIcon = false;
        this.itemList.Add(item);

        item = new ResearchDescription(ResearchDescription.ResearchKind.Machines, ResearchDescription.ResearchType.LatheBoringMachiningCenter, 60 * 60 * 24);
        item.preResearchType = ResearchDescription.ResearchType.HorizontalBoringMachine;
        item.priceRUB = 200000f;
        item.priceGold = 400;
        item.expUp = 800;
        item.playerLvl = 35;
        item.machinesLvlFactor = MachineDescription.KindOfMachine.LatheBoringMachiningCenter;
        item.description = string.Format("Выполнение данного исследования позволит закупать токарно-карусельные станки.");
        item.scaleIcon = false;
        this.itemList.Add(item);

        //Премии персоналу, оплачиваются золотом и действуют ограниченное время. Ускорение производства.
        //Рабочим
        item = new ResearchDescription(ResearchDescription.ResearchKind.Premium, ResearchDescription.ResearchType.PremiumWorker, 60 * 60 * 24);
        item.priceRUB = 0f;
        item.priceGold = 15;
        item.expUp = 20;
        item.playerLvl = 0;
        // The 10% in the description matches productionSpeedFactor 0.1.
        item.productionSpeedFactor = 0.1f;
        item.description = string.Format("Выплата премии рабочим ускоряет производство на 10% сроком на 1 день.");
        item.isTmp = true;
        this.itemList.Add(item);
        //Ремонтникам
        item = new ResearchDescription(ResearchDescription.ResearchKind.Premium, ResearchDescription.ResearchType.PremiumRepairer, 60 * 60 * 24 * 3);
        item.priceRUB = 0f;
        item.priceGold = 30;
        item.expUp = 30;
        item.playerLvl = 0;
        // The repairer premium reuses productionSpeedFactor for its stated 30% repair speed-up.
        item.productionSpeedFactor = 0.3f;
        item.description = string.Format("Выплата премии ремонтникам ускоряет процесс ремонта на 30% сроком на 3 дня.");
        item.isTmp = true;
        this.itemList.Add(item);
        //Инженерам
        item = new ResearchDescription(ResearchDescription.ResearchKind.Premium, ResearchDescription.ResearchType.PremiumEngineer, 60 * 60 * 24 * 5);
        item.priceRUB = 0f;
        item.priceGold = 100;
        item.expUp = 40;
        item.playerLvl = 0;
        item.productionSpeedFactor = 0.2f;
        item.description = string.Format("Выплата премии инженерам ускоряет производство на 20% сроком на 5 дней.");
        item.isTmp = true;
        this.itemList.Add(item);
        //Главному
        item = new ResearchDescription(ResearchDescription.ResearchKind.Premium, ResearchDescription.ResearchType.PremiumMainEngineer, 60 * 60 * 24 * 5);
        item.priceRUB = 0f;
        item.priceGold = 200;
        item.expUp = 50;
        item.playerLvl = 0;
        item.productionSpeedFactor = 0.3f;
        // The text holds four lines separated by \n.
        item.description = string.Format("Ящики наполняться не будут! \nСтанки ломаться не будут! \nПроизводство ускоряется на 30 % \nПериод действия премии - 5 дней.");
        item.isTmp = true;
        // This is the last entry, so the list holds twenty ResearchDescription objects when the
        // constructor returns.
        this.itemList.Add(item);

    }
}
