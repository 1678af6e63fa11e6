/*
 * Decodes skill replies from the server. Parse takes the sub-command from byte 0 and its fields
 * from byte 4 on, then records the result in this class's static fields and in the shared list
 * GlobalRef.s_ri.m_skillList. The bool flags are only ever set to true here, except
 * s_UnlockSkillResult and s_skillDevoursResult, which a failure sets to false. Replies with a
 * status byte pass a nonzero status to MainLogic.NetErrCode and hide the loading wait. Replies 9
 * and 11 have no status byte and leave the wait running.
 */
using UnityEngine;
using System;

public class ParseSkill
{
	/// <summary>
	/// Latest skill-growth result from reply 5. The initial values stand until a successful reply
	/// overwrites them, and a failed reply leaves them as they were.
	/// </summary>
	public static byte s_devourResultType = 1;
	public static uint s_devourCurrentExp;
	public static ushort s_devourCurrentLv = 1;
	public static bool s_bDevourResult = false;
	public static bool s_bSkillUpdate = false;
	public static bool s_bChangeSkill = false;
	public static bool s_sellSucess = false;
	public static bool s_UnlockSkillResult = false;
	public static bool s_AddLockSkillResult = false;
	public static bool s_skillDevoursResult = false;
	public static bool s_updateSkillInfo = false;
	public static bool s_skillLvGrowFailed = false;
	public ParseSkill()
	{
	}

