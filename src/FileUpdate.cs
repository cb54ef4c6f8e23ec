/*
 * Describes one downloadable replacement file, numbered and optionally checked against a hash, and
 * applies one or many such files as jobs. A single update downloads the URL and, when a hash is
 * stored, compares the SHA-1 of the text with it. It then writes the text to the update folder
 * under the URL's file name without extension and, on success, records its number under
 * "update_no". GetFileUpdatesFromArray orders updates by number. ApplyUpdates chains their
 * coroutines into one job, collects a status per update, and reports success only if every update
 * succeeded and the job was not killed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SimpleJson;
using UnityEngine;

public class FileUpdate : BaseModel
{
    public FileUpdate(IDictionary<string, object> doc) : base(doc)
    {
    }

    public int UpdateNo
    {
        get
        {
            return GetInt("no");
        }
    }

    public string FileURL
    {
        get
        {
            return GetString("fi");
        }
    }

    private bool IsFileURLValid
    {
        get
        {
            return !string.IsNullOrEmpty(FileURL) && FileURL.StartsWith("http");
        }
    }

    public string SHA1Hash
    {
        get
        {
            return GetString("sh");
        }
    }

    public Job ApplyUpdate(Action<bool> callback)
    {
        // Wraps the download coroutine in a job through Job.Create; how the job is scheduled is up
        // to Job.
        return Job.Create(CreateApplyUpdate(callback));
    }

    private IEnumerator CreateApplyUpdate(Action<bool> callback)
    {
        Debug.Log("[FileUpdate] CreateApplyUpdate, " + ToString());
        // For a URL ending in "/levels.json", the file is written as "levels" in
        // Util.FileUpdateLocation.
        return DownloadFile(string.Format("{0}/{1}",Util.FileUpdateLocation, Path.GetFileNameWithoutExtension(FileURL)), status =>
        {
            if (status)
            {
                // The number is stored only after a successful write, so a failed download leaves
                // the previous update number in place.
                LocalStorage.Instance.SetInt("update_no", UpdateNo);
            }
            if(callback != null)
            {
                callback(status);
            }
        });
    }

    private IEnumerator DownloadFile(string pathToSave, Action<bool> callback)
    {
        Debug.Log("[FileUpdate] DownloadFile " + FileURL + " , " + pathToSave);
        return Util.ExecuteGetCommand(FileURL, www =>
        {
            bool status = false;
            try
            {
                // Anything short of a finished request with a body becomes null and therefore
                // fails.
                string updatedFileStr = www != null && www.isDone && www.bytes != null ? Encoding.UTF8.GetString(www.bytes) : null;
                if (!string.IsNullOrEmpty(updatedFileStr) && !string.IsNullOrEmpty(SHA1Hash))
                {
                    string newHash = Util.SHA1Encode(updatedFileStr);
                    // The hash comparison is exact string equality, so the letter case of the
                    // stored hash must match what Util.SHA1Encode produces.
                    if (SHA1Hash == newHash) //ensure that the update file is valid (data integrity)
                    {
                        File.WriteAllText(pathToSave, updatedFileStr);
                        status = true;
                    }
                }
                else if (!string.IsNullOrEmpty(updatedFileStr) && string.IsNullOrEmpty(SHA1Hash))
                {
                    // Without a stored hash, any non-empty body is accepted as is.
                    File.WriteAllText(pathToSave, updatedFileStr);
                    status = true;
                }
            }
            catch(Exception ex)
            {
                // Write or hash errors are logged and leave the status false, and the callback
                // below still runs.
                Debug.Log("[FileUpdate] DownloadFile ERROR: " + ex.ToString());
            }
            
            if (callback != null)
            {
                callback(status);
            }
        });
    }

    public static List<FileUpdate> GetFileUpdatesFromArray(JsonArray array)
    {
        List<FileUpdate> fileUpdates = new List<FileUpdate>();
        if (array != null)
        {
            foreach (var item in array)
            {
                var doc = item as IDictionary<string, object>;
                if (doc != null)
                {
                    fileUpdates.Add(new FileUpdate(doc));
                }
            }
            // Sorted ascending by UpdateNo, so the list, and the job chain ApplyUpdates builds
            // from it, follow update numbers.
            fileUpdates.Sort((fu1, fu2) => { return fu1.UpdateNo.CompareTo(fu2.UpdateNo); });
        }
        return fileUpdates;
    }

    public static Job ApplyUpdates(List<FileUpdate> updates, Action<bool> callback)
    {
        // Having nothing to apply counts as failure: the callback gets false and no job is
        // returned.
        if (updates == null || updates.Count == 0)
        {
            if (callback != null)
            {
                callback(false);
            }
            return null;
        }
        // One slot per update, each filled by that update's own callback.
        var updateStatuses = new bool[updates.Count];
        Job rootJob = new Job(updates[0].CreateApplyUpdate(s => updateStatuses[0] = s), false);
        for (int i = 1; i < updates.Count; i++)
        {
            // Copies the loop variable so each lambda writes its own slot. A for loop shares one
            // variable across iterations, so capturing i directly would leave every lambda seeing
            // its final value.
            int index = i;
            rootJob.CreateAndAddChildJob(updates[index].CreateApplyUpdate(s => updateStatuses[index] = s));
        }
        rootJob.OnJobComplete += isKilled =>
        {
            if (callback != null)
            {
                // A killed job reports false even if every finished update succeeded. An update
                // whose callback never ran leaves its slot false.
                var status = !isKilled ? updateStatuses.All(b => b) : false;
                callback(status);
            }
        };
        // The completion handler is attached before the job starts.
        rootJob.Start();

        return rootJob;
    }

    public override string ToString()
    {
        return string.Format("[FileUpdate: UpdateNo={0}, FileURL={1}, SHA1Hash={2}]", UpdateNo, FileURL, SHA1Hash);
    }
}
