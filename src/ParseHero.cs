/*
 * Decodes hero-related server messages into shared client state. Parse reads the tag in byte 0,
 * and every case reads its fields from offset 4, moving a local index through the buffer in the
 * order the fields were sent. Full hero lists and single new heroes become HeroInfo records. Their
 * skills and attack values are looked up from the hero config and added to
 * GlobalRef.s_ri.m_skillList. Request replies set the static result flags below, then close the
 * wait overlay and stop the WaitMsgTimeout coroutine. Every path returns true, unknown tags
 * included.
 */
using UnityEngine;
using System;

public class ParseHero
{
    public static bool s_bHeroInfoUndate = false;
    public static bool s_bCardEquipUndate = false;
    /// <summary>
    /// Filled by tag 4 only when its status byte is 0; until then the initial values shown here
    /// stand, and a failed reply leaves the previous values in place.
    /// </summary>
    public static uint s_devourCurrentExp = 0;
    public static byte s_devourResultType = 1;
    public static ushort s_devourCurrentLv = 1;
    /// <summary>
    /// Set to true by a successful tag 4 reply, as s_bEvolutionResult is by a successful tag 5
    /// reply; this parser never sets either back to false.
    /// </summary>
    public static bool s_bDevourResult = false;
    public static bool s_bEvolutionResult = false;      //进化结果
    /// <summary>
    /// Overwritten by every tag 17 reply: true for status 0, false for anything else.
    /// </summary>
    public static bool s_UnlockResult = false;
    /// <summary>
    /// Raised by tag 18 only when the hero was newly appended; nothing in this file clears it.
    /// </summary>
    public static bool s_justAddHeroResult = false;     //刚解锁的英雄列表信息
    /// <summary>
    /// Overwritten by each tag 19 reply, true only for status 0.
    /// </summary>
    public static bool s_DevourResult = false;          //吞噬结果
    /// <summary>
    /// Raised by tag 20 when a list entry with the reported hero id was replaced.
    /// </summary>
    public static bool s_updateDervourInfo = false;
    /// <summary>
    /// Overwritten by every tag 13 reply, true only for status 0.
    /// </summary>
    public static bool s_changHeroResult = false;      //切换英雄的结果
    /// <summary>
    /// Set to true by a failed tag 19 reply and never cleared in this file, so it stays set after a
    /// later success.
    /// </summary>
    public static bool s_whetherGroupUpFailed = false;  //是否吞噬升级失败
    /// <summary>
    /// Incremented once for each hero that tag 1 or tag 18 newly appends to m_heroInfoList. It is
    /// never reset here, so it counts additions across all messages.
    /// </summary>
    public static ushort m_heroAddTimeIndex = 0;        //添加英雄的时候，更新添加时间列表

    /// <summary>
    /// Treats a null collection as empty, so the bounds checks below drop out-of-range entries
    /// instead of dereferencing null.
    /// </summary>
    private static int ElementCount(System.Collections.ICollection items)
    {
        return items == null ? 0 : items.Count;
    }

