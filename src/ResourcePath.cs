using UnityEngine;
using System;
using System.IO;

public class ResourcePath
{
    /// <summary>
    /// Filled lazily on Android only; on any other platform it stays null, so SystemPath returns
    /// null there.
    /// </summary>
    static private string m_SystemPath = null;
    static public string SystemPath
    {
        get {
            if (String.IsNullOrEmpty(m_SystemPath) && Application.platform == RuntimePlatform.Android)
            {
                m_SystemPath = Application.persistentDataPath;
                Debug.Log(" System Storage Directory :" + m_SystemPath);
            }

            return m_SystemPath;
        }
    }

    /// <summary>
    /// Asks the Android Java Environment class, through JNI, for the external storage directory and
    /// returns its string form; it only works where Android Java classes exist.
    /// </summary>
    public static string GetSystemStorageDir()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("android.os.Environment"))
        {
            AndroidJavaObject path = jc.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");
            return path.Call<string>("toString");
        }
    }

    public static string ApplicationDirForWWW{
        get
        {
            if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return Application.persistentDataPath + "/";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                return "file://"+ SystemPath + "/draledex/bsm/";
            }
            else if (Application.platform == RuntimePlatform.OSXPlayer ||
              Application.platform == RuntimePlatform.IPhonePlayer)
            {
				return "file://" + Application.persistentDataPath + "/";
            }
            else
            {
                return "file://"+Application.dataPath + "/../bsm/";
            }
        }
    }

    public static string ApplicationTempDirForWWW
    {
        get
        {
            return ApplicationDirForWWW + "Temp/";
        }
    }


    /// <summary>
    /// Fixed folder name that ResourceUpdater appends to the server URL when fetching .unity3d
    /// bundles, whatever platform is running.
    /// </summary>
    public static string ApplicationPlatform
    {
        get
        {
            return "android/";
        }
    }

    public static string ApplicationDir
    {
        get
        {
            if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
            {
                return Application.persistentDataPath+"/";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                return SystemPath + "/draledex/bsm/";
            }
            else if (Application.platform == RuntimePlatform.OSXPlayer ||
              Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return Application.persistentDataPath + "/";
            }
            else
            {
                return Application.dataPath + "/../bsm/";
            }
        }
    }

    
    public static string ApplicationResourceConfigDir
    {
        get
        {
            return  ApplicationDir + "Config/";
        }
    }

    public static string ApplicationResourceSceneDir
    {
        get
        {
            return ApplicationDir + "Res/Scene/";
        }
    }

    public static string ApplicationStreamingAssetsDir
    {
        get
        {
            return Application.streamingAssetsPath;
        }
    }

    public static string ApplicationStreamingAssetsResDir
    {
        get
        {
            // Example: with streamingAssetsPath "/a/b" this gives "/a/b/android/". On first run,
            // version.xml and the .unity3d bundles to copy are read from there.
            return Application.streamingAssetsPath +"/android/";
        }
    }
}
