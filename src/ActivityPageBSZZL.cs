/*
 * Controls the ZZL activity page. Start finds the UIActivityPage6Win at mStrObjType under the
 * detail window and opens it, Activity.ChangeState calls Hide and Show, and Update polls the
 * server data every frame.
 */
using UnityEngine;
				
public class ActivityPageBSZZL : MonoBehaviour 
{
	private const int kPage0TaskId = 1001;	
	
	private UIActivityPage6Win mPage0Win;
	
	private bool mRefreshData;
	
	public string mStrObjType = "obj_bszzl";
	
	private void Start ()
	{
		Debug.Log("ActivityPage 6 Start");		
		UIActivityWin win = GameObject.Find("UIActivityWin").GetComponent<UIActivityWin>();
		
		if ( mPage0Win == null )
		{
			GameObject win0Go = win.gameObject.transform.FindChild("UIActivityDetailWin/" + mStrObjType).gameObject;
			if ( win0Go != null )
			{
				mPage0Win = win0Go.GetComponent<UIActivityPage6Win>();
				mPage0Win.Open(null , null );
			}
		}		
			
		mRefreshData = false;
	}
	
	private void OnDestroy()
	{
		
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
			mPage0Win.ResetSpr();
		}
	}
	
	/// <summary>
	/// SetData runs every frame while 7001 is in the server list. When the BSZZL refresh flag is
	/// set, the entry's reward type and count go to the page and to the reward animation, and the
	/// flag is cleared even when no entry was found.
	/// </summary>
	public void Update () 
	{
		//检查数据
		if( Activity.hasActivityTypeData(7001) )
		{
			mPage0Win.SetData();
		}

		if( GlobalRef.s_ri.m_bDataReflashFlagBSZZL == true ) 
		{
			if( Activity.s_Singleton.activityInfoDic.ContainsKey( 7001 ) == true )
			{
				// Skipped if 7001 is configured but absent from the server list.
				ClientActivityInfo info = GlobalRef.s_ri.m_ActivityInfoList.Find(p=>p.activityId == 7001);
				if ( info != null )
				{
					ushort reward = info.getType;
					mPage0Win.SetResult( reward , info.getNum);
					Activity.s_Singleton.SetRewardInfo(info.getNum , reward);
				}
			}
			GlobalRef.s_ri.m_bDataReflashFlagBSZZL = false;
		}
	}	
}
