/*
 * Fills the top info panel from the game singleton when Start runs: player level and experience
 * progress, worker counts, workshop name and machine count. Any part can be refreshed again on
 * request. It also reports purchases to a server. SendPurchInfo2Server starts an upload coroutine,
 * and failed uploads are queued in sendList by purchase id. The PurchInfoRepeatSender coroutine,
 * started in Start, retries every queued entry every three seconds, and a successful upload
 * removes its id from the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class InfoPanelController : MonoBehaviour
{
    public const string STRING_INT_FORMAT = "0";
    
    private static InfoPanelController instance;
    
    //PUBLIC COMONENTS
    public Text emplInfoText;
    public Text lvlText;
    public Text expText;
    public Image expProgressbarLine;
    public Text RUBText;
    public Text goldText;
    public Text workshopNameText;
    public Text playerStatusText;
    public Text machineCounterText;
    public UIProgressbarDynamicSimpleExp progressbarDynamicSimpleExp;
    public Animator playerStatusTextAnimator;
    
    //платежи
    protected List<string> tmpSendList;
    /// <summary>
    /// Retry queue keyed by purchase id; each value holds purchId, productId, beforeRub,
    /// beforeGold, afterRub and afterGold in that order, which the casts in PurchInfoRepeatSender
    /// depend on.
    /// </summary>
    protected Dictionary<string, System.Collections.ArrayList> sendList = new Dictionary<string, System.Collections.ArrayList>();

    
    public static InfoPanelController Instance()
    {
        if(!instance)
        {
            // Also finds the panel while it is inactive; the first match is cached, none gives null.
            InfoPanelController[] panels = Resources.FindObjectsOfTypeAll<InfoPanelController>();
            instance = panels.Length > 0 ? panels[0] : null;
            if(!instance)
            {
                Debug.LogError("InfoPanelController не найден");
            }
        }
        return instance;
    }
    

    
    public void InitMoneyPanel()
    {
        
    }
    
    public void InitExpInfoPanel()
    {
        float exp4LvlUp = Singleton.Instance.gameDataManager.playerState.GetExp4LvlUp();
        float curExp = Singleton.Instance.gameDataManager.playerState.Experience;

        progressbarDynamicSimpleExp.ExpValue4Lvl = exp4LvlUp;
        // A zero threshold shows a full bar instead of dividing by zero; otherwise, e.g., 50 of
        // 200 experience gives 0.25.
        progressbarDynamicSimpleExp.FillAmount = (exp4LvlUp == 0) ? 1 : curExp / exp4LvlUp;
        
        lvlText.text = Singleton.Instance.gameDataManager.playerState.Lvl.ToString(STRING_INT_FORMAT);
        
        //PlayerStatusText
        playerStatusText.text = PlayerStatusManager.Instance.CurrentStatusTxt;
    }
    
    public void InitEmplInfoPanel()
    {
        // Shows worker count over needed count, e.g. 3 hired of 5 needed gives "3/5".
        emplInfoText.text = string.Format("{0}/{1}", Singleton.Int2Str(Singleton.Instance.hrManager.CalcAllEmpl(false, ManState.ManType.Worker)), Singleton.Int2Str(Singleton.Instance.hrManager.CalcNeedEmpl()));
    }
    
    public void InitWorkshopPanel()
    {
        workshopNameText.text = Singleton.Instance.workshopState.WorkshopName;
    }
    
    public void InitMachineInfoPanel()
    {
        // Any failure is logged and the previous counter text is kept.
        try
        {
            if(Singleton.Instance.machineManager != null)
            {
                machineCounterText.text = Singleton.Int2Str(Singleton.Instance.machineManager.GetMachineList(true).Count);
            }
        }
        catch(Exception e)
        {
            Debug.LogError(string.Format("InfoPanelController.InitMachinePanel() error {0}", e.Message));
        }
    }
    
    public void InitPanels()
    {
        InitMoneyPanel();
        InitExpInfoPanel();
        InitEmplInfoPanel();
        InitWorkshopPanel();
        InitMachineInfoPanel();
    }
    
    public void ShowPlayerStatusWindow() //Нажатие по информации об уровне игрока
    {
        PlayerStatusWindowController.Instance.ShowPlayerStatusWindow();
    }
    
    public void PlayerStatusTextAnimationEnable(bool _value)
    {
        if(playerStatusTextAnimator)
        {
            // Fires the OnAlarm or OffAlarm trigger; nothing happens when no animator is assigned.
            if(_value)
            {
                playerStatusTextAnimator.SetTrigger("OnAlarm");
            }
            else
            {
                playerStatusTextAnimator.SetTrigger("OffAlarm");
            }
        }
    }
    
    private void Start()
    {
        InitPanels();
        //активируем мониторинг неотправленных страниц покупок
        StartCoroutine(PurchInfoRepeatSender());
    }
    
    private void Update()
    {
    }

    private IEnumerator<WaitForSeconds> PurchInfoRepeatSender()
    {
        while(true)
        {
            // Keys are copied first because entries are removed from sendList inside the loop, and
            // changing a dictionary while enumerating its Keys throws.
            tmpSendList = new List<string>();
            foreach(string key in sendList.Keys)
            {
                tmpSendList.Add(key);
            }
            foreach(string key in tmpSendList)
            {
                ArrayList dataAr = sendList[key];
                // Removed before resending; a new failure adds the id back, so each entry is
                // retried once per three-second cycle.
                sendList.Remove(key);
                SendPurchInfo2Server
                    (
                        (string)(dataAr[0]),
                        (string)(dataAr[1]),
                        (int)(dataAr[2]),
                        (int)(dataAr[3]),
                        (int)(dataAr[4]),
                        (int)(dataAr[5])
                    );
            }
            // The loop has no exit, so retries continue for as long as this component's coroutines
            // keep running.
            yield return new WaitForSeconds(3);
        }
    }
    
    public void SendPurchInfo2Server(string _purchId, string _productId, int _beforeRub, int _beforeGold, int _afterRub, int _afterGold)
    {
        StartCoroutine(UploadPurchInfo(_purchId, _productId, _beforeRub, _beforeGold, _afterRub, _afterGold));
    }
    
    private IEnumerator UploadPurchInfo(string _purchId, string _productId, int _beforeRub, int _beforeGold, int _afterRub, int _afterGold)
    {
        
        WWWForm form = new WWWForm();
        form.AddField("BeforeRub", _beforeRub);
        form.AddField("BeforeGold", _beforeGold);
        form.AddField("AfterRub", _afterRub);
        form.AddField("AfterGold", _afterGold);
        form.AddField("PurchId", _purchId);
        form.AddField("ProductId", _productId);  
        using(var www = UnityWebRequest.Post("http://purchases.example/iap_android.php", form))
        {
            yield return www.Send();
            if(www.isError) 
            {
                Debug.Log(www.error);
                // A purchase id is queued at most once; a later failure for the same id keeps the
                // first stored values.
                if(!sendList.ContainsKey(_purchId))
                {
                    sendList.Add(_purchId, new ArrayList{_purchId, _productId, _beforeRub, _beforeGold, _afterRub, _afterGold});
                }
            }
            else 
            {
                Debug.Log("Purch Form upload complete!");
                // Success clears any queued retry for the same id.
                if(sendList.ContainsKey(_purchId))
                {
                    sendList.Remove(_purchId);
                }
            }
        }
    }
 }
