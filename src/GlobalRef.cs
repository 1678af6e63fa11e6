/*
 * Acts as the game's shared hub, living on the "MainLogic" object that Start keeps alive across
 * scene loads and exposes through the static s_ml and s_gr. It loads the XML configs from
 * StreamingAssets, caches icon atlases in a few fixed slots, and drives the login, theme, fight
 * and sandglass audio sources. Music and sound settings are stored in PlayerPrefs. After each
 * scene load it rebinds the per-scene loading and payment overlays, which the static SetActive
 * then switches between. It also records instance results into ParseInstance's score lists,
 * updates the shared RoleInfo s_ri, and routes scene changes through a short delayed coroutine.
 */
using UnityEngine;  
using System;
using System.Collections;
using System.Xml.XPath;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

public class GlobalRef : SceneLoader
{

	/// <summary>
	/// Set in Start from the "MainLogic" object. OnLevelWasLoaded and the overlay buttons rely on
	/// it.
	/// </summary>
	public static MainLogic s_ml = null;
	/// <summary>
	/// The running instance. Static members such as MusicClose and LoadSceneLevel reach instance
	/// methods through it, so they need Start to have run first.
	/// </summary>
	public static GlobalRef s_gr = null;
	/// <summary>
	/// Shared player and progress state, read and written by AddInstanceSoce, SetCashe and
	/// ShowFinishAchieve.
	/// </summary>
	public static RoleInfo s_ri = new RoleInfo();
	public static byte s_cmdErrorCode = 0;
	public const int WORD_LEN = 2;
	public const int INT_LEN = 4;
    /// <summary>
    /// The overlay objects from here down belong to the current scene. OnLevelWasLoaded sets them
    /// from "obj_loading" or clears them all to null, and SetActive toggles them.
    /// </summary>
    public static GameObject s_loadingWait = null;
	public static GameObject s_reconnectErr = null;
	public static GameObject s_waitMsgTimeout = null;
    public static GameObject s_successPay = null;
    public static GameObject s_failPay = null;
    public static GameObject s_noMoney = null;
    public static GameObject s_doubleLogin = null;
    public static bool s_updateResOk = false;
    public static bool s_updateStartLogin = false;
    public static bool s_bSoundClose = false;
    public static bool s_bMusicClose = false;

    /// <summary>
    /// The three small-icon slots (m_atlas1..3) and five big-icon slots (m_atlasBig1..5) are filled
    /// in order by GetAtlas and GetBigAtlas. They stay filled until ReleaseAtlas.
    /// </summary>
    private UIAtlas m_skillAtalsTemp = null;
    private UIAtlas m_heroBigAtlasTemp = null;
    private UIAtlas m_atlas1; private UIAtlas m_atlas2; private UIAtlas m_atlas3;
    private UIAtlas m_atlasBig1; private UIAtlas m_atlasBig2; private UIAtlas m_atlasBig3;
    private UIAtlas m_atlasBig4; private UIAtlas m_atlasBig5;

    /// <summary>
    /// Taken from this object's AudioSource components at indexes 1 to 4 in Start.
    /// </summary>
    private AudioSource m_themeMelodyAS;
    private AudioSource m_fightAS;
    private AudioSource m_fightSandglass;
    private AudioSource m_loginAS;

    /// <summary>
    /// Page size for instance lists. AddInstanceSoce sets m_haveBeenFight when a list's count is an
    /// exact multiple of this.
    /// </summary>
    private int m_pageNum = 20;

