/*
 * Controls the SCLB page. It fills reward slots from config 1001 and points its button either at
 * claiming the reward or at the shop, depending on the server entry for 1001.
 */
using UnityEngine;
using System;
using System.Linq;
				
public class ActivityPageSCLB : MonoBehaviour 
{
	private const int kPage0TaskId = 1001;	
	
	private UIActivityPage0Win mPage0Win;
	
	private bool mRefreshData;
	
	public string mStrObjType = "obj_sclb";
	
	private void Start ()
	{
		Debug.Log("ActivityPage0 Start");		
		UIActivityWin win = GameObject.Find("UIActivityWin").GetComponent<UIActivityWin>();
		
		if ( mPage0Win == null )
		{
			mPage0Win = win.transform.FindChild("UIActivityDetailWin/" + mStrObjType).GetComponent<UIActivityPage0Win>();
			mPage0Win.Open(null , null );
		}		
		
		mRefreshData = false;
	}
	
	private void OnDestroy()
	{
		
	}
	
	
	private void OnToShopBtn( GameObject go )
	{
		Debug.Log("进行充值");
		Activity.Singleton.OnShopLevel();
	}
	
	/// <summary>
	/// The click handler is cleared first so the claim is sent only once, then task 1001 is
	/// committed.
	/// </summary>
	private void OnToGetBtn( GameObject go )
	{
		mPage0Win.SetClickEvent(null , false );
		Activity.CommitActivity( kPage0TaskId );
	}
	
	public void Hide()
	{
		if ( mPage0Win != null )
		{
			mPage0Win.gameObject.SetActive(false);
		}
	}
	
	public void Show()
	{
		if ( mPage0Win != null )
		{
			mPage0Win.gameObject.SetActive(true);
		}
	}
	
	public void Update () 
	{
		//检查数据
		if( Activity.hasActivityTypeData(kPage0TaskId) )
		{
			Refresh();
			mRefreshData = true;
		}
	}

	/// <summary>
	/// Update calls this every frame while 1001 is in the server list. The entry is removed after
	/// its flag is copied, so hasActivityTypeData(1001) turns false and refreshing stops. Flag 1
	/// enables claiming and other flags lead to the shop; an entry with flag 3 stays in the list
	/// and nothing changes.
	/// </summary>
	private void Refresh()
	{
		ActivityConf conf = ActivityConfigManager.Instance().activityDic[kPage0TaskId];
		int rewardCount = conf.rewardType.Count();

		if ( rewardCount > 0 )
		{
			int id = Activity.getListIdByActivityId( conf.id );
			if ( id < 0 )
			{
				mPage0Win.SetClickEvent(OnToShopBtn , true );
				return;
			}
			ClientActivityInfo info = new ClientActivityInfo();
			var temp = GlobalRef.s_ri.m_ActivityInfoList[id];
			if (temp.flag == 3)
			{
				return;
			}

			if (temp != null)
			{
				info.active = temp.active;
				info.reachedNum = temp.reachedNum;
				info.flag = temp.flag;
				GlobalRef.s_ri.m_ActivityInfoList.Remove(temp);
			}


			for( int i = 0 ; i < rewardCount ; i ++ )
			{
				mPage0Win.SetRewardByIndex( i , ""+conf.rewardType[i] , conf.rewardValue[i] );
			}
			if ( info.flag == 1)
			{
				mPage0Win.SetClickEvent(OnToGetBtn , false );
			}
			else
			{
				mPage0Win.SetClickEvent(OnToShopBtn , true );
			}
		}
		else
		{
			mPage0Win.SetClickEvent(OnToShopBtn , true );
		}
	}
}
