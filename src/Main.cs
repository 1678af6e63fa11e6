using UnityEngine;

/// <summary>
/// The Main scene's screen: the announcements, and one button for each screen that only Main
/// opens. SaveFirstPay is 1 once the first-top-up activity (1001) was seen not yet claimable.
/// </summary>
public class Main : MonoBehaviour
{
	public static int SaveFirstPay = 0;

	void Start()
	{
		// The guide's Main steps wait for a stage fight type (NewbieGuide.cs:73).
		GlobalRef.s_ri.m_currentFightType = EFightType.NormalInstance;
		ShowAnnouncement();
		if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide == true)
		{
			(GameObject.Find("MainLogic").GetComponent("NewbieGuide") as NewbieGuide).StartNewbieGuide();
		}
	}

	/// <summary>
	/// The announcements whose dates hold today, stacked one under the other under obj_announce.
	/// </summary>
	private void ShowAnnouncement()
	{
		GameObject pref = Resources.Load("prefabs/AnnounceItem") as GameObject;
		Transform father = transform.FindChild("obj_announce");
		int today = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
		float posY = 0;
		foreach (AnnouncementConf conf in AnnouncementConfigManager.Instance().AnnouncemetList)
		{
			if (conf.StartTime > today || conf.FinishTime < today)
			{
				continue;
			}
			GameObject item = Instantiate(pref) as GameObject;
			item.name = conf.ID.ToString();
			item.transform.parent = father;
			item.transform.localPosition = new Vector3(0, -posY, 0);
			posY += item.GetComponent<AnnounceItem>().SetData(conf.Title, conf.Desc);
		}
	}

	private void LoadScene(string name_)
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		GlobalRef.LoadSceneLevel(name_);
	}

	private void OnHeroClick()
	{
		HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_LIST_SURFACE;
		LoadScene("Hero");
	}

	private void OnSkillListClick()
	{
		HeroScene.s_currentSurfaceType = EPetSurfaceEnum.SKILL_LIST_SURFACE;
		LoadScene("Hero");
	}

	private void OnInstanceClick()
	{
		GlobalRef.s_ri.m_currentFightType = EFightType.NormalInstance;
		LoadScene("Instance");
	}

	private void OnShopClick()
	{
		// 1 is no level of the other callers: the shop's return goes back here.
		Shop.s_shopReturnLevel = 1;
		LoadScene("Shop");
	}

	private void OnTaskClick()
	{
		LoadScene("Task");
	}

	private void OnFriendClick()
	{
		LoadScene("Friend");
	}

	private void OnActivityClick()
	{
		LoadScene("Activity");
	}

	private void OnAchieveClick()
	{
		LoadScene("Achieve");
	}

	private void OnRankClick()
	{
		LoadScene("Rank");
	}
}
