/*
 * Uploads the game's save file as an error report. SendSaveFile first writes a fresh save, then
 * UploadFile reads the whole file into memory and starts an asynchronous upload with a WebClient.
 * The client is disposed either when the upload completes or in the catch block. The user sees one
 * of two dialogs.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.NetworkInformation;
 using System.IO;
/// <summary>
/// Отправка файла на фтп сервер
/// </summary>
public class FTPController : MonoBehaviour
{
    public string filePath;

    public string FTPHost = "ftp://ftp.reports.example";
    public string FTPUserName = "YOUR_FTP_USERNAME";
    public string FTPPassword = "YOUR_FTP_PASSWORD";

    private static FTPController instance;
    public static FTPController Instance
    {
        get
        {
            if (!instance)
            {
                // FindObjectsOfTypeAll also finds inactive objects, but indexing [0] throws when
                // no FTPController exists.
                instance = Resources.FindObjectsOfTypeAll<FTPController>()[0];
            }
            return instance;
        }
    }

    // Метод отправки файла
    protected void UploadFile()
    {
        WebClient webClient = new WebClient();
        // The timestamp goes through three replacements ('/' to '_', ' ' to '_', ':' to '-') so
        // that it can sit inside the remote file name, in front of the local file name.
        Uri UriFTPPath = new Uri (FTPHost + "/" + DateTime.Now.ToString().Replace ('/', '_').Replace (' ', '_').Replace (':', '-') + "_" + new FileInfo (filePath).Name);
        Debug.Log(UriFTPPath);
        webClient.Credentials = new NetworkCredential(FTPUserName, FTPPassword);
        // The client is released once the upload has ended.
        webClient.UploadDataCompleted += delegate { webClient.Dispose(); };

        try
        {
            using (FileStream uploadFile = File.Open (filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] uploadBuffer = new byte [uploadFile.Length];
                uploadFile.Read (uploadBuffer, 0, uploadBuffer.Length);
                webClient.UploadDataAsync(UriFTPPath, uploadBuffer);
            }
            // This is reached as soon as the upload has started. Only errors thrown while opening,
            // reading or starting the upload lead to the catch block.
            InfoActionDialogController.Instance().ShowDialog ("Отчет об ошибке отправлен");
        }
        catch
        {
            webClient.Dispose();
            InfoActionDialogController.Instance().ShowDialog ("Не удалось отправить отчет об ошибке");
        }
    }

    // Метод создания и отправки файла
    public void SendSaveFile()
    {
        // The path has to be set before Save, and Save has to run before the upload, so that the
        // file sent is the one just written.
        filePath = Singleton.Instance.gameDataManager.FullDataFileName();
        Singleton.Instance.gameDataManager.Save();
        UploadFile();
    }
}
