/*
 * Controls the DLYL page. Start opens the UIActivityPage1Win nested at mStrObjType, Hide and Show
 * toggle that window's parent, and Update refreshes the page from Activity's DLYL info.
 */
using UnityEngine;
				
public class ActivityPageDLYL : MonoBehaviour 
{
	private const int kItemHeight = 240;
	
	private UIActivityPage1Win mPage1Win;
	
	private bool mRefreshData;
	
	public string mStrObjType = "obj_dlyl/obj_dlyl";
	private void Start ()
	{
		Debug.Log("ActivityPage1 Start");		
		UIActivityWin win = GameObject.Find("UIActivityWin").GetComponent<UIActivityWin>();
		
		if ( mPage1Win == null )
		{
			mPage1Win = win.transform.FindChild("UIActivityDetailWin/" + mStrObjType).GetComponent<UIActivityPage1Win>();
			mPage1Win.Open( null , null);
		}
		
		mRefreshData = false;
	}
	
	/// <summary>
	/// The button's name must be a numeric task id, or uint.Parse throws. The id is committed to
	/// the server, and the reward animation is set to show only its "info" child.
	/// </summary>
	private void OnToDLYLBtn( GameObject go )
	{		
		if( go.name  != null )
		{
			Debug.Log( go.name );
			uint id = uint.Parse( go.name );
			Activity.CommitActivity( id );
    	    Activity.Singleton.SetRewardInfo(0,0);
		}
	}
	
	private void OnDestroy()
	{
		
	}
	
	public void Hide()
	{
		if ( mPage1Win != null )
		{
			mPage1Win.transform.parent.gameObject.SetActive(false);
		}
	}
	
	public void Show()
	{
		if ( mPage1Win != null )
		{
			mPage1Win.transform.parent.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// The first refresh happens once, gated by mRefreshData. Later refreshes come only when the
	/// server sets the DLYL flag, which also hides the loading overlay and plays the reward
	/// animation.
	/// </summary>
	public void Update () 
	{
		if( Activity.hasActivityTypeData(2001) && !mRefreshData)
		{
			mPage1Win.Refresh( Activity.Singleton.getDLYLInfo() , Activity.EStateActivity.SA_DLYL );
			mRefreshData = true;
		}
		if (GlobalRef.s_ri.m_bDataReflashDLYL == true)
		{
			mPage1Win.Refresh( Activity.Singleton.getDLYLInfo() , Activity.EStateActivity.SA_DLYL );
			GlobalRef.s_ri.m_bDataReflashDLYL = false;
			GlobalRef.SetActive( ELoadingType.LOADING_WAIT , false ) ;
			Activity.RewardShow(null);
		}
	}
	
	private bool hasFreshItem()
	{		
		return false;
	}
}
