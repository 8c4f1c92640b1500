using UnityEngine;

using UnityEngine.Purchasing;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

using UnityEngine.Store;

public class DonateStoreResponsePreloader : MonoBehaviour
{
    private static DonateStoreResponsePreloader instance;

    public float timeOutConnect = 30;
    protected float timeOutCounter;

    public static DonateStoreResponsePreloader Instance
    {
        get
        {
            if (!instance)
            {
                instance = Resources.FindObjectsOfTypeAll(typeof(DonateStoreResponsePreloader))[0] as DonateStoreResponsePreloader;

                if (!instance) Debug.LogError("DonateStoreResponsePreloader не найден");
            }

            return instance;
        }
    }

    protected void ResetTimeOut()
    {
        timeOutCounter = 0;
    }

    public void Show()
    {
        ResetTimeOut();

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (timeOutCounter > timeOutConnect)
        {
            DonateWindowController.ShowStoreNotRespondMessage();
            Hide();
        }
        else
            timeOutCounter += Time.deltaTime;
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
}
