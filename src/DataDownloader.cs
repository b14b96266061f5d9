/*
 * Waits for the JSON download coroutine to finish, then calls ReadJsonFromFile.ConditionalRead.
 */
using UnityEngine;


public class DataDownloader : MonoBehaviour
{
    System.Collections.IEnumerator Start()
    {
        yield return StartCoroutine(DownloadGameData.DownloadJsonData());

        ReadJsonFromFile.ConditionalRead();
    }
}