	public static bool Parse(byte[] cmd_)
	{
		byte param_ = cmd_[0];
		switch(param_)
		{
		// Replies 1 and 2, like 3 and 4 below, read no payload and leave the loading wait
		// untouched.
		case 1:
		case 2:
			break;
		case 8://request  unlock skill
			{
				int nOffset = 4;
				byte state_ = cmd_[nOffset++];
				if(state_ == 0)
				{	
					s_UnlockSkillResult = true;
				}
				else
				{
					s_UnlockSkillResult = false;
					MainLogic.NetErrCode(param_, state_);
				}
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
				
			}
			break;
		case 9://Add lock skill from Lottery
			{
				int nOffset=4;
				// No status byte here: hero id, skill id and level follow as 16-bit values from
				// offset 4. s_AddLockSkillResult is set whatever they contain.
				ushort heroID_=BitConverter.ToUInt16(cmd_,nOffset);
				nOffset+=GlobalRef.WORD_LEN;
				ushort skillID_=BitConverter.ToUInt16(cmd_,nOffset);
				nOffset+=GlobalRef.WORD_LEN;
				ushort skillValue_=BitConverter.ToUInt16(cmd_,nOffset);
				nOffset+=GlobalRef.WORD_LEN;
				SkillInfo skillInfo_ = new SkillInfo();
			
				skillInfo_.heroId=heroID_;
				skillInfo_.level=skillValue_;
				skillInfo_.skillId=skillID_;
				skillInfo_.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack(skillID_,skillValue_);
				foreach(SkillInfo info in GlobalRef.s_ri.m_skillList)
				{
					if(info.heroId == heroID_ && info.skillId == skillID_)
					{
						GlobalRef.s_ri.m_skillList.Remove(info);
						// Only the first entry for this hero and skill is removed. The break is
						// needed because removing from the list inside foreach would make the next
						// iteration throw InvalidOperationException.
						break;
					}
				}
				if(!GlobalRef.s_ri.m_skillList.Contains(skillInfo_))
				{
					GlobalRef.s_ri.m_skillList.Add(skillInfo_);
				}
				HeroInfo info_ = new HeroInfo();
				// The level is also written into the hero's generalSkillsLv, in every slot whose
				// skill id matches. If the hero is not found, only the skill list changes.
				if(GlobalRef.s_ri.GetHeroInfoById(heroID_,ref info_))
				{
					for(int i=0;i<info_.generalSkills.Length;i++)
					{
						if(info_.generalSkills[i] == skillID_)
						{
							info_.generalSkillsLv[i] = skillValue_;
						}
					}
				}
				s_AddLockSkillResult = true;
			}break;
		case 10://request skill grow
		{
				int nOffset = 4;
				byte state_ = cmd_[nOffset++];
				if(state_ == 0)
				{	
					s_skillDevoursResult = true;
				}
				else
				{
					s_skillDevoursResult = false;
					// s_skillLvGrowFailed is set only here, and a later success does not clear it.
					s_skillLvGrowFailed= true;
					MainLogic.NetErrCode(param_, state_);
				}
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");		
			break;
			}
		case 11://update  skill  
			{
				int nOffset=4;
				ushort heroID_=BitConverter.ToUInt16(cmd_,nOffset);
				nOffset+=GlobalRef.WORD_LEN;
				ushort skillID_=BitConverter.ToUInt16(cmd_,nOffset);
				nOffset+=GlobalRef.WORD_LEN;
				// Unlike reply 9, the level here is a single byte rather than 16 bits.
				ushort skillValue_=cmd_[nOffset++];
				SkillInfo skillInfo_ = new SkillInfo();
			
				skillInfo_.heroId=heroID_;
				skillInfo_.level=skillValue_;
				skillInfo_.skillId=skillID_;
				skillInfo_.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack(skillID_,skillValue_);
				for(int i=0;i<GlobalRef.s_ri.m_skillList.Count;i++)
				{
					// The match is on hero and skill id, so every entry of this hero with this id
					// is replaced. If none matches, nothing is added and no flag is set.
					if(GlobalRef.s_ri.m_skillList[i].heroId == skillInfo_.heroId && GlobalRef.s_ri.m_skillList[i].skillId == skillInfo_.skillId)
					{
						GlobalRef.s_ri.m_skillList[i]=skillInfo_;
						HeroInfo info_ = new HeroInfo();
						if(GlobalRef.s_ri.GetHeroInfoById(heroID_,ref info_))
						{
							for(int j=0;j<info_.generalSkills.Length;j++)
							{
								if(info_.generalSkills[j] == skillID_)
								{
									info_.generalSkillsLv[j] = skillValue_;
								}
							}
						}
						s_updateSkillInfo=true;
						s_bSkillUpdate = true;
					}
				}
			}break;
		case 3:		// Skill upgrade response
			break;
		case 4:		// Skill learn response
			break;
		case 5:		// Skill growth response
			{					
				int nOffset = 4;
				byte nState = cmd_[nOffset++];
				
				if(nState == 0)
				{
					s_bDevourResult = true;
					s_devourResultType = cmd_[nOffset++];
					// Layout after the status: result type byte, 32-bit experience, 16-bit level.
					s_devourCurrentExp = BitConverter.ToUInt32(cmd_, nOffset);
					nOffset += GlobalRef.INT_LEN;
					s_devourCurrentLv = BitConverter.ToUInt16(cmd_, nOffset);
					nOffset += GlobalRef.WORD_LEN;
				}
				else
				{
					MainLogic.NetErrCode(param_, nState);
				}
										
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			}
			break;
		case 6:		// Sell response
			{
				int nOffset = 4;
				byte nState = cmd_[nOffset++];
				
				if(nState == 0)
				{
					s_sellSucess = true;
				}
				else if(nState == 1)
				{
					// Any nonzero status, 1 or otherwise, goes to NetErrCode in the same way.
					MainLogic.NetErrCode(param_, nState);
				}
				else
				{
					MainLogic.NetErrCode(param_, nState);
				}
					
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			}
			break;
		case 7:		// Lead response
			{
				int nOffset = 4;
				byte nState = cmd_[nOffset++];
				
				if(nState == 0)
				{
					s_bChangeSkill = true;
					GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
				}
				else if(nState == 1)
				{
					MainLogic.NetErrCode(param_, nState);
				}
				else
				{
					MainLogic.NetErrCode(param_, nState);
				}
					
				GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			}
			break;
			
		default:
			Debug.Log("Get unknown Task param: " + param_);
			break;
		}
		return true;
	}
}
