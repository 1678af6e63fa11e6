/*
 * Decodes shop replies from the server. Parse takes the sub-command from byte 0, reads that
 * reply's fields from byte 4 on, and writes the outcome into the shared player record
 * GlobalRef.s_ri, into s_BuyPowerRet, or to the scene's Shop component. Most replies then hide the
 * LOADING_WAIT indicator and stop the WaitMsgTimeout coroutine; replies 1, 2 and 8 leave both
 * running. Unknown sub-commands are only logged, and every branch that completes returns true.
 */
using UnityEngine;
using System;

public class ParseShop
{
    public ParseShop()
    {
    }
	
	/// <summary>
	/// Latest power purchase outcome: 0 before any reply, 1 after success, 2 after failure. Nothing
	/// in this class sets it back to 0, so it keeps the last outcome.
	/// </summary>
	public static byte s_BuyPowerRet = 0;
	
	/// <summary>
	/// BitConverter reads multi-byte fields in the machine's byte order, and no branch reads bytes
	/// 1 to 3. A packet shorter than the offsets a branch reads throws instead of returning false.
	/// </summary>
	public static bool Parse(byte[] cmd_)
	{
		byte param_ = cmd_[0];
		switch(param_)
		{
		case 1:
			{
				int nOffset = 4;
				byte state_ = cmd_[nOffset++];
				
				if (0 == state_)
				{
					Debug.Log("Expend friend limit ok!");
				}
				else
				{
					Debug.Log("Expend friend limit error, code:" + state_);
					MainLogic.NetErrCode(param_, state_);
				}
				break;
			}
		case 2:
			{
				int nOffset = 4;
				byte state_ = cmd_[nOffset++];
				
				if (0 == state_)
				{
					// The new card cap is the 16-bit value right after the status byte, at offset
					// 5. On failure the cap is left unchanged.
					GlobalRef.s_ri.m_cardMaxNum = BitConverter.ToUInt16(cmd_, nOffset);
					Debug.Log("Expend card limit ok!");
				}
				else
				{
					Debug.Log("Expend card limit error, code:" + state_);
					MainLogic.NetErrCode(param_, state_);
				}
				break;
			}
		case 3:
			{
				int nOffset = 4;
				byte nState = cmd_[nOffset++];		// 0 success, 1 fail

				if(nState == 0)
				{
					// Layout: status at 4, lottery type at 5, then a 16-bit count and that many
					// 16-bit entries. The list is cleared first, so a count of 0 leaves it empty,
					// while a failure keeps the previous list.
					GlobalRef.s_ri.m_lotteryType = cmd_[nOffset++];		// lottery type
					GlobalRef.s_ri.m_lotteryList.Clear();
					ushort nType = 0;
					ushort nCount = BitConverter.ToUInt16(cmd_, nOffset);
					nOffset += GlobalRef.WORD_LEN;
					for(ushort i=0; i<nCount; i++)
					{
						nType = BitConverter.ToUInt16(cmd_, nOffset);
						nOffset += GlobalRef.WORD_LEN;
						GlobalRef.s_ri.m_lotteryList.Add(nType);
					}
					// Decoding matches reply 5 exactly; only this flag differs, false here and
					// true there.
					GlobalRef.s_ri.m_bChooseSkill = false;
				}
				else
				{
					Debug.Log("Lottery Result.....Error" + nState);
				}
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");		
			}
			break;
		case 4:
			{
				int nOffset = 4;
				byte nDealRet = cmd_[nOffset];
				
				Debug.Log("Deal ret: " + nDealRet);
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");		
				
				GameObject goELS = GameObject.Find("ActionLogic").gameObject;
				break;
			}
		case 5:
			{
				int nOffset = 4;
				byte nState = cmd_[nOffset++];		// 0 success, 1 fail
				
				if(nState == 0)
				{
					GlobalRef.s_ri.m_lotteryType = cmd_[nOffset++];		// lottery type
					GlobalRef.s_ri.m_lotteryList.Clear();
					ushort nType = 0;
					ushort nCount = BitConverter.ToUInt16(cmd_, nOffset);
					nOffset += GlobalRef.WORD_LEN;
					for(ushort i=0; i<nCount; i++)
					{
						nType = BitConverter.ToUInt16(cmd_, nOffset);
						nOffset += GlobalRef.WORD_LEN;	
						GlobalRef.s_ri.m_lotteryList.Add(nType);		
					}
					GlobalRef.s_ri.m_bChooseSkill = true;
				}
				else
				{
					Debug.Log("Lottery Result.....Error" + nState);
				}
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");		
			}
			break;
		case 6:
			{
				int nOffset = 4;
				byte nState = cmd_[nOffset];
				// Shop is looked up in the scene on every reply. With no Shop present a success is
				// still logged, but a failure gives no log and no UI call.
				Shop sp = UnityEngine.Object.FindObjectOfType(typeof(Shop))as Shop;
				if(0 == nState)
				{
					if(sp)
					{
						sp.ShowBuyGoldOk(true);
						
					}
					Debug.Log("Buy Gold Succeed ");
				}
				else 
					if(sp)
				{
					sp.ShowBuyGoldOk(false);
					Debug.Log("Buy Gold Fail ");
				}		
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");		
			}
			break;
		case 7:
			{
				int nOffset = 4;
				byte nState = cmd_[nOffset];
				if(0 == nState)
				{
					s_BuyPowerRet = 1;
					Debug.Log("Buy Power Succeed ");
				}
				else
				{
					s_BuyPowerRet = 2;
					Debug.Log("Buy Power Fail ");
				}
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");		
			}
			break;
		case 8:
			{
				int nOffset = 4;
				byte state_ = cmd_[nOffset++];
				if(state_ == 0)
				{
					GlobalRef.s_ri.m_luckySuccess = true;
					// Hero ids are appended without clearing m_luckyHeroId, so ids from earlier
					// replies stay in the list.
					ushort count_ = BitConverter.ToUInt16(cmd_,nOffset);
					nOffset+= GlobalRef.WORD_LEN;
					for(int i=0;i<count_;++i)
					{
						ushort id_ = BitConverter.ToUInt16(cmd_,nOffset);
						nOffset+= GlobalRef.WORD_LEN;
						GlobalRef.s_ri.m_luckyHeroId.Add(id_);
					}
					Debug.Log("chou jian cheng gong");
				}
				else
				{
					Debug.Log(" chou jian Fail");
				}
			}
			break;
		case 9://VIP request gm buy 
			{
				int nOffset = 4;
				byte state_ = cmd_[nOffset++];
				// The VIP type byte at offset 5 is read even on failure, where it is ignored and
				// the type is reset to 0.
				byte typeVip_ = cmd_[nOffset++];
				if(state_ == 0)
				{
					GlobalRef.s_ri.m_myBase.m_typeVIP = typeVip_;
				}
				else
				{
					GlobalRef.s_ri.m_myBase.m_typeVIP = 0; 
				}
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
			}
			case 10:
			{
				int nOffset = 4;
			    byte num_=cmd_[nOffset++];// hold  stamina
			    byte num1_=cmd_[nOffset++]; // Buy  stamina
			    byte state_ = cmd_[nOffset++];
			    uint timeVip_=BitConverter.ToUInt32(cmd_,nOffset);
				nOffset+=4;
				// Remaining time under 60 counts as expired. 45 becomes 0 and takes the reset
				// branch, while 3600 with a nonzero VIP type is stored along with both stamina
				// counts and the daily-gold flag.
				if(timeVip_ <=59)
				{
					timeVip_=0;
				}
				if(timeVip_ == 0 )
				{
					GlobalRef.s_ri.m_outTimeVIP=true;
					GlobalRef.s_ri.m_becomeVIP=false;
					
					GlobalRef.s_ri.m_VIPRemainingTime =0;
					GlobalRef.s_ri.m_holdStaminaCount =0;
					GlobalRef.s_ri.m_buyStaminaCount=0;
					GlobalRef.s_ri.m_isGetDailyGold=0;
					GlobalRef.s_ri.m_myBase.m_typeVIP = 0; 
				}
				else if(GlobalRef.s_ri.m_myBase.m_typeVIP != 0)
				{
					GlobalRef.s_ri.m_outTimeVIP=false;
					GlobalRef.s_ri.m_becomeVIP=true;
					
					GlobalRef.s_ri.m_VIPRemainingTime=timeVip_;
					GlobalRef.s_ri.m_buyStaminaCount=num1_;
					GlobalRef.s_ri.m_holdStaminaCount=num_;
					GlobalRef.s_ri.m_isGetDailyGold=state_;					
				}
				else
				{
					// Time remains but the player has no VIP type, so the state is reset exactly
					// as for expiry.
					GlobalRef.s_ri.m_outTimeVIP=true;
					GlobalRef.s_ri.m_becomeVIP=false;
					GlobalRef.s_ri.m_VIPRemainingTime =0;
					GlobalRef.s_ri.m_holdStaminaCount =0;
					GlobalRef.s_ri.m_buyStaminaCount=0;
					GlobalRef.s_ri.m_isGetDailyGold=0;
					GlobalRef.s_ri.m_myBase.m_typeVIP = 0;
				}
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			
			break;
			}
			case 11://vip get money
			{
				int nOffset =4;
				byte state_=cmd_[nOffset++];
				if(state_ ==0)//sucess
				{
					// Success sets to 1 the same daily-gold field that reply 10 copies from the
					// server.
					GlobalRef.s_ri.m_isGetDailyGold=1;	
					GlobalRef.s_ri.m_GetVipMoney=true;
				}
				else
				{//faild
					Debug.Log("vip  Get money failed");
				}
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
			}
		default:
			Debug.Log("Get unknown shop param: " + param_);
			break;
		}
		return true;
	}
}