    /// <summary>
    /// cmd_ must hold the tag in byte 0 and must be long enough for every field that tag reads from
    /// offset 4 on; BitConverter throws on a short buffer.
    /// </summary>
    public static bool Parse(byte[] cmd_)
    {
        byte tagMessageType = cmd_[0];
        switch (tagMessageType)
        {
            // 刚登录后第一次收到后台消息
            case 1:
                {
                    // Both lists are emptied first, so after this message they hold only what it
                    // carries.
                    GlobalRef.s_ri.m_heroInfoList.Clear();
                    GlobalRef.s_ri.m_skillList.Clear();
                    // Offset 4 holds a status byte, which is read only to step past it; the 16-bit
                    // hero count follows at offset 5.
                    ushort index = 4;
                    byte ret = cmd_[index++];
                    //英雄数量
                    ushort heroCount = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    Debug.Log("Hero Num: " + heroCount);
                    // Each hero record is heroId, level and skill count as 16-bit values, then one
                    // 16-bit level per skill; a hero with 3 skills takes 6 + 3 × 2 = 12 bytes.
                    for (ushort i = 0; i < heroCount; i++)
                    {
                        HeroInfo heroInfo = new HeroInfo(4);
                        heroInfo.heroId = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        heroInfo.level = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        // The skill levels are read inside the config lookup below. For a hero id
                        // missing from the config their bytes are skipped, which keeps every
                        // following hero aligned.
                        ushort generalSkillCount = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        HeroConf thisHeroConf = new HeroConf();
                        //从配置中获取该英雄的基本信息
                        if (HeroConfigManager.Instance().getHeroConfById(heroInfo.heroId, out thisHeroConf))
                        {
                            for (int generalIndex = 0; generalIndex < generalSkillCount; generalIndex++)
                            {
                                ushort skillLv = BitConverter.ToUInt16(cmd_, index);
                                index += 2;
                                // Skill slots beyond the hero's level array, its skill-id array or
                                // the config's skill list are still read, so the index stays
                                // aligned, but their values are dropped.
                                if (generalIndex >= ElementCount(heroInfo.generalSkillsLv) ||
                                    generalIndex >= ElementCount(heroInfo.generalSkills) ||
                                    generalIndex >= ElementCount(thisHeroConf.allSkillId))
                                {
                                    continue;
                                }
                                heroInfo.generalSkillsLv[generalIndex] = skillLv;
                                // Both branches store the config skill id and add a SkillInfo with
                                // its attack value, so skills at level 0 also enter m_skillList
                                // here, unlike tag 18. An entry is skipped when m_skillList
                                // already holds an equal SkillInfo.
                                if (heroInfo.generalSkillsLv[generalIndex] > 0)
                                {
                                    SkillInfo newSkillInfo = new SkillInfo();
                                    newSkillInfo.heroId = heroInfo.heroId;
                                    newSkillInfo.level = heroInfo.generalSkillsLv[generalIndex];
                                    newSkillInfo.skillId = thisHeroConf.allSkillId[generalIndex];
                                    //这里加载获得该技能的攻击力
                                    heroInfo.generalSkills[generalIndex] = thisHeroConf.allSkillId[generalIndex];
                                    newSkillInfo.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack(newSkillInfo.skillId, newSkillInfo.level);
                                    if (!GlobalRef.s_ri.m_skillList.Contains(newSkillInfo))
                                    {
                                        GlobalRef.s_ri.m_skillList.Add(newSkillInfo);
                                    }
                                }
                                else
                                {
                                    heroInfo.generalSkills[generalIndex] = thisHeroConf.allSkillId[generalIndex];
                                    SkillInfo newSkillInfo = new SkillInfo();
                                    newSkillInfo.heroId = heroInfo.heroId;
                                    newSkillInfo.level = heroInfo.generalSkillsLv[generalIndex];
                                    newSkillInfo.skillId = thisHeroConf.allSkillId[generalIndex];
                                    //这里加载获得该技能的攻击力
                                    heroInfo.generalSkills[generalIndex] = thisHeroConf.allSkillId[generalIndex];
                                    newSkillInfo.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack(newSkillInfo.skillId, newSkillInfo.level);
                                    if (!GlobalRef.s_ri.m_skillList.Contains(newSkillInfo))
                                    {
                                        GlobalRef.s_ri.m_skillList.Add(newSkillInfo);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With 4 skills this steps over 8 bytes.
                            index += (ushort)(generalSkillCount * 2);
                        }

                        // The config is looked up again only to decide whether to refresh
                        // attributes. GetHeroCurrentAtrribute returns values for this level, and
                        // elements 0 to 3 go to wind, earth, water and fire in that order.
                        HeroConf thisHeroConf1 = new HeroConf();
                        //这里重新计算本英雄的五行值
                        if (HeroConfigManager.Instance().getHeroConfById(heroInfo.heroId, out thisHeroConf1))
                        {
                            ushort[] fiveAttribue = GlobalRef.s_ri.GetHeroCurrentAtrribute(heroInfo.level, heroInfo.heroId);
                            heroInfo.eWind = fiveAttribue[0];
                            heroInfo.eEarth = fiveAttribue[1];
                            heroInfo.eWater = fiveAttribue[2];
                            heroInfo.eFire = fiveAttribue[3];
                        }

                        // A hero equal to one already listed is not added again and does not
                        // advance m_heroAddTimeIndex.
                        if (!GlobalRef.s_ri.m_heroInfoList.Contains(heroInfo))
                        {
                            GlobalRef.s_ri.m_heroInfoList.Add(heroInfo);

                            m_heroAddTimeIndex++;
                        }

                    }
                    
                    break;
                }
            //解锁新的英雄
            case 18:
                {
                    // A single hero record here uses narrower fields than tag 1: heroId and skill
                    // count are 16-bit, but level and each skill level are one byte. A hero with 2
                    // skills takes 2 + 1 + 2 + 2 = 7 bytes.
                    ushort index = 4;
                    
                    HeroInfo heroInfo = new HeroInfo(4);
                    heroInfo.heroId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    heroInfo.level = cmd_[index]; index++;
                    ushort generalSkillCount = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    HeroConf thisHeroConf = new HeroConf();
                    //从配置中获取该英雄的基本信息
                    if (HeroConfigManager.Instance().getHeroConfById(heroInfo.heroId, out thisHeroConf))
                    {
                        for (int generalIndex = 0; generalIndex < generalSkillCount; generalIndex++)
                        {
                            byte skillLv = cmd_[index]; index++;
                            // Out-of-range slots are read and discarded, as in tag 1.
                            if (generalIndex >= ElementCount(heroInfo.generalSkillsLv) ||
                                generalIndex >= ElementCount(heroInfo.generalSkills) ||
                                generalIndex >= ElementCount(thisHeroConf.allSkillId))
                            {
                                continue;
                            }
                            heroInfo.generalSkillsLv[generalIndex] = skillLv;
                            // Only skills above level 0 become SkillInfo entries; a slot at level
                            // 0 just receives its config skill id.
                            if (heroInfo.generalSkillsLv[generalIndex] > 0)
                            {
                                SkillInfo newSkillInfo = new SkillInfo();
                                newSkillInfo.heroId = heroInfo.heroId;
                                newSkillInfo.level = heroInfo.generalSkillsLv[generalIndex];
                                newSkillInfo.skillId = thisHeroConf.allSkillId[generalIndex];

                                //这里加载获得该技能的攻击力
                                newSkillInfo.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack(newSkillInfo.skillId, newSkillInfo.level);
                                if (!GlobalRef.s_ri.m_skillList.Contains(newSkillInfo))
                                {
                                    GlobalRef.s_ri.m_skillList.Add(newSkillInfo);
                                }
                                heroInfo.generalSkills[generalIndex] = newSkillInfo.skillId;
                            }
                            else
                            {
                                heroInfo.generalSkills[generalIndex] = thisHeroConf.allSkillId[generalIndex];
                            }
                        }
                    }
                    // Attributes are refreshed only when the hero id exists in the config;
                    // otherwise they keep their initial values.
                    HeroConf thisHeroConf1 = new HeroConf();
                    //这里重新计算本英雄的五行值
                    if (HeroConfigManager.Instance().getHeroConfById(heroInfo.heroId, out thisHeroConf1))
                    {
                        ushort[] fiveAttribue = GlobalRef.s_ri.GetHeroCurrentAtrribute(heroInfo.level, heroInfo.heroId);
                        heroInfo.eWind = fiveAttribue[0];
                        heroInfo.eEarth = fiveAttribue[1];
                        heroInfo.eWater = fiveAttribue[2];
                        heroInfo.eFire = fiveAttribue[3];
                    }
                    // s_justAddHeroResult is raised only when the hero was actually appended.
                    if (!GlobalRef.s_ri.m_heroInfoList.Contains(heroInfo))
                    {
                        GlobalRef.s_ri.m_heroInfoList.Add(heroInfo);
                        s_justAddHeroResult = true;
                        m_heroAddTimeIndex++;
                    }
                    
                    break;
                }
            //解锁新英雄回复
            case 17:
                {
                    // Only the status byte at offset 4 is read; 0 means success.
                    ushort index = 4;
                    byte ret = cmd_[index++];
                    if (ret == 0)
                    {
                        s_UnlockResult = true;
                    }
                    else
                    {
                        s_UnlockResult = false;
                    }
                    // The overlay is closed and the timeout coroutine stopped for success and
                    // failure alike.
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            //吞噬英雄回复
            case 19:
                {
                    // On failure two flags change, s_DevourResult to false and
                    // s_whetherGroupUpFailed to true; on success only the first changes.
                    ushort index = 4;
                    byte ret = cmd_[index++];
                    if (ret == 0)
                    {
                        s_DevourResult = true;
                    }
                    else
                    {
                        s_DevourResult = false;
                        //吞噬升级失败
                        s_whetherGroupUpFailed = true;
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            //服务器更新吞噬等级
            case 20:
                {
                    // Carries heroId and the new level as two 16-bit values. A hero id that
                    // GetHeroInfoById does not find leaves the list unchanged and raises no flag.
                    ushort index = 4;
                    ushort heroid = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    ushort currenLevel = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    HeroInfo heroinfo = new HeroInfo();
                    if (GlobalRef.s_ri.GetHeroInfoById(heroid, ref heroinfo))
                    {
                        heroinfo.level = currenLevel;
                        ushort[] fiveAttribue = GlobalRef.s_ri.GetHeroCurrentAtrribute(currenLevel, heroid);
                        heroinfo.eWind = fiveAttribue[0];
                        heroinfo.eEarth = fiveAttribue[1];
                        heroinfo.eWater = fiveAttribue[2];
                        heroinfo.eFire = fiveAttribue[3];
                        // Every slot with the same hero id is overwritten, not just the first, and
                        // each match raises s_updateDervourInfo.
                        for (int i = 0; i < GlobalRef.s_ri.m_heroInfoList.Count; i++)
                        {
                            if (GlobalRef.s_ri.m_heroInfoList[i].heroId == heroinfo.heroId)
                            {
                                GlobalRef.s_ri.m_heroInfoList[i] = heroinfo;
                                s_updateDervourInfo = true;
                            }
                        }
                    }
                    break;
                }
            //服务器更新技能等级
            case 8:
                {
                    // Tags 8, 9 and 16 are consumed with no effect, so they do not reach the
                    // unknown-tag log.
                    break;
                }
            //服务器更新卡片装备
            case 9:
                {
                    break;
                }
            //服务器更新分享
            case 16:
                {
                    break;
                }
            //切换英雄
            case 13:
                {
                    ushort index = 4;
                    // A failure is only logged; both outcomes close the overlay.
                    byte ret = cmd_[index++];
                    if (ret == 0)
                    {
                        s_changHeroResult = true;
                    }
                    else
                    {
                        s_changHeroResult = false;
                        Debug.Log("切换英雄失败！");
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case 4:
                {
                    // Devour reply, laid out as ParseSkill 5: state, result type, exp, level.
                    ushort index = 4;
                    // On status 0 the result type byte follows at offset 5, a 32-bit exp at offset
                    // 6 and a 16-bit level at offset 10. On any other status nothing more is read,
                    // and the three devour fields keep their previous values.
                    byte ret = cmd_[index++];
                    if (ret == 0)
                    {
                        s_bDevourResult = true;
                        s_devourResultType = cmd_[index++];
                        s_devourCurrentExp = BitConverter.ToUInt32(cmd_, index);
                        index += 4;
                        s_devourCurrentLv = BitConverter.ToUInt16(cmd_, index);
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            //服务器更新进化
            case 5:
                {
                    ushort index = 4;
                    // s_bEvolutionResult only ever turns true here. The quality byte after the
                    // status is read whatever the status is.
                    byte ret = cmd_[index++];
                    if (ret == 0)
                    {
                        s_bEvolutionResult = true;
                    }

                    byte Quality = cmd_[index++];
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            default:
                {
                    // Unknown tags are logged and still return true, so callers cannot tell them
                    // apart from handled ones by the return value.
                    Debug.Log("Get unknown hero param: " + tagMessageType);
                    break;
                }
        }
        return true;
    }
}
