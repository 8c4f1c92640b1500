/*
 * First-order goal with no level requirement that is always activatable, so it is available from
 * the start. It gives 21 experience and has no activation text. Its completion text points the
 * player to the order information section.
 */
using UnityEngine;

/// <summary>
/// Первый выполенный заказ. В тьюторе выполнили первый заказ. (Отдельное событие для статистики на анализ отсеивания)
/// </summary>
[System.Serializable]
public class PlayersTargetState_1_FirstOrder : PlayersTargetState
{
    public PlayersTargetState_1_FirstOrder(string _itemId) : base(_itemId)
    {
        type = PlayersTargetState.TargetType.FirstOrderIsDone;
        profitType = PlayersTargetState.ProfitType.Exp;
    }
    public override int ProfitValue()
    {
        return 21;
    }
    public override int PlayersLvl()
    {
        return 0;
    }
    public override string DescriptionTxt()
    {
        return "Пройти обучение";
    }
    public override string ActivateTxt()
    {
        return string.Empty;
    }
    public override bool ValidateDone()
    {
        // The goal is done as soon as at least one order has been completed, because
        // doneOrderCounter is then above zero.
        return Singleton.Instance.gameDataManager.doneOrderCounter > 0;
    }
    public override bool ValidateActivate()
    {
        return true;
    }
    public override string TitleTxt()
    {
        return INFO_TXT_TITLE;
    }
    public override string CompleteTxt()
    {
        return "Теперь вы можете самостоятельно принимать новые заказы и развивать завод. К нам обратились еще несколько наших клиентов, узнав, что мы возобновили производство. Посмотрите, что нам потребуется для выполнения новых заказов, в разделе информации по заказам, и закупите все необходимое.";
    }
}
