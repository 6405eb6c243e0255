using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Script per gestire i download con supporto resume e progressi accurati
/// </summary>
public class FileDownloadHandler : DownloadHandlerScript
{
    private FileStream fileStream;
    private string filePath;
    public long BytesReceived;
    public long ContentLength;
    public byte[] Header;

    public float ProgressRatioOr0()
    {
        // The guard returns 0 while the size is unknown or zero, so it never divides by zero.
        if (ContentLength > 0)
        {
            return (float)BytesReceived / ContentLength;
        }
        return 0f;
    }
    public float ProgressWithExtraOr0(long extraLength)
    {
        if (ContentLength > 0)
        {
            // The extra length widens the total, e.g. 500 received of 800 plus 200 extra gives
            // 0.5.
            return (float)BytesReceived / (ContentLength + extraLength);
        }
        return 0f;
    }
    public float ProgressScaledBy1048576()
    {
        // This divides by 2^20 bytes per megabyte, e.g. 3145728 bytes gives 3.0.
        return BytesReceived / 1048576f;
    }
    public void SetContentLength1(long length) { ContentLength = length; }
    protected override void ReceiveContentLength(int length) { ContentLength = length; }
    protected override void CompleteContent()
    {
        // Closed here, so the whole file is on disk and can be extracted while the request is still in use.
        fileStream.Close();
        fileStream = null;
        Debug.Log("Download complete!");
    }
    public FileDownloadHandler(string path, bool resume = false)
    {
        filePath = path;

        // Se resume è true e il file esiste, apri in modalità Append e calcola quanto già scaricato
        if (resume && File.Exists(filePath))
        {
            fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write);
            // On resume, the count starts at the bytes already on disk, so progress includes data
            // from earlier sessions.
            BytesReceived = fileStream.Length;
        }
        else
        {
            // Altrimenti crea un file nuovo
            fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            BytesReceived = 0;
        }
    }

    /// <summary>
    /// Metodo chiamato quando arriva un chunk di dati
    /// </summary>
    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        if (data == null || data.Length == 0)
        {
            Debug.Log("No data received");
            // Returning false makes Unity abort the download.
            return false;
        }

        // Salva le prime 4 byte per eventuale check (es. firma JPEG, ecc.)
        if (Header == null && dataLength >= 4)
        {
            Header = new byte[4];
            System.Array.Copy(data, Header, 4);
        }

        // Scrivi il chunk su file
        fileStream.Write(data, 0, dataLength);
        BytesReceived += dataLength;
        return true;
    }

    /// <summary>
    /// Metodo per chiudere il file e liberare risorse
    /// </summary>
    public override void Dispose()
    {
        if (fileStream != null)
        {
            fileStream.Close();
            // Setting the stream to null makes a second Dispose call do nothing.
            fileStream = null;
        }
        base.Dispose();
    }
}
