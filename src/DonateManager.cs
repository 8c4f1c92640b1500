/*
 * Credits in-app purchases to the player and reports the outcome. CompleteDonate maps a product id
 * to a fixed amount of gold or RUB and adds it with CommitBuyTrans and a message. It then saves at
 * once and sends the old and new balances with the transaction id to InfoPanelController, plus an
 * analytics event. DonateFailed hides the store preloader and shows a message chosen by the
 * failure reason. The class is reached through a lazily created static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class DonateManager
{
    // IOS Names
    public const string GOLD50 = "gold.50"; 
    /// <summary>
    /// Product ids are matched exactly against product.definition.id in CompleteDonate, each
    /// mapping to the amount in its case.
    /// </summary>
    public const string GOLD110 = "gold.110";
    public const string GOLD300 = "gold.300";
    public const string GOLD500 = "gold.500_v2";
    public const string GOLD1000 = "gold.1000";
    public const string RUB20000 = "PlayRUB.20000";
    public const string RUB45000 = "PlayRUB.45000";
    public const string RUB120000 = "PlayRUB.120000";
    public const string RUB200000 = "PlayRUB.200000";
    public const string RUB400000 = "PlayRUB.400000";

    private static DonateManager instance = null;

    private static Dictionary<string, int> golds;


    public DonateManager()
    {
    }

    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public static DonateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DonateManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Passes a positive value to CommitBuyTrans, which adds money, with 0 as the last argument;
    /// BuyAll4Order instead passes a negative price and the service's expUp.
    /// </summary>
    protected void AddMoney4Donate(Singleton.Currency _currency, int _value)
    {
        Singleton.Instance.gameDataManager.playerState.CommitBuyTrans(_currency, _value, 0);
        InfoActionDialogController.Instance().ShowMessage(string.Format("Поздравляем!\n На ваш счет зачислено {0} {1}.", _value, _currency.ToDescription()));
    }

    public void CompleteDonate(Product _product)
    {
        DonateStoreResponsePreloader.Instance.Hide();
        // Balances before crediting; if reading them throws, they stay 0 and the report below
        // still goes out.
        int oldRUB = 0;
        int oldGold = 0;
        try
        {
            oldRUB = (int)Singleton.Instance.gameDataManager.playerState.MoneyRUB;
            oldGold = (int)Singleton.Instance.gameDataManager.playerState.MoneyGold;
        }
        catch
        {
        }
        switch (_product.definition.id)
        {
            case GOLD50:
                AddMoney4Donate(Singleton.Currency.Gold, 50);
                break;
            case GOLD110:
                AddMoney4Donate(Singleton.Currency.Gold, 110);
                break;
            case GOLD300:
                AddMoney4Donate(Singleton.Currency.Gold, 300);
                break;
            case GOLD500:
                AddMoney4Donate(Singleton.Currency.Gold, 500);
                break;
            case GOLD1000:
                AddMoney4Donate(Singleton.Currency.Gold, 1000);
                break;
            case RUB20000:
                AddMoney4Donate(Singleton.Currency.RUB, 20000);
                break;
            case RUB45000:
                AddMoney4Donate(Singleton.Currency.RUB, 45000);
                break;
            case RUB120000:
                AddMoney4Donate(Singleton.Currency.RUB, 120000);
                break;
            case RUB200000:
                AddMoney4Donate(Singleton.Currency.RUB, 200000);
                break;
            case RUB400000:
                AddMoney4Donate(Singleton.Currency.RUB, 400000);
                break;
            // An unknown id only logs: nothing is credited, but the save and the server report
            // below still run.
            default:
                Debug.LogError(string.Format("DonateManager.CompleteDonate() Неизвестный тип покупки: {0}.", _product.definition.id));
                break;
        }
        // Сразу сохраняем
        SaveDataPreloader.Instance.Show();
        // SaveBkp runs only when canSave is set, so it is skipped while BuyAll4Order.Run holds it
        // false; canSave is cleared around the call. Each save has its own try, so a failing
        // backup stops neither the second save nor the report.
        try
        {
            if (GameManager.canSave)
            {
                GameManager.canSave = false;
                Singleton.Instance.gameDataManager.SaveBkp();
                GameManager.canSave = true;
            }
        }
        catch
        {
            Debug.LogError("Ошибка сохранения после доната");
        }
        // This second backup runs regardless of canSave.
        try
        {
            Singleton.Instance.gameDataManager.SaveDubleBkp();
        }
        catch
        {
            Debug.LogError("Ошибка сохранения после доната дабл бекапа");
        }
        SaveDataPreloader.Instance.Hide();
        InfoPanelController.Instance().SendPurchInfo2Server(_product.transactionID, _product.definition.id, oldRUB, oldGold, (int)Singleton.Instance.gameDataManager.playerState.MoneyRUB, (int)Singleton.Instance.gameDataManager.playerState.MoneyGold);
        AnalyticsController.Instance.DonateGameEvent(_product.definition.id);
    }

    public void DonateFailed(Product _product, PurchaseFailureReason _reasone)
    {
        DonateStoreResponsePreloader.Instance.Hide();
        if (_reasone == PurchaseFailureReason.UserCancelled)
        {
            InfoActionDialogController.Instance().ShowMessage("Покупка отменена.");
        }
        else if (_reasone == PurchaseFailureReason.SignatureInvalid)
        {
            InfoActionDialogController.Instance().ShowMessage("Ошибка проверки подписи ответа от магазина.");
        }
        else
        {
            // For any other reason, the message includes the transaction id so the player can
            // quote it.
            InfoActionDialogController.Instance().ShowMessage(string.Format("Ошибка платежа! Сообщите номер заказа ({0}) на адрес help@support.example если деньги были списаны со счета.", _product.transactionID));
        }
    }

    /// <summary>
    /// Other platforms keep the default name.
    /// </summary>
    public static string StoreName()
    {
        string rtn = "Магазин";
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                rtn = "GooglePlay";
                break;
            case RuntimePlatform.IPhonePlayer:
                rtn = "AppStore";
                break;
        }
        return rtn;
    }
}
