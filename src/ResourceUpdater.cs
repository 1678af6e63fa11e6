/*
 * Keeps local game resources in step with a server before loading the Login scene, driven as a
 * state machine. ChangeState runs reset work for the state being left and setup for the new one.
 * Update, every 30th frame, does each state's work: copying bundled files on first run, hashing
 * local files into s_LocalConfig, waiting for DownloadServerConfig, diffing against
 * s_serverConfig, downloading files one at a time into Temp/ through DownloadToLocal, then moving
 * the temp files into place. The mIndex/mMaxIndex cursor and the bCopyOrDLFile* flags are shared
 * by every copying or downloading state, so each state's setup resets them. The failure and
 * forced-update states only fill in and show a notice panel.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class ResourceUpdater : SceneLoader
{
    /// <summary>
    /// Steps in the order the updater normally walks them; E_UpdaterFailed and E_NeedForceUpdate
    /// are end states that only show UI. E_Init is the enum default, so a new instance starts there
    /// and ChangeState never ignores the first move out of it.
    /// </summary>
    public enum State
    {
        E_Init,                 //初始化
        E_InitRes,              //将streamingAssetPath中的资源Copy到磁盘中
        E_CheckLocalResInfo,    //计算本地所有资源的MD5对应的Path
        E_GetVerConfigFile,     //从服务器下载版本文件
        E_GetNeedUpdateFileList, //解析版本文件,计算出不同文件列表
        E_DownloadUpdateRes,   //判断并更新资源文件
        E_CheckDLFiles,         //下载文件完成后校验并写入到响应的目录中提供外部使用
        E_UpdaterFinishAndStartGame,     //处理完毕后，启动游戏
        E_UpdaterFailed,        //更新失败
        E_NeedForceUpdate,      //需要强制更新
    }
    
    private static string mVerConfigPath;
    /// <summary>
    /// Keyed by file name with its extension, e.g. "a.xml". Local entries come from hashing files
    /// on disk, and server entries are compared against them in E_GetNeedUpdateFileList.
    /// </summary>
    static Dictionary<string, VerInfo> s_LocalConfig = new Dictionary<string, VerInfo>();
    static Dictionary<string, VerInfo> s_serverConfig = new Dictionary<string, VerInfo>();
    /// <summary>
    /// s_needDLConfig holds every server entry that differs from, or is missing in, the local set.
    /// s_realDLConfig is the subset not already found verified in Temp/, and its count sets how
    /// many downloads run. Both are static, so all instances share them.
    /// </summary>
    static List<VerInfo> s_needDLConfig = new List<VerInfo>();
    static List<VerInfo> s_realDLConfig = new List<VerInfo>();

    //相应参数
    private State mUpdaterState;
    /// <summary>
    /// Base address for version.xml and every downloaded file; a subfolder chosen by the file's
    /// extension is appended to it.
    /// </summary>
    private string Url = "http://updates.example/";

    //界面相关参数
    private GameObject mObjProgress;
    private GameObject mObjLabelContent;
    private GameObject mObjLabelProgress;
    private GameObject mObjSliderProgress;

    private GameObject mObjNotify;
    private GameObject mObjNotifyError;
    private GameObject mObjNotifyNotice;
    private GameObject mObjNotifyNetError;

    private UISlider mSliderProgress;
    private UILabel mLabelContent;
    private float mProgress;
    private string mContentNotify;

    private FileInfo[] mDirFileInfoArray;
    private string [] mCopyFilePaths;

    /// <summary>
    /// Cursor shared by the copy, download and install states: mIndex is the next item and
    /// mMaxIndex the item count. Each state's setup in ChangeState sets both before Update walks
    /// the list.
    /// </summary>
    private int mIndex;
    private int mNextIndex;
    private int mMaxIndex;

    /* 下载和文件拷贝相关参数 */
    private bool bCopyOrDLFileFinish;
    private bool bCopyOrDLFileStart;
    private bool bCopyOrDLFailed;

    private int mStep;

    private int mUIUpdatePoint;
    private int mUIUpdateMaxPoint = 3;

    //错误码与对应提示
    private uint mErrCode = 65536u;

    private string mUrlNewApp;
    private string mSrvAppVersion;

    private bool bOpenNewAppUrl = false;
    
    private static string mAppVersion = "1.0";

    /// <summary>
    /// Set once the failure or force-update panel has been filled in, so Update does that a single
    /// time instead of on every 30th frame.
    /// </summary>
    private bool bShowNotify;
    public GameObject mMainPanelObj;
    public State UpdaterState
    {
        get { return mUpdaterState; }
    }

    // Use this for initialization
    void Start()
    {
        // Caches the progress and notice widgets under MainPanel by their child names. The
        // progress label starts hidden, and the notify panel stays inactive until a notice, error
        // or forced update needs it.
        mMainPanelObj = GameObject.Find("MainPanel");
        mObjProgress = mMainPanelObj.transform.FindChild("obj_progress").gameObject;
        mObjProgress.SetActive(true);
        mObjLabelContent = mObjProgress.transform.Find("lbl_content").gameObject;
        if (mObjLabelContent)
        {
            mLabelContent = mObjLabelContent.GetComponent<UILabel>();
        }

        mObjLabelProgress = mObjProgress.transform.Find("lbl_progress").gameObject;
        if (mObjLabelProgress)
        {
            mObjLabelProgress.SetActive(false);
        }
        mObjSliderProgress = mObjProgress.transform.Find("spr_fg").gameObject;
        if (mObjSliderProgress)
        {
            mSliderProgress = mObjSliderProgress.GetComponent<UISlider>();
        }

        mObjNotify = mMainPanelObj.transform.FindChild("obj_notify").gameObject;
        mObjNotify.SetActive(false);
        mObjNotifyNotice = mObjNotify.transform.FindChild("obj_notifyNotice").gameObject;

        mVerConfigPath = ResourcePath.ApplicationStreamingAssetsResDir + "version.xml";

        Debug.Log("ResourceUpdater");

        // Reads the stored app version, falling back to "1.0", and writes it back, so the key
        // exists after the first run.
        if (PlayerPrefs.HasKey("AppVer"))
        {
            mAppVersion = PlayerPrefs.GetString("AppVer");
        }
        PlayerPrefs.SetString("AppVer", mAppVersion);

        // First run is detected by a missing ApplicationDir or a missing Config/ folder. Both are
        // then created, and E_InitRes copies the bundled files; otherwise the updater goes
        // straight to hashing what is already on disk.
        if (!Directory.Exists(ResourcePath.ApplicationDir))
        {
            Debug.Log("ResourceUpdater:" + ResourcePath.ApplicationDir);

            DirectoryInfo di = Directory.CreateDirectory(ResourcePath.ApplicationDir);
            if (di.Exists)
            {
                Debug.Log("dir has exists");
            }

            di = Directory.CreateDirectory(ResourcePath.ApplicationDir + "Config/");
            if (di.Exists)
            {
                Debug.Log("dir has exists");
            }

            ChangeState(State.E_InitRes);
        }
        else
        {
            if (!Directory.Exists(ResourcePath.ApplicationDir + "Config/"))
            {
                DirectoryInfo di = Directory.CreateDirectory(ResourcePath.ApplicationDir + "Config/");
                if (di.Exists)
                {
                    Debug.Log("dir has exists");
                }

                ChangeState(State.E_InitRes);
            }
            else
            {
                ChangeState(State.E_CheckLocalResInfo);
            }
        }
    }

    /// <summary>
    /// Fetches url through WWW and reports progress each frame. On success it writes the bytes to
    /// savepath+name, clears the in-progress flag and advances mIndex, so the next Update tick
    /// starts the next file. On error it only raises bCopyOrDLFailed, which Update turns into
    /// E_UpdaterFailed.
    /// </summary>
    public IEnumerator DownloadToLocal(string url, string savepath,string name)
    {
        WWW download = new WWW(url);
        while (!download.isDone)
        {
            Progress = download.progress;
            yield return null;
        }
        Progress = download.progress;
        if (download.error == null)
        {
            File.WriteAllBytes(savepath+name, download.bytes);
            bCopyOrDLFileStart = false;
            mIndex++;
        }
        else
        {
            Debug.Log("download");
            bCopyOrDLFailed = true;
        }
    }

    /// <summary>
    /// Ignores a request for the current state. The first switch resets flags for the state being
    /// left and the second sets up the new one. The state field changes between them, so a nested
    /// ChangeState call made during setup sees the new state as the one being left.
    /// </summary>
    public void ChangeState(State nextState)
    {
        if (nextState == mUpdaterState)
        {
            return;
        }

        switch (mUpdaterState)
        {
            case State.E_Init:
                break;
            case State.E_InitRes:
                {
                    bCopyOrDLFailed = false;

                    bCopyOrDLFileStart = false;
                    bCopyOrDLFileFinish = true;
                }
                break;
            case State.E_CheckLocalResInfo:
                break;
            case State.E_GetVerConfigFile:
                break;
            case State.E_GetNeedUpdateFileList:
                bCopyOrDLFailed = false;
                break;
            case State.E_DownloadUpdateRes:
                {
                    bCopyOrDLFailed = false;
                }
                break;
            case State.E_CheckDLFiles:
                {
                    bCopyOrDLFailed = false;

                    bCopyOrDLFileStart = false;
                    bCopyOrDLFileFinish = true;
                }
                break;
        }

        mUpdaterState = nextState;

        switch (nextState)
        {
            case State.E_Init:
                mContentNotify = "初始化本地资源";
                Debug.Log("ResourceUpdater: " + "E_Init");
                break;
            case State.E_InitRes:
                {
                    mContentNotify = "初始化本地资源";

                    
                    mCopyFilePaths = Directory.GetFiles(ResourcePath.ApplicationStreamingAssetsResDir, "*.unity3d");
                    string []configPaths = Directory.GetFiles(ResourcePath.ApplicationStreamingAssetsDir + "/Config/", "*.xml");

                    
                    if (configPaths.Length > 0)
                    {
                        string[] vc = new string[mCopyFilePaths.Length + configPaths.Length];
                        configPaths.CopyTo(vc, 0);

                        if ( mCopyFilePaths.Length > 0)
                        {
                            mCopyFilePaths.CopyTo(vc, configPaths.Length);    
                        }

                        mCopyFilePaths = vc;
                    }
                    else
                    {
                        Debug.Log("streamingAsset目录不存配置文件初始化失败");
                        // Without any config file the setup aborts: the nested ChangeState moves
                        // to E_UpdaterFailed. The lines after it still run, but Update copies
                        // files only while the state is E_InitRes.
                        mErrCode = (uint)EErrCode.E_IntiRes;
                        ChangeState(State.E_UpdaterFailed);
                    }

                    if (mCopyFilePaths.Length > 0)
                    {
                        mIndex = 0;
                        mMaxIndex = mCopyFilePaths.Length;
                        bCopyOrDLFileStart = false;
                        bCopyOrDLFileFinish = false;
                    }
                    else
                    {
                        Debug.Log("streamingAsset目录不存在相应平台场景文件");
                    }
                }

                break;
            case State.E_CheckLocalResInfo:
                {
                    mContentNotify = "初始化本地资源";

                    // Same list building as E_InitRes, but over the copies in ApplicationDir, so
                    // the hashes describe the files the game will load. s_LocalConfig is emptied
                    // so that the next Update tick rebuilds it.
                    mCopyFilePaths = Directory.GetFiles( ResourcePath.ApplicationDir, "*.unity3d" );
                    string[] configPaths = Directory.GetFiles(ResourcePath.ApplicationDir + "Config/", "*.xml");

                    if (configPaths.Length > 0)
                    {
                        string[] vc = new string[mCopyFilePaths.Length + configPaths.Length];
                        configPaths.CopyTo(vc, 0);
                        if (mCopyFilePaths.Length > 0)
                        {
                            mCopyFilePaths.CopyTo(vc, configPaths.Length);
                        }
                        
                        mCopyFilePaths = vc;
                    }

                    if (mCopyFilePaths.Length > 0)
                    {
                        mIndex = 0;
                        mMaxIndex = mCopyFilePaths.Length;
                    }

                    s_LocalConfig.Clear();
                } 
                break;
            case State.E_GetVerConfigFile:
                {
                    Progress = 0;
                    mContentNotify = "检测更新资源";
                    string urlVersionConfig = Url + "version.xml";
                    StartCoroutine(DownloadServerConfig(urlVersionConfig));
                }
                break;
            case State.E_GetNeedUpdateFileList:
                { 
                    s_needDLConfig.Clear();
                    mContentNotify = "检测更新资源";

                    // A server file is queued when it is absent locally, or when its MD5 differs,
                    // or, with equal MD5, when its size differs; entries that match on both are
                    // left out.
                    foreach( var serverConfig in s_serverConfig)
                    {
                        string name = serverConfig.Key;
                        VerInfo srvVerInfo = serverConfig.Value;

                        if( s_LocalConfig.ContainsKey( name ) )
                        {
                            VerInfo localVerInfo;
                            if (s_LocalConfig.TryGetValue(name, out localVerInfo))
                            {
                                //相同文件目录下文件名不可以重复
                                if (srvVerInfo.Md5Code != localVerInfo.Md5Code)
                                {
                                    Debug.Log("md5不一致资源更新添加:"+srvVerInfo.name);
                                    s_needDLConfig.Add(serverConfig.Value);
                                }
                                else if( srvVerInfo.fileSize != localVerInfo.fileSize)
                                {
                                    Debug.Log("文件大小不一致的资源添加:" + srvVerInfo.name);
                                    s_needDLConfig.Add(serverConfig.Value);
                                }
                            }
                            else
                            {
                                Debug.Log("添加本地MD5不正确的资源:" + srvVerInfo.name);
                                s_needDLConfig.Add(serverConfig.Value);
                            }
                        }
                        else
                        {
                            Debug.Log("添加本地不存在的资源:" + srvVerInfo.name);
                            s_needDLConfig.Add(serverConfig.Value);
                        }
                    }

                    //下载到Temp目录下文件名为原名加.temp的扩张名
                    foreach( var verInfo in s_needDLConfig)
                    {
                        string strExt = getExtByType(verInfo.type);

                        // A leftover temp file whose MD5 equals the server's is skipped, so only
                        // missing or changed temp files land in s_realDLConfig. The path checked
                        // here is name + type extension + ".temp".
                        string strTempPath = ResourcePath.ApplicationDir + "Temp/" + verInfo.name + strExt + ".temp";
                        if (File.Exists(strTempPath))
                        {
                            long size = 0;
                            string md = Util.GetMd5Hash(strTempPath,out size);
                            if(md == verInfo.Md5Code)
                            {
                                continue;
                            }
                            else
                            {
                                s_realDLConfig.Add(verInfo);
                            }
                        }
                        else
                        {
                            s_realDLConfig.Add(verInfo);
                        }
                    }
                }
                break;
            case State.E_DownloadUpdateRes:
                { 
                    mContentNotify = "检测更新资源";
                    //准备下载
                    mIndex = 0;
                    mMaxIndex = s_realDLConfig.Count;
                    bCopyOrDLFileFinish = false;
                    bCopyOrDLFileStart = false;

                    if (!Directory.Exists(ResourcePath.ApplicationDir + "Temp/"))
                    {
                        DirectoryInfo di = Directory.CreateDirectory(ResourcePath.ApplicationDir + "Temp/");
                        if (di.Exists)
                        {
                            Debug.Log("建立下载临时目录成功:" + ResourcePath.ApplicationTempDirForWWW);
                        }
                    }
                }
                break;
            case State.E_CheckDLFiles:
                { 
                    mContentNotify = "更新资源.";
                    // Every *.temp file in Temp/ is queued for installation, not only the ones
                    // downloaded in this run.
                    mCopyFilePaths = Directory.GetFiles(ResourcePath.ApplicationDir + "Temp/", "*.temp");

                    if (mCopyFilePaths.Length > 0)
                    {
                        mIndex = 0;
                        mMaxIndex = mCopyFilePaths.Length;
                        bCopyOrDLFileStart = false;
                        bCopyOrDLFileFinish = false;
                    }
                    else
                    {
                        Debug.Log("Temp目录不存暂存的资源文件");
                    }
                }
                break;

            case State.E_UpdaterFinishAndStartGame:
                {
                    Debug.Log("E_UpdaterFinishAndStartGame");
                Debug.Log("Login 2");

                    // Loads Login by name through Application.LoadLevel rather than through
                    // SceneLoader.LoadLevel.
                    Application.LoadLevel("Login");
                }
                break;
            case State.E_NeedForceUpdate:
                {
                    mContentNotify = "请升级到最新版本进行游戏.";
                } 
                break;
        }
    }

    /// <summary>
    /// Clamps on read: a stored 1.2 reads back as 1 and -0.3 as 0, so the slider always gets a
    /// value in [0,1].
    /// </summary>
    private float Progress
    {
        get
        {
            if (mProgress > 1)
            {
                mProgress = 1;
            }

            if (mProgress < 0)
            {
                mProgress = 0;
            }

            return mProgress;
        }
        set
        {
            mProgress = value;
        }
    }

    /// <summary>
    /// Pushes the clamped progress into the slider and the current status text into the content
    /// label; it is called at the end of each Update tick.
    /// </summary>
    private void UpdateProgress()
    {
        if (mSliderProgress)
        {
            mSliderProgress.value = Progress ;
        }

        if (mContentNotify != null && mContentNotify.Length > 0 && mLabelContent)
        {
            mLabelContent.text = mContentNotify;
        }
        else
        {
            mLabelContent.text = string.Empty;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // All work is throttled to every 30th frame, so each copy, hash pass or state change waits
        // for such a tick; at 60 fps that is one step per half second.
        if (Time.frameCount % 30 == 0)
        {
            //初始化资源Copy资源至本地相应目录中
            if (mUpdaterState == State.E_InitRes)
            {
                if (mIndex < mMaxIndex && !bCopyOrDLFileFinish)
                {
                    if (!bCopyOrDLFileStart)
                    {
                        // Builds the destination name from the source path. For "…/Config/a.xml"
                        // it keeps "Config/a.xml", so the file lands in the Config folder made in
                        // Start; otherwise it keeps the part from the last slash on, slash
                        // included.
                        string sourceFile = mCopyFilePaths[mIndex];
                        
                        int n = sourceFile.LastIndexOf("Config/");
                        string destFile; 
                        string shortName;
                        if (n > 0)
                        {
                            shortName = sourceFile.Substring(n);
                        }
                        else
                        {
                            n = sourceFile.LastIndexOf("/");
                            shortName = sourceFile.Substring(n);
                        }
                        destFile = ResourcePath.ApplicationDir + shortName;

                        Debug.Log("destFile:" + destFile + " sourceFile: " + sourceFile);

                        if (n < sourceFile.Length)
                        {
                            // An existing file is kept, so this copy only fills gaps and never
                            // overwrites a file already in ApplicationDir. One file is handled per
                            // tick.
                            if (!File.Exists(destFile))
                            {
                                File.Copy(sourceFile, destFile);
                            }

                            bCopyOrDLFileStart = false;
                            bCopyOrDLFileFinish = false;
                            mIndex++;

                        }
                        else
                        {
                            Debug.Log("文件名分割字符串失败");
                        }
                    }
                }
                else if (mIndex == mMaxIndex)
                {
                    // 检测本地资源
                    ChangeState(State.E_CheckLocalResInfo);
                }
            }
            //计算本地所有资源的MD5对应的Path
            else if (mUpdaterState == State.E_CheckLocalResInfo)
            {
                // Hashes every listed file in a single tick and records its name, MD5, size, path
                // and type. Names keep their extension, e.g. "a.unity3d", and the type comes from
                // the text after the last dot; for a duplicate name the first entry is kept.
                foreach( string filePath in mCopyFilePaths) 
                {
                    int n = filePath.LastIndexOf("/");
                    string fileShortName = filePath.Substring(n+1);

                    n = fileShortName.LastIndexOf(".");
                    string fileName = fileShortName.Substring(0,n);

                    VerInfo verInfo;
                    verInfo = new VerInfo();
                    verInfo.name = fileShortName;
                    long size = 0;
                    verInfo.Md5Code = Util.GetMd5Hash(filePath, out size);
                    verInfo.fileSize = size;
                    verInfo.ver = "1.0";                      
                    verInfo.path = filePath;
                    verInfo.type = getTypeByExt(fileShortName.Substring(n));
                    
                    if(!s_LocalConfig.ContainsKey(verInfo.name))
                    {
                        s_LocalConfig.Add(verInfo.name, verInfo);
                    }
                }

                //计算MD5完成检测服务器版本
                ChangeState(State.E_GetVerConfigFile);
            }
            else if (mUpdaterState == State.E_GetVerConfigFile)
            {
                //等待服务器版本文件下载完成
            }
            else if (mUpdaterState == State.E_GetNeedUpdateFileList)
            {
                // Decides from s_needDLConfig, not s_realDLConfig, whether anything must be
                // fetched; the number of downloads itself comes from s_realDLConfig.
                if (s_needDLConfig.Count > 0)
                {
                    ChangeState(State.E_DownloadUpdateRes);
                }
                else
                {
                    ChangeState(State.E_UpdaterFinishAndStartGame);
                }
            }
            else if (mUpdaterState == State.E_DownloadUpdateRes)
            {
                //执行下载
                if (mIndex < mMaxIndex && !bCopyOrDLFileFinish)
                {
                    // Status text is 1-based: with mIndex 0 and mMaxIndex 3 it reads (1/3).
                    mContentNotify = string.Concat("下载更新文件(", mIndex + 1, "/", mMaxIndex, ").");
                    // Only one download runs at a time. The loop walks s_realDLConfig to the
                    // mIndex-th entry and starts its coroutine, and bCopyOrDLFileStart stays true
                    // until DownloadToLocal succeeds and clears it.
                    if (!bCopyOrDLFileStart)
                    {
                        int n = 0;
                        foreach (var verinfo in s_realDLConfig)
                        {
                            if (n == mIndex)
                            {
                                string path = ResourcePath.ApplicationDir + "Temp/" + verinfo.name + ".temp";
                                if ( File.Exists(path))
                                {
                                    File.Delete(path);
                                }

                                string url ;
                                // The server folder follows the extension: .xml files come from
                                // Config/, .unity3d files from android/, and anything else from
                                // Bin/. For example, "a.xml" is fetched from Url + "Config/a.xml".
                                if( verinfo.name.EndsWith( ".xml" ))
                                {
                                     url = Url + "Config/" + verinfo.name;
                                } 
                                else if(verinfo.name.EndsWith(".unity3d"))
                                {
                                     url = Url + ResourcePath.ApplicationPlatform + verinfo.name;
                                }
                                else 
                                {
                                     url = Url + "Bin/" + verinfo.name;
                                }

                                Debug.Log("开始下载更新文件:" + url);
                                Debug.Log("保存到资源到:" + verinfo.name + ".temp"+ " 到:" + ResourcePath.ApplicationDir + "Temp/目录");

                                StartCoroutine(
                                    DownloadToLocal(url, ResourcePath.ApplicationDir + "Temp/",
                                                    verinfo.name + ".temp"));
                            }
                            n++;
                        }

                        bCopyOrDLFileStart = true;
                    }

                    if (mIndex == mMaxIndex)
                    {
                        mContentNotify = string.Concat("下载更新文件(", mIndex + 1, "/", mMaxIndex, ").");
                        bCopyOrDLFileFinish = true;
                    }
                }
                else if (mIndex == mMaxIndex)
                {
                    mContentNotify = string.Concat("下载更新文件(", mIndex + 1, "/", mMaxIndex, ").");
                    ChangeState(State.E_CheckDLFiles);
                }
                
                // A failed download switches to E_UpdaterFailed; ChangeState also clears the flag
                // when it leaves the download state.
                if(bCopyOrDLFailed)
                {
                    ChangeState(State.E_UpdaterFailed );
                    bCopyOrDLFailed = false;
                }
            }
            else if (mUpdaterState == State.E_CheckDLFiles)
            {
                mContentNotify = "更新资源.";
                if (mIndex < mMaxIndex && !bCopyOrDLFileFinish)
                {
                    if (!bCopyOrDLFileStart)
                    {
                        // Strips the folder and the .temp suffix, so "…/Temp/a.xml.temp" becomes
                        // "a.xml". The remaining extension then routes the file: .xml into
                        // Config/, .unity3d into ApplicationDir itself, anything else into bin/,
                        // which is created on demand.
                        string sourceFile = mCopyFilePaths[mIndex];

                        int n = sourceFile.LastIndexOf("/");
                        if (n < sourceFile.Length)
                        {
                            string shortName = sourceFile.Substring(n+1);
                            n = shortName.LastIndexOf(".");
                            shortName = shortName.Substring(0, n);

                            string destFile = ResourcePath.ApplicationDir;

                            if(shortName.EndsWith( ".xml"))
                            {
                                destFile = destFile + "Config/" +shortName;
                            }
                            else if ( shortName.EndsWith(".unity3d"))
                            {
                                destFile += shortName;
                            }
                            else
                            {
                                string binDir = destFile + "/bin/";
                                if(!Directory.Exists( binDir ) )
                                {
                                    DirectoryInfo di = Directory.CreateDirectory(binDir);
                                    if (di.Exists)
                                    {
                                        Debug.Log("bin 目录建立成功");
                                    }
                                }

                                destFile = destFile + "bin/" + shortName;
                            }

                            Debug.Log("copy "+sourceFile+" to "+ destFile);
                            // Any existing target is deleted first because File.Copy without an
                            // overwrite flag throws when the destination exists.
                            if (File.Exists(destFile))
                            {
                                File.Delete(destFile);
                            }
                            File.Copy(sourceFile, destFile);

                            bCopyOrDLFileStart = false;
                            bCopyOrDLFileFinish = false;
                            mIndex++;

                        }
                        else
                        {
                            Debug.Log("文件名分割字符串失败");
                        }
                    }
                }
                else if (mIndex == mMaxIndex)
                {
                    Debug.Log("CopyFinish");
                    //清空临时目录
                    mCopyFilePaths = Directory.GetFiles(ResourcePath.ApplicationDir + "Temp/", "*.*");
                    foreach (string filePath in mCopyFilePaths)
                    {
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    }

                    if (Directory.Exists(ResourcePath.ApplicationDir + "Temp/"))
                    {
                        Directory.Delete(ResourcePath.ApplicationDir + "Temp/");
                    }

                    ChangeState(State.E_UpdaterFinishAndStartGame);
                }
            }
                //错误处理
            else if (mUpdaterState == State.E_UpdaterFailed)
            {
                // Fills the error label once. mErrCode picks the message for a download failure or
                // an init failure; any other code leaves the label text unchanged.
                if (!bShowNotify)
                {
                    GameObject objErrNotify = mObjNotify.transform.FindChild("obj_notifyErr").gameObject;

                    if (objErrNotify)
                    {
                        GameObject goMsg = objErrNotify.transform.FindChild("lbl_msg").gameObject;
                        if (!goMsg)
                        {
                            bShowNotify = false;
                            return;
                        }
                        if (mErrCode == (uint)EErrCode.E_DLRES)
                        {
                            goMsg.GetComponent<UILabel>().text = "下载资源出错,请重新再试!!!";
                        }
                        else if (mErrCode == (uint)EErrCode.E_IntiRes)
                        {
                            goMsg.GetComponent<UILabel>().text = "初始化资源出错!!!";
                        }
                    }
                    bShowNotify = true;
                }
            }
            else if (mUpdaterState == State.E_NeedForceUpdate)
            {
                if (!bShowNotify)
                {
                    GameObject objForceNotify = mObjNotify.transform.FindChild("obj_needUpdater").gameObject;
                    if (objForceNotify)
                    {
                        GameObject goMsg = objForceNotify.transform.FindChild("lbl_msg").gameObject;
                        if (goMsg)
                        {
                            // The label's existing text serves as a format string, with the server
                            // app version put in for its {0} placeholder. The button is wired
                            // through UIButtonMessage to call OnOpenNewAppInBrw.
                            string v = goMsg.GetComponent<UILabel>().text;
                            goMsg.GetComponent<UILabel>().text = string.Format(v, mSrvAppVersion);
                        }

                        GameObject btnOpenSite = objForceNotify.transform.FindChild("btn_reSend").gameObject;
                        if (btnOpenSite)
                        {
                            btnOpenSite.GetComponent<UIButtonMessage>().target = this.gameObject;
                            btnOpenSite.GetComponent<UIButtonMessage>().functionName = "OnOpenNewAppInBrw";
                        }
                    }

                    mObjNotify.SetActive(true);
                    objForceNotify.SetActive(true);

                    bShowNotify = true;
                }
            }

            UpdateProgress();
        }
    }

    //读取服务器某个配置Config参数
    private IEnumerator DownloadServerConfig(string url)
    {
        // Downloads and parses the server's version.xml. Its Conf root supplies the app URL, the
        // login server address and ports, a notice flag and a force-update flag. Only the state
        // changes made here move the updater out of E_GetVerConfigFile.
        Debug.Log( "dlconfig:"+url );
        WWW download = new WWW( url );
        while( !download.isDone)
        {
            Progress = download.progress;
            yield return null;
        }
        Progress = download.progress;

        // When WWW reports an error, nothing below runs and no state change happens, so the
        // updater stays in E_GetVerConfigFile.
        if (download.error == null)
        {
            string content = download.text;
            if (content.Length > 0)
            {
                Debug.Log(content);

                var doc = new XmlDocument();
                // Clearing XmlResolver stops the parser from fetching external DTDs or entities
                // while it loads the downloaded text.
                doc.XmlResolver = null;
                doc.LoadXml(content);
                XmlNode root = doc.SelectSingleNode("Conf");
                if (root != null)
                {
                    // If an element is missing, SelectSingleNode returns null and reading
                    // InnerText throws; int.Parse also throws on non-numeric text. Either ends
                    // this coroutine.
                    string appUrl = root.SelectSingleNode("appUrl").InnerText;
                    //身份验证服务器
                    MainLogic.s_loginServerIp = root.SelectSingleNode("deal").InnerText;
                    MainLogic.s_loginServerPort = int.Parse(root.SelectSingleNode("port").InnerText);

                    // Random.Range with int bounds returns 0..99, so the values 51..99 pick port1:
                    // 49 of every 100 draws.
                    bool isPort1 = UnityEngine.Random.Range(0, 100) > 50;
                    if (isPort1)
                    {
                        MainLogic.s_loginServerPort = int.Parse(root.SelectSingleNode("port1").InnerText);
                    }

                    // A non-zero flag only shows the notice panel and changes no state, so the
                    // updater stays waiting in E_GetVerConfigFile.
                    int flag = int.Parse(root.SelectSingleNode("flag").InnerText);
                    if(flag !=0)
                    {
                         UILabel lblNotice = mObjNotifyNotice.transform.FindChild("lbl_msg").GetComponent<UILabel>();
                         lblNotice.text = root.SelectSingleNode("notice").InnerText;
                         mObjNotify.SetActive(true);
                         mObjNotifyNotice.SetActive(true);
                    }
                    else
                    {
                         if (Convert.ToUInt16(root.SelectSingleNode("forceUpdate").InnerText) == 1 &&
                             appUrl.StartsWith("http://"))
                         {
                             mSrvAppVersion = root.SelectSingleNode("appVer").InnerText;
                             mUrlNewApp = appUrl;
                             ChangeState(State.E_NeedForceUpdate);
                             bOpenNewAppUrl = false;
                         }
                         else
                         {
                             ChangeState(State.E_GetNeedUpdateFileList);
                         }
                    }
                }
                else
                {
                    // Reached when the text has no Conf root; download.error is null on this path.
                    Debug.Log("download Error:\n" + download.error);
                    ChangeState(State.E_UpdaterFailed);
                }
            }
            else
            {
                ChangeState(State.E_UpdaterFailed);
            }
            yield break;
        }
    }

    /// <summary>
    /// Maps an extension, compared in lower case, to a server config type; anything other than
    /// .unity3d or .xml counts as binary.
    /// </summary>
    private ushort getTypeByExt(string strExt)
    {
        string ret = strExt.ToLower();
        switch (ret)
        {
            case ".unity3d":
                {
                    return (ushort)EServerConfigType.E_Scene;
                }
            case ".xml":
                {
                    return (ushort)EServerConfigType.E_Xml;
                }
            default:
                {
                    return (ushort)EServerConfigType.E_Bin;
                }
        }
    }

    /// <summary>
    /// Inverse of getTypeByExt, with unknown types mapped to ".bin"; it is used to build the
    /// expected temp-file name.
    /// </summary>
    private string getExtByType(ushort type)
    {
        switch (type)
        {
            case (ushort)EServerConfigType.E_Xml:
                {
                    return ".xml";
                }
            case (ushort)EServerConfigType.E_Scene:
                {
                    return ".unity3d";
                }
            default:
                {
                    return ".bin";
                }
        }
    }
    
    /// <summary>
    /// Writes stream_ to filePath as UTF-8 without a byte-order mark, replacing any existing
    /// content. Any failure is rethrown as a plain Exception with the path in its message.
    /// </summary>
    private void FormatTransform(string stream_, string filePath)
    {
        StreamWriter reader = null;

        try
        {
            UTF8Encoding u8str = new UTF8Encoding(false);
            using (reader = new StreamWriter(filePath, false, u8str))
            {
                reader.Write(stream_);
            }
        }
        catch
        {
            throw new Exception("存储路径错误,请检查路径" + filePath + "是否纯在！");
        }
        finally
        {
            if (reader != null)
            {
                reader.Close();
            }
        }
    }

    /// <summary>
    /// Button handler wired up in the force-update panel: opens the new-app URL in the system
    /// browser and records that it was opened.
    /// </summary>
    private void OnOpenNewAppInBrw()
    {
        Application.OpenURL(mUrlNewApp);
        bOpenNewAppUrl = true;
    }

    /// <summary>
    /// Hides the parent of the clicked widget, e.g. closing the notice panel from its button.
    /// </summary>
    private void OnNoticeClick( GameObject click)
    {
        if( click != null )
        {
            click.transform.parent.gameObject.SetActive(false);
        }
    }
}
