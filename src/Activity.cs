/*
 * Drives the activity scene. On Start it shows the loading wait overlay, fills activityInfoDic
 * from ActivityConfigManager for each activity whose config exists, opens the main, detail and
 * button-list windows, and builds one button per collected activity. A button press sets
 * CurrState, which hides the page component for the old state and shows the one for the new state;
 * both components sit on this GameObject. Static helpers query the server lists in GlobalRef.s_ri,
 * send commit commands and play a short reward animation through the singleton that Start assigns.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Activity : MonoBehaviour 
{
	/// <summary>
	/// Each value equals the activity's base task id, so a numeric id string such as "4001" casts
	/// straight to SA_YXLB in OnSwitchShopBtn.
	/// </summary>
	public enum EStateActivity
	{
		SA_SCLB = 1001 ,

		SA_DLYL = 2001 ,

		SA_TZGK = 3001 ,

		SA_YXLB = 4001 ,

		SA_SJYJ = 5001 ,

		SA_YX5ZS = 6001 ,

		SA_ZZL = 7001 ,

		SA_DHSD = 8001 ,
	}

	/// <summary>
	/// Divisor that turns an activity id into its group number: 5001 / 1000 = 5. The static lookups
	/// return early for ids below it.
	/// </summary>
	private const int kDefaultId = 1000;
	private const int kTaskStartId = kTaskSCLB_Id;
	//sclb
	private const int kTaskSCLB_Id = 1001;
	//dlyl
	private const int kTaskDLYL_Id = 2001;
	//tzgk
	private const int kTaskTZGK_Id = 3001;
	//yxlb
	private const int kTaskYXLB_Id = 4001;
	//sjyj
	private const int kTaskSJYJ_Id = 5001;
	//yx5zs
	private const int kTaskYX5ZS_Id = 6001;
	//zzl
	private const int kTaskZZL_Id = 7001;
	//dhsd
	private const int kTaskDHSD_Id = 8001;

	private const int kTypeSCLB = 1;
	private const int kTypeDLYL = 2;
	private const int kTypeTZGK = 3;
	private const int kTypeYXLB = 4;
	private const int kTypeSJYJ = 5;
	private const int kTypeZZL = 7;
	private const int kTypeDHSD = 8;
	private const int kTypeYX5ZS = 1;

	private const uint kTaskSCLB_Count = 1;
	private const uint kTaskDLYL_Count = 7;
	private const uint kTaskTZGK_Count = 8;
	private const uint kTaskYXLB_Count = 0;

	/// <summary>
	/// Assigned in InitWindows. ChangeState uses mButtonListWin directly, so a state change needs
	/// Start to have run first.
	/// </summary>
	private UIActivityWin mMainWin;
	private UIActivityDetailWin mDetailWin;
	private UIActivityButtonListWin mButtonListWin;
	public delegate void CallBack();
	/// <summary>
	/// Assigning goes through ChangeState, so setting the current value again does nothing.
	/// </summary>
	public EStateActivity CurrState
	{
		get
		{
			return mCurState;
		}

		set
		{
			ChangeState(value);
		}
	}

	//奖励动效
	private GameObject m_RewardAni;

	/// <summary>
	/// Button sprite names indexed by group minus one: id 3001 gives 3001 / 1000 - 1 = 2, the third
	/// entry, so the order must follow groups 1 to 8.
	/// </summary>
	private  List< string > sprnames = new List<string>
	{
		"首充礼包",
		"登陆有礼",
		"挑战关卡",
		"英雄礼包",
		"收集有奖",
		"英雄五折送",
		"宝石转转乐",
		"兑换商店",
	};

	/// <summary>
	/// iconByType maps reward types 1 to 6 to the first six entries.
	/// </summary>
	private  List< string > bsSprnames = new List<string>
	{
		"yellowChess",
		"greenChess",
		"blueChess",
		"redChess",
		"purpleChess",
		"coinChess",
		"redSkullChess",
		"graySkullChess",
		"common",
		"icon-yellowjh",
		"icon-greenjh",
		"icon-bluejh",
		"icon-redjh",
		"icon-cj",
		"icon-yinbi",
		"icon-zuanshi",
	};
	
	private List<uint>  bsShareNumber = new List<uint>();
	
	public static Activity Singleton
	{
		get
		{
			return s_Singleton;
		}
	}
	
	/// <summary>
	/// Maps an activity id to its assembled ActivityInfo. InitData fills it once, and only
	/// activities whose config was found get a key.
	/// </summary>
	public Dictionary<uint, ActivityInfo> activityInfoDic = new Dictionary<uint, ActivityInfo>();
	/// <summary>
	/// Starts at SA_SCLB, so ChangeState ignores a first request for SA_SCLB, and the first real
	/// switch hides the SCLB page.
	/// </summary>
	private EStateActivity mCurState = EStateActivity.SA_SCLB;
	public static Activity s_Singleton ;
	

	
	/// <summary>
	/// The order matters here. InitData fills activityInfoDic and InitWindows sets mButtonListWin,
	/// and InitButtonList needs both; it skips everything when mButtonListWin is null.
	/// </summary>
	void Start () 
	{
		GlobalRef.SetActive( ELoadingType.LOADING_WAIT , true ) ;
		s_Singleton = this ;
		mMainWin = null;
		mDetailWin = null;
		mButtonListWin = null;
		m_RewardAni = GameObject.Find("UI Root (2D)").transform.FindChild("Camera/Anchor/MainPanel/obj_RewardAni").gameObject;
		InitData();
		InitWindows();
		InitButtonList();
	}
	
	void OnDestroy()
	{
		
	}
	
	/// <summary>
	/// BtnMain and BtnReturn behave the same: they show the loading wait overlay and load the Main
	/// scene.
	/// </summary>
	private void BtnMain()
	{
		GlobalRef.SetActive( ELoadingType.LOADING_WAIT , true ) ;
		GlobalRef.LoadSceneLevel( "Main" ) ;
	}
	
	private void BtnReturn()
	{
		GlobalRef.SetActive( ELoadingType.LOADING_WAIT , true ) ;
		GlobalRef.LoadSceneLevel( "Main" ) ;
	}
	
	/// <summary>
	/// Hides the page for the state being left, records the new state, shows the page for the new
	/// one, then passes both ids as strings to the button list, for example "7001" and "1001". If a
	/// page component is missing from this GameObject, its hide or show is skipped.
	/// </summary>
	private void ChangeState( EStateActivity nextState )
	{
		if ( nextState == mCurState )
			return;
		EStateActivity lastState = mCurState;
		switch( lastState )
		{
		case EStateActivity.SA_ZZL:			
				ActivityPageBSZZL BSZZLPage = this.transform.GetComponent<ActivityPageBSZZL>() ;
				if ( BSZZLPage != null )
				{
					BSZZLPage.Hide() ;
				}	
			break;
		case EStateActivity.SA_DHSD:			
				ActivityPageDHSD DHSDPage = this.transform.GetComponent<ActivityPageDHSD>() ;
				if ( DHSDPage != null )
				{
					DHSDPage.Hide() ;
				}	
			break;
		case EStateActivity.SA_SCLB:			
				ActivityPageSCLB SCLBPage = this.transform.GetComponent<ActivityPageSCLB>() ;
				if ( SCLBPage != null )
				{
					SCLBPage.Hide() ;
				}	
			break;
		case EStateActivity.SA_DLYL:
				ActivityPageDLYL DLYLPage = this.transform.GetComponent<ActivityPageDLYL>() ;
				if ( DLYLPage != null )
				{
					DLYLPage.Hide() ;
				}				
			break;
		case EStateActivity.SA_SJYJ:
				ActivityPageSJYJ SJYJPage = this.transform.GetComponent<ActivityPageSJYJ>() ;
				if ( SJYJPage != null )
				{
					SJYJPage.Hide() ;
				}				
			break;
		case EStateActivity.SA_TZGK:
				ActivityPageTZGK TZGKPage = this.transform.GetComponent<ActivityPageTZGK>() ;
				if ( TZGKPage != null )
				{
					TZGKPage.Hide() ;
				}				
			break;
		case EStateActivity.SA_YX5ZS:			
				ActivityPageYX5ZS YX5ZSPage = this.transform.GetComponent<ActivityPageYX5ZS>() ;
				if ( YX5ZSPage != null )
				{
					YX5ZSPage.Hide() ;
				}	
			break;
		case EStateActivity.SA_YXLB:
				ActivityPageYXLB YXLBPage = this.transform.GetComponent<ActivityPageYXLB>() ;
				if ( YXLBPage != null )
				{
					YXLBPage.Hide() ;
				}				
			break;
		}
	
		mCurState = nextState ;
		
		switch( nextState )
		{
		case EStateActivity.SA_ZZL:			
				ActivityPageBSZZL BSZZLPage = this.transform.GetComponent<ActivityPageBSZZL>() ;
				if ( BSZZLPage != null )
				{
					BSZZLPage.Show() ;
				}	
			break;
		case EStateActivity.SA_DHSD:			
				ActivityPageDHSD DHSDPage = this.transform.GetComponent<ActivityPageDHSD>() ;
				if ( DHSDPage != null )
				{
					DHSDPage.Show() ;
				}	
			break;
		case EStateActivity.SA_SCLB:			
				ActivityPageSCLB SCLBPage = this.transform.GetComponent<ActivityPageSCLB>() ;
				if ( SCLBPage != null )
				{
					SCLBPage.Show() ;
				}	
			break;			
		case EStateActivity.SA_DLYL:
				ActivityPageDLYL DLYLPage = this.transform.GetComponent<ActivityPageDLYL>() ;
				if ( DLYLPage != null )
				{
					DLYLPage.Show() ;
				}				
			break;
		case EStateActivity.SA_SJYJ:
				ActivityPageSJYJ SJYJPage = this.transform.GetComponent<ActivityPageSJYJ>() ;
				if ( SJYJPage != null )
				{
					SJYJPage.Show() ;
				}				
			break;
		case EStateActivity.SA_TZGK:
				ActivityPageTZGK TZGKPage = this.transform.GetComponent<ActivityPageTZGK>() ;
				if ( TZGKPage != null )
				{
					TZGKPage.Show() ;
				}				
			break;	
		case EStateActivity.SA_YX5ZS:			
				ActivityPageYX5ZS YX5ZSPage = this.transform.GetComponent<ActivityPageYX5ZS>() ;
				if ( YX5ZSPage != null )
				{
					YX5ZSPage.Show() ;
				}	
			break;
		case EStateActivity.SA_YXLB:
				ActivityPageYXLB YXLBPage = this.transform.GetComponent<ActivityPageYXLB>() ;
				if ( YXLBPage != null )
				{
					YXLBPage.Show() ;
				}				
			break;		
		}
		
		mButtonListWin.SwitchBtnBy(((int)nextState).ToString() , ((int)lastState).ToString() );
	}
	
	/// <summary>
	/// Each window is looked up by a fixed name; the detail and button-list windows are direct
	/// children of the main window. Each is opened with null arguments. If an object is missing,
	/// the GetComponent call on the null result throws.
	/// </summary>
	private void InitWindows()
	{
		Debug.Log("Activity InitWindows");

		mMainWin = GameObject.Find("UIActivityWin").GetComponent<UIActivityWin>();
		mMainWin.Open(null , null);
		
		mDetailWin = mMainWin.transform.FindChild("UIActivityDetailWin").GetComponent<UIActivityDetailWin>();
		mDetailWin.Open(null , null);

		mButtonListWin = mMainWin.transform.FindChild("UIActivityButtonListWin").GetComponent<UIActivityButtonListWin>();
		mButtonListWin.Open(null , null);
	}
	
	/// <summary>
	/// For each activity, checks that its base id is configured, then builds an ActivityInfo whose
	/// idlist holds consecutive configs. If FindCountByType returns 3 for DLYL, idlist gets 2001,
	/// 2002 and 2003. Every id in that range must exist in activityDic or the indexer throws. SCLB
	/// keeps only its single config and is the only activity marked active here.
	/// </summary>
	private void InitData()
	{
		Debug.Log("Activity InitData");
		//首冲礼包
		ActivityInfo Activity = null;
		bool isFind = false;
		isFind = ActivityConfigManager.Instance().FindInCommonById( kTaskSCLB_Id ) ;
		if( isFind)
		{
			ActivityConf activityConf = ActivityConfigManager.Instance().activityDic[kTaskSCLB_Id];
			Activity = new ActivityInfo();
			Activity.id = activityConf.id;
			Activity.active =true;
			Activity.idlist = new List<ActivityConf>();
			Activity.idlist.Add(activityConf);
			
			activityInfoDic.Add( activityConf.id , Activity ); 	
		}

		//登陆有礼
		isFind = false;
		isFind = ActivityConfigManager.Instance().FindInCommonById( kTaskDLYL_Id ) ;
		if( isFind)
		{
			ActivityConf activityConf = ActivityConfigManager.Instance().activityDic[kTaskDLYL_Id];
			Activity = new ActivityInfo();
			Activity.id = activityConf.id;
			Activity.idlist = new List<ActivityConf>();
			// A count of 0 leaves idlist empty, but the activity is still added and still gets a
			// button.
			int count = ActivityConfigManager.Instance().FindCountByType( kTypeDLYL ) ;
			for( uint i = 0 ; i < count ; i ++ )
			{
				uint taskid = activityConf.id + i ;
				ActivityConf info =  ActivityConfigManager.Instance().activityDic[taskid];
				Activity.idlist.Add(info);
				
			}
			activityInfoDic.Add( Activity.id , Activity ); 	
		}
		//英雄礼包
		isFind = false;
		isFind = ActivityConfigManager.Instance().FindInCommonById( kTaskYXLB_Id ) ;
		if( isFind)
		{
			ActivityConf activityConf = ActivityConfigManager.Instance().activityDic[kTaskYXLB_Id];
			Activity = new ActivityInfo();
			Activity.id = activityConf.id;
			Activity.idlist = new List<ActivityConf>();
			int count = ActivityConfigManager.Instance().FindCountByType( kTypeYXLB ) ;
			for( uint i = 0 ; i < count ; i ++ )
			{
				uint taskid = activityConf.id + i ;
				ActivityConf info =  ActivityConfigManager.Instance().activityDic[taskid];
				Activity.idlist.Add(info);
				
			}
			activityInfoDic.Add( Activity.id , Activity ); 	
		}
		
		//挑战关卡
		isFind = false;
		isFind = ActivityConfigManager.Instance().FindInCommonById( kTaskTZGK_Id ) ;
		if( isFind)
		{
			ActivityConf activityConf = ActivityConfigManager.Instance().activityDic[kTaskTZGK_Id];
			Activity = new ActivityInfo();
			Activity.id = activityConf.id;
			Activity.idlist = new List<ActivityConf>();
			int count = ActivityConfigManager.Instance().FindCountByType( kTypeTZGK ) ;
			for( uint i = 0 ; i < count ; i ++ )
			{
				uint taskid = activityConf.id + i ;
				ActivityConf info =  ActivityConfigManager.Instance().activityDic[taskid];
				Activity.idlist.Add(info);
				
			}
			activityInfoDic.Add( Activity.id , Activity ); 	
		}


		//收集有奖
		isFind = false;
		isFind = ActivityConfigManager.Instance().FindInCommonById( kTaskSJYJ_Id ) ;
		if( isFind)
		{
			ActivityConf activityConf = ActivityConfigManager.Instance().activityDic[kTaskSJYJ_Id];
			Activity = new ActivityInfo();
			Activity.id = activityConf.id;
			Activity.idlist = new List<ActivityConf>();
			int count = ActivityConfigManager.Instance().FindCountByType( kTypeSJYJ ) ;
			for( uint i = 0 ; i < count ; i ++ )
			{
				uint taskid = activityConf.id + i ;
				ActivityConf info =  ActivityConfigManager.Instance().activityDic[taskid];
				Activity.idlist.Add(info);
				
			}
			activityInfoDic.Add( Activity.id , Activity ); 	
		}
		//英雄五折送
		isFind = false;
		// YX5ZS comes from the separate hero-activity list and is stored with only its id, without
		// an idlist.
		isFind = ActivityConfigManager.Instance().FindInHeroActivityById( kTaskYX5ZS_Id );
		if ( isFind)
		{
			int index = ActivityConfigManager.Instance().FindInHeroActivityIndexById(kTaskYX5ZS_Id);
			if ( index >=0)
			{
				HeroActivityConf activityConf = ActivityConfigManager.Instance().heroActivityList[index];
				Activity = new ActivityInfo();
				Activity.id = activityConf.id;
				activityInfoDic.Add( Activity.id , Activity ); 		
			}
		}		//宝石转转乐
		isFind = false;
		// The ZZL base id comes from BszzlActivity, but its task range is still read from
		// activityDic.
		isFind = ActivityConfigManager.Instance().FindInZZLActiviityById( kTaskZZL_Id  ) ;
		if( isFind)
		{
			BSZZLActivityConf activityConf = ActivityConfigManager.Instance().BszzlActivity;
			Activity = new ActivityInfo();
			Activity.id = activityConf.id;
			Activity.idlist = new List<ActivityConf>();
			int count = ActivityConfigManager.Instance().FindCountByType( kTypeZZL ) ;
			for( uint i = 0 ; i < count ; i ++ )
			{
				uint taskid = activityConf.id + i ;
				ActivityConf info =  ActivityConfigManager.Instance().activityDic[taskid];
				Activity.idlist.Add(info);
				
			}
			activityInfoDic.Add( Activity.id , Activity ); 	
		}
		//兑换商店
		isFind = false;
		isFind = ActivityConfigManager.Instance().FindInCommonById( kTaskDHSD_Id ) ;
		if( isFind)
		{
			ActivityConf activityConf = ActivityConfigManager.Instance().activityDic[kTaskDHSD_Id];
			Activity = new ActivityInfo();
			Activity.id = activityConf.id;
			Activity.idlist = new List<ActivityConf>();
			int count = ActivityConfigManager.Instance().FindCountByType( kTypeDHSD ) ;
			for( uint i = 0 ; i < count ; i ++ )
			{
				uint taskid = activityConf.id + i ;
				ActivityConf info =  ActivityConfigManager.Instance().activityDic[taskid];
				Activity.idlist.Add(info);
				
			}
			activityInfoDic.Add( Activity.id , Activity ); 	
		}
	}
	
	/// <summary>
	/// Creates one grid item per dictionary entry, stepping 80 units downward: the third item sits
	/// at 2 * -80 = -160. The flag passed is the server entry's flag when m_ActivityInfoList has
	/// one for the id, otherwise ACT_NO_THIS_ACT.
	/// </summary>
	private void InitButtonList()
	{
		if (mButtonListWin != null)
		{
			int index = 0;
			foreach( KeyValuePair<uint , ActivityInfo>  pair in activityInfoDic )
			{
				ActivityInfo info = pair.Value;
				int sprPos = (int)(pair.Value.id /kDefaultId) - 1;
				string sprname = sprnames[sprPos];
				ClientActivityInfo state = new ClientActivityInfo();
				if(s_Singleton.activityInfoDic.ContainsKey((ushort)info.id))
				{
					state = GlobalRef.s_ri.m_ActivityInfoList.Find(p => p.activityId == info.id);
				}
				mButtonListWin.CreateGridItem(index * -80, pair.Value.id.ToString(), sprname, OnSwitchShopBtn , index == 1, state != null? state.flag: (byte)STATUS_FLAG.ACT_NO_THIS_ACT);	
				index ++ ;	
			}
			if ( index > 0 )
				mButtonListWin.RepositionGrid();

			// The hint appears whenever the server list has any entry, whichever activity it
			// belongs to.
			if (  GlobalRef.s_ri.m_ActivityInfoList.Count != 0)
			{
				mButtonListWin.ShowTishi();
			}
		}
	}
	
	/// <summary>
	/// Expects the clicked object's parent to be named with a numeric id, so "5001" becomes
	/// SA_SJYJ. A non-numeric name makes int.Parse throw.
	/// </summary>
	private void OnSwitchShopBtn( GameObject go )
	{
		if ( go && mButtonListWin)
		{
			Debug.Log( "switch to" + go.transform.parent.gameObject.name);
			string iii = go.transform.parent.gameObject.name;
			CurrState = (EStateActivity)(int.Parse( iii));
		}
	}
	
	public void OnShopLevel()
	{
		GlobalRef.LoadSceneLevel("Shop");
	}
	
	/// <summary>
	/// This method and the get...Info accessors below use the indexer, so they throw
	/// KeyNotFoundException for an activity that InitData did not add.
	/// </summary>
	public ActivityInfo infoById( uint id)
	{
		return activityInfoDic[id];	
	}
	
	public ActivityInfo getYX5ZSInfo()
	{
		return activityInfoDic[ kTaskYX5ZS_Id ] ;	
	}
	
	public ActivityInfo getDLYLInfo()
	{
		return activityInfoDic[ kTaskDLYL_Id ] ;	
	}
	
	public ActivityInfo getSJYJInfo()
	{
		return activityInfoDic[ kTaskSJYJ_Id ] ;	
	}
	
	public ActivityInfo getTZGKInfo()
	{
		return activityInfoDic[ kTaskTZGK_Id ] ;	
	}
	
	public ActivityInfo getYXLBInfo()
	{
		return activityInfoDic[ kTaskYXLB_Id ] ;	
	}
	
	public ActivityInfo getsclbInfo()
	{
		return activityInfoDic[ kTaskSCLB_Id ] ;	
	}
	
	/// <summary>
	/// Types 1 to 6 map to bsSprnames[type - 1], so 6 gives "coinChess". Zero, negative values and
	/// anything above 6 return an empty string.
	/// </summary>
	public string iconByType( int rawardType )
	{
		if( rawardType <= 0 || rawardType > 6 )
		{
			return string.Empty;
		}
		return bsSprnames[rawardType-1];
	}
	
	/// <summary>
	/// Exact-id test against the server activity list. It returns false without scanning when the
	/// list is empty or the id is below 1000, and pages poll it every frame.
	/// </summary>
	public static bool hasActivityTypeData(uint activityId)
	{
		Boolean result = false;
		if ( GlobalRef.s_ri.m_ActivityInfoList.Count == 0  || activityId < kDefaultId )
			return result;
		foreach (ClientActivityInfo ci in GlobalRef.s_ri.m_ActivityInfoList )
		{
			if (ci.activityId == activityId)
			{
				result = true;
				return result;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Compares groups rather than exact ids: 2003 / 1000 = 2, so any entry from 2000 to 2999
	/// matches.
	/// </summary>
	public static  bool  ContainActivityTypeData(uint actID)
	{
		bool result = false;
		if( GlobalRef.s_ri.m_ActivityInfoList.Count == 0 || actID < kDefaultId)
		{
			return result;
		}
		actID /= kDefaultId ;
		foreach (ClientActivityInfo ci in GlobalRef.s_ri.m_ActivityInfoList )
		{
			if( ci.activityId/kDefaultId == actID)
			{
				result = true;
				return result;
			}
		}
		return result;
	}
	
	public static bool hasCommitTypeData(uint activityId)
	{
		Boolean result = false;
		if ( GlobalRef.s_ri.m_CommitActivityInfoList.Count == 0  || activityId < kDefaultId )
			return result;
		foreach (ClientActivityInfo ci in GlobalRef.s_ri.m_CommitActivityInfoList )
		{
			if (ci.activityId == activityId)
			{
				result = true;
				return result;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Returns the position of the first matching entry, or -1. ActivityPageSCLB uses this position
	/// to index m_ActivityInfoList.
	/// </summary>
	public static int   getListIdByActivityId(uint activityId)
	{
		int result = -1;
		if ( GlobalRef.s_ri.m_ActivityInfoList.Count == 0  || activityId < kDefaultId )
			return result;
		int index = 0;
		foreach (ClientActivityInfo ci in GlobalRef.s_ri.m_ActivityInfoList )
		{
			if (ci.activityId == activityId)
			{
				result = index;
				return result;
			}
			index ++;
		}
		return result;
	}
	/// <summary>
	/// Serializes a commit command for the id and passes the bytes to GlobalRef.s_ml.Send; nothing
	/// here waits for a reply.
	/// </summary>
	public static void CommitActivity( uint activityId )
	{
		ByteBuffer buffer = new ByteBuffer();
		buffer.FormatCmd_CommitActivity( activityId );
		GlobalRef.s_ml.Send(buffer.ToBytes(), false);
	}
	
	/// <summary>
	/// Does nothing when no singleton exists or it has been destroyed, and in that case cb is never
	/// called.
	/// </summary>
	public static void RewardShow(CallBack cb)
	{
		if(s_Singleton)
		{
			s_Singleton.GainReward(cb);
		}
	}
	
	/// <summary>
	/// Shows the reward object, then after 0.7 seconds of scaled time hides it and calls cb. The
	/// coroutine runs on this component, so disabling or destroying it first leaves the object
	/// visible and cb uncalled.
	/// </summary>
	private void GainReward( CallBack cb)
	{
		m_RewardAni.SetActive(true);
		StartCoroutine(ShowReward(cb));
	}
	
	private IEnumerator ShowReward(CallBack cb)
	{
		yield return new WaitForSeconds(0.7f);
		m_RewardAni.SetActive(false);
		if(cb != null)
		{
			cb();
		}
	}
	/// <summary>
	/// num 0 shows only the "info" child. Any other num shows the sprite, named with sprname's
	/// digits, and the label "x" plus num, so 5 gives "x5".
	/// </summary>
	public void SetRewardInfo(int num , int sprname)
	{
		if(num == 0)
		{
			m_RewardAni.transform.FindChild( "info" ).gameObject.SetActive(true);
			m_RewardAni.transform.FindChild( "spr" ).gameObject.SetActive(false);
			m_RewardAni.transform.FindChild( "num" ).gameObject.SetActive(false);	
		}
		else
		{
			m_RewardAni.transform.FindChild( "info" ).gameObject.SetActive(false);
			m_RewardAni.transform.FindChild( "spr" ).gameObject.SetActive(true);
			m_RewardAni.transform.FindChild( "num" ).gameObject.SetActive(true);	
			m_RewardAni.transform.FindChild("spr").GetComponent<UISprite>().spriteName = sprname.ToString();
			m_RewardAni.transform.FindChild("spr").GetComponent<UISprite>().MakePixelPerfect();
			m_RewardAni.transform.FindChild("num").GetComponent<UILabel>().text = "x" + num.ToString();
		}
	}
	
}
