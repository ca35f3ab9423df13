/*
 * Works out which asset bundles a mission needs and downloads the missing ones one after another.
 * GetLoader puts the component on a new GameObject and runs InitState, which joins the given
 * comma-separated names with the profile's non-empty gun names and keeps only those neither local
 * nor cached. Callers check shouldDownload, then call Download; each LoadEnd unloads the finished
 * bundle and starts the next until all are done, when downloadEndDelegate fires. Progress reports
 * blend finished files with the current file's progress, and ReleaseAndDestroy detaches callbacks
 * before destroying the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuMissionBundleLoader:MonoBehaviour
{
    public bool isDownloading=false;
    public bool shouldDownload=false;
    /// <summary>
    /// Also the index in bundleNameList of the bundle being fetched.
    /// </summary>
    public int downloaded = 0;//当前已下载个数
    private string bundleListString = string.Empty;
    /// <summary>
    /// Holds only names that are neither local bundles nor already cached.
    /// </summary>
    private List<string> bundleNameList = new List<string>();
    private AssetBundleLoader abLoader;
    /// <summary>
    /// Collects the error of each failed load; InitState does not reset it.
    /// </summary>
    public string failedError = string.Empty;
	public Action<MenuMissionBundleLoader> downloadFailedDelegate;//下载出错
	public Action<MenuMissionBundleLoader> downloadEndDelegate;//所有bundle下载结束
    public Action<MenuMissionBundleLoader,float> downloadRoutineDelegate;
    
    public static MenuMissionBundleLoader GetLoader(string name)
    {
        GameObject go = new GameObject();
        MenuMissionBundleLoader loader =  go.AddComponent<MenuMissionBundleLoader>();
        loader.bundleListString = name;
        loader.InitState();
        return loader;
    }
    
    public void InitState()
    {
        if(!Profile.Gun1Name.Equals(string.Empty))
        {
            bundleListString +=  "," + Profile.Gun1Name;
        }
        if(!Profile.Gun2Name.Equals(string.Empty))
        {
            bundleListString +=  "," +Profile.Gun2Name;
        }
        this.gameObject.name = "MissionBundleLoader:"+bundleListString;
        this.shouldDownload = false;
        this.downloaded = 0;
        this.bundleNameList.Clear();
        string [] splitted = bundleListString.Split(',');

        foreach(string s in splitted)
        {
            bool isLocalBundle = LocalBundleConfigs.IsLocalBundle(s);
            bool isCached = AssetBundleLoader.IsCached(s);
            if(!isLocalBundle&&!isCached)
            {
                this.bundleNameList.Add(s);
                shouldDownload = true;
            }
        }
    }


    /// <summary>
    /// Reads bundleNameList at index downloaded, so call it only when shouldDownload is true and
    /// the list is not empty.
    /// </summary>
    public void Download()
    {
        isDownloading = true;
        this.abLoader = AssetBundleLoader.GetLoader(this.bundleNameList[this.downloaded]);
        this.abLoader.loadFailed = LoadFailed;
        this.abLoader.loadRoutine = LoadRoutine;
        this.abLoader.loadEnd = LoadEnd;
        this.abLoader.Load();
    }

    /// <summary>
    /// downloaded is not advanced here, so calling Download again retries the same bundle.
    /// </summary>
    private void LoadFailed(AssetBundleLoader assetBundleLoader)
    {
        isDownloading = false;
        failedError += assetBundleLoader.loadError;
        if(this.downloadFailedDelegate != null)
        {
            this.downloadFailedDelegate(this);
        }
    }

    private void LoadRoutine(AssetBundleLoader assetBundleLoader, float progress)
    {
        if(this.downloadRoutineDelegate!=null)
        {
            // With 3 bundles, 1 already done and the current one at progress 0.5, this gives 1/3 +
            // 0.5/3 = 0.5 overall.
            float fileF = (float)this.downloaded / this.bundleNameList.Count;
            float progressF = progress / this.bundleNameList.Count;
            this.downloadRoutineDelegate(this,fileF+progressF);
        }
    }

    private void LoadEnd(AssetBundleLoader loader)
    {
        this.downloaded += 1;
        // Unload(true) frees the bundle and any objects loaded from it, since only the download is
        // needed here.
        loader.bundle.Unload(true);
        // Reaching the count clears both flags before the end callback, so the callback sees a
        // finished loader.
        if(this.downloaded >= this.bundleNameList.Count)
        {
            this.isDownloading = false;
            this.shouldDownload = false;
            if(this.downloadEndDelegate != null)
            {
                this.downloadEndDelegate(this);
            }
        }
        else
        {
            this.Download();
        }
    }

    /// <summary>
    /// Clearing the callbacks stops a loader still running from calling back into this destroyed
    /// component.
    /// </summary>
    public void ReleaseAndDestroy()
    {
        if(this.abLoader!=null)
        {
            this.abLoader.loadEnd = null;
            this.abLoader.loadFailed = null;
            this.abLoader.loadRoutine = null;
        }
        //销毁自己
        UnityEngine.Object.Destroy(this.gameObject);
    }


}
