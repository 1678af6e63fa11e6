/*
 * Controls the DHSD page using a UIActivityPage7Win found under the detail window at mStrObjType.
 * mStrObjType is public, so each instance can set its own path.
 */
using UnityEngine;
				
public class ActivityPageDHSD : MonoBehaviour 
{
	private const int kPage0TaskId = 1001;	
	
	private UIActivityPage7Win mPage0Win;
	
	private bool mRefreshData;
	
	public string mStrObjType = "obj_sclb";
	
	private void Start ()
	{
		Debug.Log("ActivityPage7 Start");		
		UIActivityWin win = GameObject.Find("UIActivityWin").GetComponent<UIActivityWin>();
		
		if ( mPage0Win == null )
		{
			GameObject win0Go = win.gameObject.transform.FindChild("UIActivityDetailWin/" + mStrObjType).gameObject;
			if ( win0Go != null )
			{
				mPage0Win = win0Go.GetComponent<UIActivityPage7Win>();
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
		}
	}
	
	/// <summary>
	/// SetData runs every frame while 8001 is in the server list. When the DHSD refresh flag is
	/// set, this also clears the flag, hides the loading overlay and plays the reward animation
	/// without a callback.
	/// </summary>
	public void Update () 
	{
		//检查数据
		if( Activity.hasActivityTypeData(8001) )
		{
			mPage0Win.SetData();
			mRefreshData = true;
		}

		if( GlobalRef.s_ri.m_bDataReflashDHSD == true ) 
		{
			mPage0Win.SetData();
			GlobalRef.s_ri.m_bDataReflashDHSD = false;
			GlobalRef.SetActive( ELoadingType.LOADING_WAIT , false ) ;
			Activity.RewardShow(null);
		}
	}	
}