    /// <summary>
    /// Marks whether s_musicVolume already holds a real value, so PlayerPrefs is read at most once.
    /// </summary>
    private static bool mLoaded = false;
	private static float s_musicVolume = 0f;
    /// <summary>
    /// The getter lazily loads the "Music" pref, which defaults to 0.7 when it was never saved. The
    /// setter writes the pref only when the value changes. It also sets mLoaded, so a later get
    /// will not overwrite the new value with the stored one.
    /// </summary>
    public static float MusicVolume
	{
		get 
		{ 
			if(!mLoaded)
			{
				mLoaded = true;
				s_musicVolume = PlayerPrefs.GetFloat("Music",0.7f);
			}

			return s_musicVolume;
		}
		set { if(s_musicVolume != value) { mLoaded = true; s_musicVolume = value; PlayerPrefs.SetFloat("Music",value);}}
	}
    /// <summary>
    /// The getter re-reads "bMusicClose" on every access and refreshes the s_bMusicClose cache,
    /// where 1 means closed. The setter compares against that cache, persists the change, and
    /// pauses or resumes the login music to match. It goes through s_gr, so it needs Start to have
    /// run.
    /// </summary>
    public static bool MusicClose
    {
        get
        {
            int nClose = PlayerPrefs.GetInt("bMusicClose", 0);
            bool bClose = nClose == 1 ? true : false;
            s_bMusicClose = bClose;
            return s_bMusicClose;
        }
        set 
        { 
            if (s_bMusicClose != value)
            {
                s_bMusicClose = value;
                int bClose = s_bMusicClose ? 1 : 0;
                PlayerPrefs.SetInt("bMusicClose", bClose);
                if (s_bMusicClose)
                {
                    if (s_gr.IsPlayLogin())
                    {
                        s_gr.PauseLogin();
                    }
                    
                }
                else
                {
                    if (!s_gr.IsPlayLogin())
                    {
                        s_gr.PlayLogin();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same pattern as MusicClose, under the "bSoundClose" key. Here the setter only persists the
    /// flag; the Play methods check it before they start a clip.
    /// </summary>
    public static bool SoundClose
    {
        get
        {
            int nClose = PlayerPrefs.GetInt("bSoundClose", 0);
            bool bClose = nClose == 1 ? true : false;
            s_bSoundClose = bClose;
            return s_bSoundClose;
        }
        set
        {
            if (s_bSoundClose != value)
            {
                s_bSoundClose = value;
                int bClose = s_bSoundClose ? 1 : 0;
                PlayerPrefs.SetInt("bSoundClose", bClose);
            }
        }
    }
	/// <summary>
	/// The object needs at least five AudioSource components. Indexes 1 to 4 map to theme, fight,
	/// sandglass and login, and index 0 is not taken here. Login music starts at once unless music
	/// is closed. The sandglass volume follows NGUI's global sound volume. Finally the MainLogic
	/// object is kept across scene loads; if it is missing, the application quits.
	/// </summary>
	void Start () 
	{       
        m_themeMelodyAS = gameObject.GetComponents<AudioSource>()[1];
        m_fightAS = gameObject.GetComponents<AudioSource>()[2];
        m_fightSandglass = gameObject.GetComponents<AudioSource>()[3];
        m_loginAS = gameObject.GetComponents<AudioSource>()[4];

        if (!MusicClose)
        {
            PlayLogin();
        }
        SetSandglassVolume(NGUITools.soundVolume);
		GameObject objMainLogic = GameObject.Find ("MainLogic");
		if (objMainLogic) 
		{
			s_ml = objMainLogic.GetComponent<MainLogic> ();
			s_gr = objMainLogic.GetComponent<GlobalRef>();
			DontDestroyOnLoad(objMainLogic);
		} 
		else 
		{
			Debug.Log("There are some null atlas, please check!");
			Application.Quit();
		}
	}

	/// <summary>
	/// Loads every config manager from the StreamingAssets "Config" folder through AbsFilePath. The
	/// true flag is passed to each loader unchanged.
	/// </summary>
	public void LoadXml()
	{
		ConfigManager.Instance().Load(AbsFilePath("Config.xml"),true);
		TextConfigManager.Instance().Load(AbsFilePath("textConfig.xml"),true);
		TaskConfigManage.Instance().Load(AbsFilePath("task.xml"),true);
		MonsterConfigManager.Instance().Load(AbsFilePath("MonsterConf.xml"),true);
		InstanceConfigManager.Instance().Load(AbsFilePath("instance.xml"),true);
		ShopConfigManager.Instance().Load(AbsFilePath("shopConf.xml"),true);
		MailConfigManager.Instance().Load(AbsFilePath("MailConf.xml"),true);
        SkillConfigManager.Instance().LoadSkillConf(AbsFilePath("SkillConf.xml"), true);
        HeroConfigManager.Instance().LoadHeroConf(AbsFilePath("HeroConf.xml"), true);
        TipsConfigManager.Instance().LoadTipsConf(AbsFilePath("TipsConf.xml"), true);
		ActivityConfigManager.Instance().Load(AbsFilePath("Activity.xml"),true);
        AchieveConfigManager.Instance().Load(AbsFilePath("achieve.xml"), true);
        MissionConfigManager.Instance().Load(AbsFilePath("Mission.xml"), true);
        AnnouncementConfigManager.Instance().Load(AbsFilePath("Announcement.xml"), true);
	}
    /// <summary>
    /// Maps an item id to a small-icon atlas name and returns it from three cache slots, loading
    /// from Resources/Atlases on a miss. Skill and hero ids use buckets 64 wide starting at 10064,
    /// and monster ids use buckets 144 wide starting at 10144.
    /// </summary>
    public bool GetAtlas(UInt16 Id_, EItemType IdType_, out UIAtlas OutAtlas_)
    {
        string szAtlasName = string.Empty;
        switch (IdType_)
        {
            case EItemType.SKILL:
            {
                // The loop finds the smallest bucket ceiling at or above the id. For example, id
                // 10100 is above 10064, so the ceiling becomes 10128, which gives "Skill_10128".
                // Any id up to 10064 stays in "Skill_10064".
                int size = 10064;
                while (Id_ > size)
                {
                    size += 64;
                }
                szAtlasName = "Skill_" + size.ToString();
                break;
            }
            case EItemType.HERO:
            {
                int size = 10064;
                while (Id_ > size)
                {
                    size += 64;
                }
                szAtlasName = "Hero_small_" + size.ToString();
                break;
            }
            case EItemType.MONSTER:
            {
                int size = 10144;
                while (Id_ > size)
                {
                    size += 144;
                }
                szAtlasName = "Monster_small_" + size.ToString();
                break;
            }
            default:
                break;
        }
       
        // A cached slot is reused when its name matches the computed atlas name.
        if (m_atlas1 != null && m_atlas1.name == szAtlasName)
        {
            OutAtlas_ = m_atlas1;
            return true;
        }

        if (m_atlas2 != null && m_atlas2.name == szAtlasName)
        {
            OutAtlas_ = m_atlas2;
            return true;
        }

        if (m_atlas3 != null && m_atlas3.name == szAtlasName)
        {
            OutAtlas_ = m_atlas3;
            return true;
        }

        // On a miss, the first empty slot is loaded. If the load fails, that slot stays null and
        // the next miss retries it. Once all three slots are filled with other atlases, the method
        // returns false until ReleaseAtlas empties them.
        if (m_atlas1 == null)
        {
            m_atlas1 = Resources.Load("Atlases/" + szAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (m_atlas1 != null)
            {
                OutAtlas_ = m_atlas1;
                return true;
            }
            OutAtlas_ = null;
            return false;
        }

        if (m_atlas2 == null)
        {
            m_atlas2 = Resources.Load("Atlases/" + szAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (m_atlas2 != null)
            {
                OutAtlas_ = m_atlas2;
                return true;
            }
            OutAtlas_ = null;
            return false;
        }

        if (m_atlas3 == null)
        {
            m_atlas3 = Resources.Load("Atlases/" + szAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (m_atlas3 != null)
            {
                OutAtlas_ = m_atlas3;
                return true;
            }
            OutAtlas_ = null;
            return false;
        }

        OutAtlas_ = null;
        return false;
    }

    /// <summary>
    /// The large-icon version of GetAtlas, with five slots. Hero ids use buckets of 12 from 10012
    /// under the "Hero_small_" prefix, and monster ids use buckets of 24 from 10024 under
    /// "Monster_big_". For example, monster id 10030 gives "Monster_big_10048".
    /// </summary>
    public bool GetBigAtlas(int Id_, EItemType IdType_, out UIAtlas OutAtlas_)
    {
        string szAtlasName = string.Empty;
        switch (IdType_)
        {
            case EItemType.HERO:
                {
                    int size = 10012;
                    while (Id_ > size)
                    {
                        size += 12;
                    }
                    szAtlasName = "Hero_small_" + size.ToString();
                    break;
                }
            case EItemType.MONSTER:
                {
                    int size = 10024;
                    while (Id_ > size)
                    {
                        size += 24;
                    }
                    szAtlasName = "Monster_big_" + size.ToString();
                    break;
                }
            default:
                break;
        }

        // Checks all five cached slots for a name match before any load is tried.
        if (m_atlasBig1 != null && m_atlasBig1.name == szAtlasName)
        {
            OutAtlas_ = m_atlasBig1;
            return true;
        }

        if (m_atlasBig2 != null && m_atlasBig2.name == szAtlasName)
        {
            OutAtlas_ = m_atlasBig2;
            return true;
        }

        if (m_atlasBig3 != null && m_atlasBig3.name == szAtlasName)
        {
            OutAtlas_ = m_atlasBig3;
            return true;
        }

        if (m_atlasBig4 != null && m_atlasBig4.name == szAtlasName)
        {
            OutAtlas_ = m_atlasBig4;
            return true;
        }

        if (m_atlasBig5 != null && m_atlasBig5.name == szAtlasName)
        {
            OutAtlas_ = m_atlasBig5;
            return true;
        }

        // Loads into the first empty slot, as GetAtlas does. When all five hold other atlases, it
        // returns false.
        if (m_atlasBig1 == null)
        {
            m_atlasBig1 = Resources.Load("Atlases/" + szAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (m_atlasBig1 != null)
            {
                OutAtlas_ = m_atlasBig1;
                return true;
            }
            OutAtlas_ = null;
            return false;
        }

        if (m_atlasBig2 == null)
        {
            m_atlasBig2 = Resources.Load("Atlases/" + szAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (m_atlasBig2 != null)
            {
                OutAtlas_ = m_atlasBig2;
                return true;
            }
            OutAtlas_ = null;
            return false;
        }

        if (m_atlasBig3 == null)
        {
            m_atlasBig3 = Resources.Load("Atlases/" + szAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (m_atlasBig3 != null)
            {
                OutAtlas_ = m_atlasBig3;
                return true;
            }
            OutAtlas_ = null;
            return false;
        }

        if (m_atlasBig4 == null)
        {
            m_atlasBig4 = Resources.Load("Atlases/" + szAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (m_atlasBig4 != null)
            {
                OutAtlas_ = m_atlasBig4;
                return true;
            }
            OutAtlas_ = null;
            return false;
        }

        if (m_atlasBig5 == null)
        {
            m_atlasBig5 = Resources.Load("Atlases/" + szAtlasName, typeof(UIAtlas)) as UIAtlas;
            if (m_atlasBig5 != null)
            {
                OutAtlas_ = m_atlasBig5;
                return true;
            }
            OutAtlas_ = null;
            return false;
        }

        OutAtlas_ = null;
        return false;
    }

    /// <summary>
    /// Drops every cached atlas so later GetAtlas and GetBigAtlas calls load again. It then asks
    /// Unity to unload assets that are no longer referenced.
    /// </summary>
    public void ReleaseAtlas()
    {
        m_atlas1 = null; m_atlas2 = null; m_atlas3 = null;
        m_atlasBig1 = null; m_atlasBig2 = null; m_atlasBig3 = null;
        m_atlasBig4 = null; m_atlasBig5 = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// For example, "task.xml" becomes the streaming assets path followed by "/Config/task.xml".
    /// </summary>
    public static string AbsFilePath (string fileName_)
	{
		return Application.streamingAssetsPath + "/Config/" + fileName_;
	}

    /// <summary>
    /// Turns a score into 0 to 3 stars using the floor's three ascending thresholds (star, star1,
    /// star2). With thresholds 100, 200 and 300, a score of 250 is at least star1 but below star2,
    /// so it gets 2 stars. A floor with no config gets 0.
    /// </summary>
    public byte GetStar(UInt16 floorId_, uint score_)
    {
        InstanceConf instancConf;
        instancConf = new InstanceConf();
        if (!InstanceConfigManager.Instance().getConfbyId(floorId_, out instancConf))
        {
            return 0;
        }
        if (score_ < instancConf.star)
        {
            return 0;
        }
        else if (score_ < instancConf.star1)
        {
            return 1;
        }
        else if (score_ < instancConf.star2)
        {
            return 2;
        }
        else
        {
            return 3;
        }
  
    }
    /// <summary>
    /// Runs the popup sequence as a coroutine on this long-lived object, so it is not tied to the
    /// current scene's objects.
    /// </summary>
    public void ShowAchieveTips(List<UInt16> achieveIdList_)
    {
            StartCoroutine(ShowFinishAchieve(achieveIdList_));     
    }

    /// <summary>
    /// Shows one achievement popup per id, one after another. Every popup after the first waits 3
    /// seconds first. Each popup takes 3 seconds of yields and then fades out over 1 second while
    /// it is destroyed, so they never overlap. When the list is finished outside a fight, the
    /// fight-time achievement list in s_ri is cleared.
    /// </summary>
    public IEnumerator ShowFinishAchieve(List<UInt16> achieveIdList_)
    {
        bool bDelay = false;
        foreach (UInt16 achieveId_ in achieveIdList_)
        {
            if (bDelay)
            {
                yield return new WaitForSeconds(3);
            }
            else
            {
                bDelay = true;
            }
            // The prefab is loaded and instantiated again for every id, and each instance is
            // destroyed at the end of its own pass.
            GameObject finishAchievePref = Resources.Load("Prefabs/FinishAchieveMgr") as GameObject;
            GameObject objGameTemp = Instantiate(finishAchievePref) as GameObject;

            // The popup starts at half scale and grows to full scale over 1 second. The
            // "obj_rightTop" child is hidden at 1.5 scale, then shown after that second and shrunk
            // back to 1.
            objGameTemp.transform.localPosition = new Vector3(0.0f, -500f, -20f);
            objGameTemp.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            GameObject finishTemp = objGameTemp.transform.FindChild("obj_rightTop").gameObject;
            finishTemp.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            finishTemp.SetActive(false);
            UILocalize nameLocalize = objGameTemp.transform.FindChild("lbl_name").GetComponent<UILocalize>();
            if (nameLocalize != null)
            {
                // The achievement id as a string is passed by ref. GetAchieveName replaces it with
                // the localization key used for the label.
                string achieveName = achieveId_.ToString();
                AchieveConfigManager.Instance().GetAchieveName(ref achieveName);
                nameLocalize.key = achieveName;
                nameLocalize.Localize();
            }
            iTween.ScaleTo(objGameTemp, Vector3.one, 1.0f);
            yield return new WaitForSeconds(1);
            finishTemp.SetActive(true);
            iTween.ScaleTo(finishTemp, Vector3.one, 1.0f);
            yield return new WaitForSeconds(2);
            // Fades the whole popup from opaque to clear over 1 second. Destroy is delayed by the
            // same second, so the object is removed once the fade ends.
            TweenAlpha objAlpha = objGameTemp.AddComponent("TweenAlpha") as TweenAlpha;
            objAlpha.from = 1;
            objAlpha.to = 0;
            objAlpha.duration = 1;
            objAlpha.style = UITweener.Style.Once;
            Destroy(objGameTemp, 1.0f);
        }
        // The list is kept while s_ri is still in the fighting state.
        if (!s_ri.m_bFightingState)
        {
            s_ri.m_fightingFinishAchieve.Clear();
        }
        yield return new WaitForSeconds(0.00001f);
    }

    /// <summary>
    /// Re-applies the current MusicVolume to the theme source, for example after the volume setting
    /// changes.
    /// </summary>
    public void SetThemeMelodyVolume()
    {
        if (m_themeMelodyAS != null)
        {
            m_themeMelodyAS.volume = MusicVolume;
        }
    }
    /// <summary>
    /// Theme, fight, sandglass and fight-sound playback are all skipped when SoundClose is set.
    /// Login music is gated by MusicClose instead.
    /// </summary>
    public void PlayThemeMelody()
    {
        if (SoundClose)
            return;
        if (m_themeMelodyAS  != null)
        {
            m_themeMelodyAS.volume = MusicVolume;
            m_themeMelodyAS.Play();
        }
    }

    /// <summary>
    /// Resets the fight source to the stored music volume before playing, unlike PlayFightSound.
    /// </summary>
    public void PlayFight()
    {
        if (SoundClose)
            return;
        if (m_fightAS != null)
        {
            m_fightAS.volume = MusicVolume;  
            m_fightAS.Play();	
		}
    }
    /// <summary>
    /// Has no SoundClose check. Callers such as Start and the MusicClose setter decide whether
    /// login music should play.
    /// </summary>
    public void PlayLogin()
    {
        if (m_loginAS != null)
        {
            m_loginAS.volume = MusicVolume;
            m_loginAS.Play();
        }
    }
    /// <summary>
    /// Pausing, rather than stopping, lets PlayLogin resume the same source when music is switched
    /// back on.
    /// </summary>
    public void PauseLogin()
    {
        if (m_loginAS != null)
        {
            m_loginAS.Pause();
        }
    }

    public void StopThemeMelody()
    {
        if (m_themeMelodyAS != null)
        {
            m_themeMelodyAS.Stop();
        }
    }
    /// <summary>
    /// Stops the sandglass clip together with the fight music.
    /// </summary>
    public void StopFight()
    {
        if (m_fightAS != null)
        {
            m_fightAS.Stop();
        }
        if (m_fightSandglass != null)
        {
            m_fightSandglass.Stop();
        }
    }
    /// <summary>
    /// Removes the login AudioSource component itself. After this, IsPlayLogin reports false and
    /// PlayLogin and PauseLogin do nothing.
    /// </summary>
    public void DestroyLoginAS()
    {
        if (m_loginAS != null)
        {
            Destroy(m_loginAS);
        }
    }

    /// <summary>
    /// Like the other IsPlay methods, returns false when the source is missing instead of throwing.
    /// </summary>
    public bool IsPlayLogin()
    {
        if (m_loginAS != null)
        {
            return m_loginAS.isPlaying;
        }
        return false;
    }
    public bool IsPlayThemeMelody()
    {
        if (m_themeMelodyAS != null)
        {
            return m_themeMelodyAS.isPlaying;
        }
        return false;
    }
    public bool IsPlayFight()
    {
        if (m_fightAS != null)
        {
            return m_fightAS.isPlaying;
        }
        return false;
    }

    /// <summary>
    /// Plays at whatever volume SetSandglassVolume last set.
    /// </summary>
    public void PlaySandglassSound()
    {
        if (SoundClose)
            return;
        if (m_fightSandglass != null)
        {
            m_fightSandglass.Play();			
        }
    }
    public void PauseSandglassSound()
    {
        if (m_fightSandglass != null)
        {
            m_fightSandglass.Pause();
        }
    }

    public bool IsPlaySandglassSound()
    {
        if (m_fightSandglass != null)
        {
            return m_fightSandglass.isPlaying;
        }
        return false;
    }

    /// <summary>
    /// Restarts the fight source without touching its volume.
    /// </summary>
    public void PlayFightSound()
    {
        if (SoundClose)
            return;
        if (m_fightAS != null)
        {
            m_fightAS.Play();   
        }
    }
    public void PauseFightSound()
    {
        if (m_fightAS != null)
        {
            m_fightAS.Pause();
        }
    }
    /// <summary>
    /// Needs m_fightSandglass to have been assigned by Start, because there is no null check here.
    /// </summary>
    public void SetSandglassVolume(float volume_)
    {
        m_fightSandglass.volume = volume_;
    }
    /// <summary>
    /// Shows one overlay from the current scene and hides the others. It does nothing when the
    /// loading, reconnect or timeout overlay is missing, which is the case after loading a scene
    /// without "obj_loading". For loading, reconnect and timeout, enable_ decides whether the
    /// chosen overlay is shown. The pay-success, pay-fail, no-money and double-login overlays are
    /// always shown, and enable_ is ignored for them.
    /// </summary>
    public static void SetActive(ELoadingType type_, bool enable_)
    {
        if (s_loadingWait == null || s_reconnectErr == null || s_waitMsgTimeout == null)
        {
            return;
        }
        if (type_ == ELoadingType.LOADING_WAIT)
        {
            s_loadingWait.SetActive(enable_);
            s_reconnectErr.SetActive(false);
            s_waitMsgTimeout.SetActive(false);
            s_successPay.SetActive(false);
            s_failPay.SetActive(false);
            s_noMoney.SetActive(false);
            s_doubleLogin.SetActive(false);
        }
        else if (type_ == ELoadingType.RECONNECT_ERR)
        {
            s_loadingWait.SetActive(false);
            s_reconnectErr.SetActive(enable_);
            s_waitMsgTimeout.SetActive(false);
            s_successPay.SetActive(false);
            s_failPay.SetActive(false);
            s_noMoney.SetActive(false);
            s_doubleLogin.SetActive(false);

        }
        else if (type_ == ELoadingType.WAIT_MSG_TIMEOUT)
        {
            s_loadingWait.SetActive(false);
            s_reconnectErr.SetActive(false);
            s_waitMsgTimeout.SetActive(enable_);
            s_successPay.SetActive(false);
            s_failPay.SetActive(false);
            s_noMoney.SetActive(false);
            s_doubleLogin.SetActive(false);
        }
        else if (type_ == ELoadingType.PAY_SUCCESS)
        {
            s_loadingWait.SetActive(false);
            s_reconnectErr.SetActive(false);
            s_waitMsgTimeout.SetActive(false);
            s_successPay.SetActive(true);
            s_failPay.SetActive(false);
            s_noMoney.SetActive(false);
            s_doubleLogin.SetActive(false);
        }

        else if (type_ == ELoadingType.PAY_FAIL)
        {
            s_loadingWait.SetActive(false);
            s_reconnectErr.SetActive(false);
            s_waitMsgTimeout.SetActive(false);
            s_successPay.SetActive(false);
            s_failPay.SetActive(true);
            s_noMoney.SetActive(false);
            s_doubleLogin.SetActive(false);
        }
        else if (type_ == ELoadingType.PAY_NOMONEY)
        {
            s_loadingWait.SetActive(false);
            s_reconnectErr.SetActive(false);
            s_waitMsgTimeout.SetActive(false);
            s_successPay.SetActive(false);
            s_failPay.SetActive(false);
            s_noMoney.SetActive(true);
            s_doubleLogin.SetActive(false);
        }
        else if (type_ == ELoadingType.DOUBLELOGIN)
        {
            s_loadingWait.SetActive(false);
            s_reconnectErr.SetActive(false);
            s_waitMsgTimeout.SetActive(false);
            s_successPay.SetActive(false);
            s_failPay.SetActive(false);
            s_noMoney.SetActive(false);
            s_doubleLogin.SetActive(true);
        }
    }

    /// <summary>
    /// Unity calls this after each scene load. It stops MainLogic's "WaitMsgTimeout" coroutine,
    /// then rebinds the static overlay references to the new scene's "obj_loading" children.
    /// </summary>
    public void OnLevelWasLoaded()
	{
		if (s_ml)
		{
			s_ml.StopMyCoroutine("WaitMsgTimeout");
			GameObject objGameLoading = GameObject.Find("obj_loading");
			if (objGameLoading)
			{
				s_loadingWait = objGameLoading.transform.FindChild("obj_loadingWait").gameObject;
				s_reconnectErr = objGameLoading.transform.FindChild("obj_reconnectErr").gameObject;
				s_waitMsgTimeout = objGameLoading.transform.FindChild("obj_waitMsgTimeout").gameObject;
                s_successPay = objGameLoading.transform.FindChild("obj_successPay").gameObject;
                s_failPay = objGameLoading.transform.FindChild("obj_failPay").gameObject;
                s_noMoney = objGameLoading.transform.FindChild("obj_noMoney").gameObject;
                s_doubleLogin = objGameLoading.transform.FindChild("obj_kickMsg").gameObject;

				// The overlay buttons are re-pointed to MainLogic's object. That object survives
				// scene changes, while the overlays are rebuilt with every scene.
				UIButtonMessage uibt = s_reconnectErr.transform.FindChild("btn_reconnect").gameObject.GetComponent<UIButtonMessage>();
				if (uibt)
				{
					uibt.target = s_ml.gameObject;
				}
				uibt = s_waitMsgTimeout.transform.FindChild("btn_reSend").gameObject.GetComponent<UIButtonMessage>();
				if (uibt)
				{
					uibt.target = s_ml.gameObject;
				}

                uibt = s_successPay.transform.FindChild("btn_ok").GetComponent<UIButtonMessage>();
                if (uibt)
                {
                    uibt.target = s_ml.gameObject;
                }
                uibt = s_failPay.transform.FindChild("btn_ok").GetComponent<UIButtonMessage>();
                if (uibt)
                {
                    uibt.target = s_ml.gameObject;
                }

                uibt = s_noMoney.transform.FindChild("btn_ok").GetComponent<UIButtonMessage>();
                if (uibt)
                {
                    uibt.target = s_ml.gameObject;
                }

                uibt = s_noMoney.transform.FindChild("btn_goToPay").GetComponent<UIButtonMessage>();
                if (uibt)
                {
                    uibt.target = s_ml.gameObject;
                }
                uibt = s_doubleLogin.transform.FindChild("btn_ok").GetComponent<UIButtonMessage>();
                if (uibt)
                {
                    uibt.target = s_ml.gameObject;
                }		
			}
			else
			{
				// Clearing the references makes SetActive return early in scenes that have no
				// loading overlay.
				s_loadingWait = null;
				s_reconnectErr = null;
				s_waitMsgTimeout = null;
                s_successPay = null;
                s_failPay = null;
                s_noMoney = null;
                s_doubleLogin = null;
			}
		}
	}
    

    /// <summary>
    /// Records a finished instance result. Ids 1 to 999 are general floors, 1001 to 1999 difficult
    /// and 2001 to 2999 purgatory, and the local index is the id minus 1000 or 2000. Ids 0, 1000,
    /// 2000 and 3000 and above fall outside every range, so only m_passThreeStar is reset. A score
    /// above mosterScore_ counts as a pass.
    /// </summary>
    public void AddInstanceSoce(UInt16 id, UInt32 score_, UInt32 mosterScore_)
    {
        s_ri.m_passThreeStar = false;
        if (id > 0 && id < 1000)
        {
            // A local id above the stored count means the floor has no score yet, so it is treated
            // as a first clear and new entries are appended. For example, with 5 general scores
            // stored, id 6 takes this path and id 3 updates index 2.
            if (id > Convert.ToUInt16(ParseInstance.s_generalScore.Count))
            {
                ParseInstance.s_generalScore.Add(score_);
                s_ri.m_genrealBarrierIndex++;
                s_ri.m_haveBeenPlanAmi = false;
                // For a first clear on a general floor, only a pass advances the progress counters
                // and SetCashe. A failure stores 0 in the pass list and saves the failing score
                // and floor id to PlayerPrefs.
                if (score_ > mosterScore_)
                {
                    ParseInstance.s_passGeneral.Add(1);

                    byte star = s_gr.GetStar(s_ri.m_currClickInstanceId, score_);
                    if (star == 3)
                    {                                           
                        s_ri.m_passThreeStar = true;
                    }
                    else
                    {
                        s_ri.m_passThreeStar = false;
                    }

                    SetCashe(s_ri.m_genrealBarrierIndex);
                    s_ri.m_lastGeneralId++;
                    s_ri.m_bLastInstanceId = true;
                }
                else
                {
                    ParseInstance.s_passGeneral.Add(0);
                    // The saved score comes from s_ri.m_currScore, not from score_.
                    PlayerPrefs.SetString("faileScore", s_ri.m_currScore.ToString());
                    PlayerPrefs.SetString("faileId", s_ri.m_currClickInstanceId.ToString());
                }
            }
            else
            {
                // On a replay, the stored score is replaced only by a higher one. The three-star
                // flag becomes true only when the old score had fewer than 3 stars and the new one
                // has 3. Stars are looked up with s_ri.m_currClickInstanceId, not with id.
                if (ParseInstance.s_generalScore[id - 1] < score_)
                {
                    byte star = s_gr.GetStar(s_ri.m_currClickInstanceId, ParseInstance.s_generalScore[id - 1]);
                    if (star == 3)
                    {
                        s_ri.m_passThreeStar = false;
                    }
                    else
                    {
                        star = s_gr.GetStar(s_ri.m_currClickInstanceId, score_);
                        if (star == 3)
                        {                           
                            s_ri.m_passThreeStar = true;
                        }
                        else
                        {
                            s_ri.m_passThreeStar = false;
                        }
                    }
                    // Resets m_haveBeenPlanAmi when the replaced score was 0 on the last recorded
                    // floor.
                    if (ParseInstance.s_generalScore[id - 1] == 0 && id == ParseInstance.s_generalScore.Count)
                    {
                        s_ri.m_haveBeenPlanAmi = false;
                    }
                    ParseInstance.s_generalScore[id - 1] = score_;
                    // A pass marks the floor as passed, but a later failure never clears an
                    // earlier pass.
                    if (score_ > mosterScore_)
                    {
                        ParseInstance.s_passGeneral[id - 1] = 1;
                    }
                }
                // On a general replay, the barrier index always advances, but SetCashe runs only
                // on a pass.
                s_ri.m_genrealBarrierIndex++;
                if (score_ > mosterScore_)
                {
                    SetCashe(s_ri.m_genrealBarrierIndex);
                }
            }
            
            // The flag is true when the list length lands on a page boundary. With m_pageNum at
            // 20, that means 20, 40 and so on.
            if (ParseInstance.s_generalScore.Count % m_pageNum == 0)
            {
                s_ri.m_haveBeenFight = true;
            }
            else
            {
                s_ri.m_haveBeenFight = false;
            }
        }
        // Difficult floors follow the general flow. The difference is that a first clear always
        // advances the barrier index, m_lastDifficultId and SetCashe, whether it passed or not.
        if (id > 1000 && id < 2000)
        {
            int idLocal = id - 1000;
            if (idLocal > ParseInstance.s_difficultScore.Count)
            {
                byte star = s_gr.GetStar(s_ri.m_currClickInstanceId, score_);
                if (star == 3)
                {                 
                    s_ri.m_passThreeStar = true;
                }
                else
                {
                    s_ri.m_passThreeStar = false;
                }
                ParseInstance.s_difficultScore.Add(score_);
                if (score_ > mosterScore_)
                {
                    ParseInstance.s_passDifficult.Add(1);
                }
                else
                {
                    ParseInstance.s_passDifficult.Add(0);
                }
                s_ri.m_haveBeenPlanAmi = false;
                s_ri.m_difficultBarrierIndex++;
                SetCashe(s_ri.m_difficultBarrierIndex);
                s_ri.m_lastDifficultId++;
                s_ri.m_bLastInstanceId = true;
            }
            else
            {
                // Replay handling matches the general branch, except that SetCashe runs whether or
                // not the new score passes.
                if (ParseInstance.s_difficultScore[idLocal - 1] < score_)
                {
                    byte star = s_gr.GetStar(s_ri.m_currClickInstanceId, ParseInstance.s_difficultScore[idLocal - 1]);
                    if (star == 3)
                    {
                        s_ri.m_passThreeStar = false;
                    }
                    else
                    {
                        star = s_gr.GetStar(s_ri.m_currClickInstanceId, score_);
                        if (star == 3)
                        {
                            s_ri.m_passThreeStar = true;
                        }
                        else
                        {
                            s_ri.m_passThreeStar = false;
                        }
                    }
                    if (ParseInstance.s_difficultScore[idLocal - 1] == 0 && idLocal == ParseInstance.s_difficultScore.Count)
                    {
                        s_ri.m_haveBeenPlanAmi = false;
                    }
                    ParseInstance.s_difficultScore[idLocal - 1] = score_;
                    if (score_ > mosterScore_)
                    {
                        ParseInstance.s_passDifficult[idLocal - 1] = 1;
                    }
                }
                s_ri.m_difficultBarrierIndex++;
                SetCashe(s_ri.m_difficultBarrierIndex);
            }
            if (ParseInstance.s_difficultScore.Count % m_pageNum == 0)
            {
                s_ri.m_haveBeenFight = true;
            }
            else
            {
                s_ri.m_haveBeenFight = false;
            }
        }
        // Purgatory floors work the same way as difficult floors, using the purgatory lists and
        // counters.
        if (id > 2000 && id < 3000)
        {
            int idLocal = id - 2000;
            if (idLocal > ParseInstance.s_purgatoryScore.Count)
            {
                byte star = s_gr.GetStar(s_ri.m_currClickInstanceId, score_);
                if (star == 3)
                {                
                    s_ri.m_passThreeStar = true;
                }
                else
                {
                    s_ri.m_passThreeStar = false;
                }
                ParseInstance.s_purgatoryScore.Add(score_);
                if (score_ > mosterScore_)
                {
                    ParseInstance.s_passPurgatory.Add(1);
                }
                else
                {
                    ParseInstance.s_passPurgatory.Add(0);
                }
                s_ri.m_haveBeenPlanAmi = false;
                s_ri.m_purgatoryBarrierIndex++;
                SetCashe(s_ri.m_purgatoryBarrierIndex);
                s_ri.m_lastPurgatoryId++;
                s_ri.m_bLastInstanceId = true;
            }
            else
            {
                // Only a higher score replaces the stored one. The three-star rule is the same as
                // in the other branches.
                if (ParseInstance.s_purgatoryScore[idLocal - 1] < score_)
                {
                    byte star = s_gr.GetStar(s_ri.m_currClickInstanceId, ParseInstance.s_purgatoryScore[idLocal - 1]);
                    if (star == 3)
                    {                      
                        s_ri.m_passThreeStar = false;
                    }
                    else
                    {
                        star = s_gr.GetStar(s_ri.m_currClickInstanceId, score_);
                        if (star == 3)
                        {
                           s_ri.m_passThreeStar = true;
                        }
                        else
                        {
                            s_ri.m_passThreeStar = false;
                        }
                    }
                    if (ParseInstance.s_purgatoryScore[idLocal - 1] == 0 && idLocal ==
                         ParseInstance.s_purgatoryScore.Count)
                    {
                        s_ri.m_haveBeenPlanAmi = false;
                    }
                    ParseInstance.s_purgatoryScore[idLocal - 1] = score_;
                    if (score_ > mosterScore_)
                    {
                        ParseInstance.s_passPurgatory[idLocal - 1] = 1;
                    }
                }
                s_ri.m_purgatoryBarrierIndex++;
                SetCashe(s_ri.m_purgatoryBarrierIndex);
            }
            if (ParseInstance.s_purgatoryScore.Count % m_pageNum == 0)
            {
                s_ri.m_haveBeenFight = true;
            }
            else
            {
                s_ri.m_haveBeenFight = false;
            }
        }
    }


    /// <summary>
    /// Caps the barrier index for the current s_ri.barrierType (0 general, 1 difficult, 2
    /// purgatory) at the number of configured instances of that type. It then steps m_barrierIndex
    /// and saves it along with the type.
    /// </summary>
    private void SetCashe(UInt16 theBarrierLenth)
    {
        switch (s_ri.barrierType)
        {
            case 0:
                {
                    // When the cap applies, m_barrierIndex is first decremented, so the
                    // unconditional increment below leaves it unchanged. For example, with 20
                    // general instances and theBarrierLenth 21, the index is set to 20 and
                    // m_barrierIndex 5 goes to 4 and back to 5.
                    if (theBarrierLenth > InstanceConfigManager.Instance().m_generalInstances.Count)
                    {
                        s_ri.m_genrealBarrierIndex = (UInt16)InstanceConfigManager.Instance().m_generalInstances.Count;
                        s_ri.m_barrierIndex = (byte)(s_ri.m_barrierIndex - 1);
                    }
                }
                break;
            case 1:
                {
                    if (theBarrierLenth > InstanceConfigManager.Instance().m_diffcultInstances.Count)
                    {
                        s_ri.m_difficultBarrierIndex = (UInt16)InstanceConfigManager.Instance().m_diffcultInstances.Count;
                        s_ri.m_barrierIndex = (byte)(s_ri.m_barrierIndex - 1);
                    }
                }
                break;
            case 2:
                {
                    if (theBarrierLenth > InstanceConfigManager.Instance().m_purgatoryInstances.Count)
                    {
                        s_ri.m_purgatoryBarrierIndex = (UInt16)InstanceConfigManager.Instance().m_purgatoryInstances.Count;
                        s_ri.m_barrierIndex = (byte)(s_ri.m_barrierIndex - 1);
                    }
                }
                break;
            default:
                break;
        }
        // The byte casts wrap around. For example, 255 plus 1 becomes 0.
        s_ri.m_barrierIndex = (byte)(s_ri.m_barrierIndex + 1);
        PlayerPrefs.SetString("BarrierIndex", s_ri.m_barrierIndex.ToString());
        PlayerPrefs.SetString("BarrierType", s_ri.barrierType.ToString());
    }


    /// <summary>
    /// Static entry point for scene changes. It needs s_gr to have been set by Start.
    /// </summary>
    public static void LoadSceneLevel(string levelName)
	{
        s_gr.DoLoadSceneLevel(levelName);
    }

	/// <summary>
	/// Passes the known scene names to DoUILogReq with their matching log id, then starts the
	/// delayed load. Any other name skips the log call but is still loaded.
	/// </summary>
	public void DoLoadSceneLevel(string levelName)
	{
        if (levelName == "Main")
        {
            DoUILogReq(EUILog.UILOG_MAIN);
        }
        else if (levelName == "Instance")
        {
            DoUILogReq(EUILog.UILOG_INSTANCE);
        }
        else if (levelName == "Fight")
        {
            DoUILogReq(EUILog.UILOG_FIGHT);
        }
        else if (levelName == "Activity")
        {
            DoUILogReq(EUILog.UILOG_ACTIVITY);
        }
        else if (levelName == "Hero")
        {
            DoUILogReq(EUILog.UILOG_HERO_LIST);
        }
        StartCoroutine(changeLevel(levelName));
	}

    public static void DoUILogReq(EUILog uilog)
    {
    }

    /// <summary>
    /// Waits half a second, then loads the level. It uses Unity's Application.LoadLevel unless
    /// isLoadedFormCache reports the scene as cached, in which case it uses the inherited
    /// LoadLevel.
    /// </summary>
    IEnumerator changeLevel(string levelName)
	{
		yield return new WaitForSeconds(0.5f);
        if (!s_gr.isLoadedFormCache(levelName))
        {
            Application.LoadLevel(levelName);
        }
        else
        {
            s_gr.LoadLevel(levelName);
        }
    }
    private bool isLoadedFormCache(string levelName)
	{
        return false;
	}

    /// <summary>
    /// Downloads an asset bundle from path and waits for it. It then sets MainLogic's Localization
    /// to "English" and replaces the first language entry with the bundle's "myfiles" text asset. A
    /// failed download yields no bundle, and nothing is changed.
    /// </summary>
    IEnumerator loadLocalizationFile(string path)
    {
        WWW download = new WWW(path);

        yield return download;

        AssetBundle bundle = download.assetBundle;

        if (bundle)
        {
            // Expects the "MainLogic" object to exist. The Localization component is optional.
            GameObject mainLogic = GameObject.Find("MainLogic");
            Localization local = mainLogic.GetComponent<Localization>();
            if (local)
            {
                local.currentLanguage = "English";
                TextAsset text = bundle.Load("myfiles", typeof(TextAsset)) as TextAsset;
                local.languages[0] = text;
            }
        }
    }
}
