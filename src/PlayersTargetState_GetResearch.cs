/*
 * Four research targets that share one pattern: each passes the inherited level check at player
 * level 5, completes when its entry in the game's research list reports Finished, and pays 20
 * experience. Activation runs ValidateDone at once, so research finished before the target starts
 * completes it right away.
 */
using System;

[Serializable]
public class PlayersTargetState_GetResStrongBearings : PlayersTargetStateLvl
{
    public PlayersTargetState_GetResStrongBearings(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.GetResearchStrongBearings;
        profitType = PlayersTargetState.ProfitType.Exp;
    }

    /// <summary>
    /// Paid as experience by SetDone because profitType is Exp.
    /// </summary>
    public override int ProfitValue()
    {
        return 20;
    }

    public override int PlayersLvl()
    {
        // ActivateIfListEmpty can start this target below level 5, since that path skips
        // ValidateActivate.
        return 5;
    }

    public override string ActivateTxt()
    {
        return string.Empty;
    }

    public override bool ValidateDone()
    {
        // Takes the first research entry of type StrongBearings and compares its CurrentStatus
        // with Finished.
        return Singleton.Instance.gameDataManager.researchList.Find(x => x.ResearchType == ResearchDescription.ResearchType.StrongBearings).CurrentStatus == ResearchState.Status.Finished;
    }

    public override string CompleteTxt()
    {
        return "Отлично! Мы установили сверхпрочные подшипники на все станки и теперь они будут гораздо реже ломаться.";
    }

}

[Serializable]
public class PlayersTargetState_GetResEducationWorker : PlayersTargetStateLvl
{
    public PlayersTargetState_GetResEducationWorker(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.GetResearchEducationWorker;
        profitType = PlayersTargetState.ProfitType.Exp;
    }

    public override int ProfitValue()
    {
        return 20;
    }

    public override int PlayersLvl()
    {
        return 5;
    }

    public override string ActivateTxt()
    {
        return string.Empty;
    }

    public override bool ValidateDone()
    {
        // Same check, applied to the EducationWorker research entry.
        return Singleton.Instance.gameDataManager.researchList.Find(x => x.ResearchType == ResearchDescription.ResearchType.EducationWorker).CurrentStatus == ResearchState.Status.Finished;
    }

    public override string CompleteTxt()
    {
        return "Цель достигнута! Все рабочие нашего завода прошли курсы повышения квалификации и теперь процент бракованной продукции будет ниже.";
    }

}

[Serializable]
public class PlayersTargetState_GetResStore1 : PlayersTargetStateLvl
{
    public PlayersTargetState_GetResStore1(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.GetResearchStore1;
        profitType = PlayersTargetState.ProfitType.Exp;
    }

    public override int ProfitValue()
    {
        return 20;
    }

    public override int PlayersLvl()
    {
        return 5;
    }

    public override string ActivateTxt()
    {
        return string.Empty;
    }

    public override bool ValidateDone()
    {
        // This target's completion depends on the StoreSort research entry.
        return Singleton.Instance.gameDataManager.researchList.Find(x => x.ResearchType == ResearchDescription.ResearchType.StoreSort).CurrentStatus == ResearchState.Status.Finished;
    }

    public override string CompleteTxt()
    {
        return "Здорово! Исследование «+1 дополнительный слот» выполнено и теперь вы можете купить дополнительный слот на складе материалов.";
    }

}

[Serializable]
public class PlayersTargetState_GetResTurningCNC : PlayersTargetStateLvl
{
    public PlayersTargetState_GetResTurningCNC(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.GetResearchTurningCNC;
        profitType = PlayersTargetState.ProfitType.Exp;
    }

    public override int ProfitValue()
    {
        return 20;
    }

    public override int PlayersLvl()
    {
        return 5;
    }

    public override string ActivateTxt()
    {
        return string.Empty;
    }

    public override bool ValidateDone()
    {
        // Same check, applied to the TurningCNC research entry.
        return Singleton.Instance.gameDataManager.researchList.Find(x => x.ResearchType == ResearchDescription.ResearchType.TurningCNC).CurrentStatus == ResearchState.Status.Finished;
    }

    public override string CompleteTxt()
    {
        return "Отличная новость! Токарные станки с ЧПУ доступны для покупки в магазине.";
    }

}
