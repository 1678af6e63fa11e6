using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour
{
    public void LoadLevel(string levelName)
    {
        string pathPrefix = "file://" + ResourcePath.ApplicationDir;
        StartCoroutine(LoadLevelAsync(pathPrefix + levelName + ".unity3d", levelName, false));
    }

    private IEnumerator LoadLevelAsync(string path, string levelName, bool bAdditive)
    {
        WWW download = new WWW(path);
        while (!download.isDone)
        {
            yield return null;
        }
        AssetBundle bundle = download.assetBundle;
        if (bundle != null)
        {
            AsyncOperation opt;
            if (!bAdditive)
            {
                opt = Application.LoadLevelAsync(levelName);
            }
            else
            {
                opt = Application.LoadLevelAdditiveAsync(levelName);
            }
            while (!opt.isDone)
            {
                yield return null;
            }

            // Unloading with false drops the bundle's data but keeps the scene objects already
            // loaded; a null bundle skips loading altogether.
            bundle.Unload(false);
        }
    }
}
