/*
 * Keeps a friend list as a static dictionary from ulong IDs to names, stored in PlayerPrefs as one
 * string of "id,name;" pairs. LoadSetting creates the dictionary and must run before
 * SaveFriendList, which rebuilds the string from it and saves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GAME_SETTING
{
    public static string FRIEND_LIST_KEY = "FRIEND_LIST";
    public static string LAST_FRIEND_LIST;
    public static Dictionary<ulong, string> FRIEND_LIST;

    public static void LoadSetting()
    {
        FRIEND_LIST = new Dictionary<ulong, string>();
        if (PlayerPrefs.HasKey(FRIEND_LIST_KEY))
        {
            LAST_FRIEND_LIST = PlayerPrefs.GetString(FRIEND_LIST_KEY);
            char[] delimiterChars = { ',', ';' };
            string[] words = LAST_FRIEND_LIST.Split(delimiterChars);
            // The trailing ';' leaves an empty last element, which halving the length drops:
            // "5,Ann;7,Bo;" splits into 5 words, giving 2 pairs.
            for (int i = 0; i < words.Length / 2; i++)
            {
                FRIEND_LIST.Add(ulong.Parse(words[2 * i]), words[2 * i + 1]);
            }
        }
        else
        {
            LAST_FRIEND_LIST = null;
        }
    }

    public static void ClearAccount()
    {
        LAST_FRIEND_LIST = null;
        PlayerPrefs.SetString(FRIEND_LIST_KEY, LAST_FRIEND_LIST);
    }

    public static void SaveFriendList()
    {
        LAST_FRIEND_LIST = string.Empty;
        foreach (ulong id in FRIEND_LIST.Keys)
        {
            // Commas and semicolons in names become spaces so they cannot break the pairing on
            // load.
            LAST_FRIEND_LIST += id.ToString() + "," + FRIEND_LIST[id].ToString().Replace(',', ' ').Replace(';', ' ') + ";";
        }
        PlayerPrefs.SetString(FRIEND_LIST_KEY, LAST_FRIEND_LIST);
        PlayerPrefs.Save();
    }
}
