/*
 * Decodes athletic-mode server replies. Byte 0 picks the sub-command, and fields are read from
 * offset 4 onward with BitConverter in host byte order. Results go into the shared GlobalRef.s_ri
 * state. The list reply replaces the stored unlock value, times count and opponent list. The
 * challenge reply stores opponent stats, then calls Test on an existing m_objInstance or loads the
 * Fight scene. Each read moves a running position forward by its size, so fields must be read in
 * wire order.
 */
using UnityEngine;
using System;

public class ParseAthletic
{
    /// <summary>
    /// Returns true for known and unknown sub-commands alike. A buffer shorter than a read needs
    /// makes BitConverter throw out of the method.
    /// </summary>
    public static bool Parse(byte[] cmd)
    {
        byte subCmd = cmd[0];
        switch (subCmd)
        {
            case (byte)DATA.athletic.SUBCMD_LIST:
                {
                    // Bytes 1 to 3 are not read. The result code sits at offset 4 and the payload
                    // starts at offset 5.
                    int position = 4;
                    byte ret = cmd[position++];
                    if (ret == 0)
                    {
                        GlobalRef.s_ri.UnlockAthletic = BitConverter.ToUInt16(cmd, position);
                        position += sizeof(ushort);
                        ushort athleticTimes = BitConverter.ToUInt16(cmd, position);
                        position += sizeof(ushort);
                        GlobalRef.s_ri.AthleticTimes = athleticTimes;
                        // The list is cleared only on success, so a failed reply leaves the
                        // previous list in place.
                        GlobalRef.s_ri.AthleticInfoList.Clear();
                        ushort listSize = BitConverter.ToUInt16(cmd, position);
                        position += sizeof(ushort);
                        // Each record is charID (8 bytes), a 2-byte name length with that many
                        // UTF-8 bytes, headIcon (2), score (4), wins (4), losses (4) and
                        // maxInstanceNum (4). The name makes records vary in size.
                        AthleticInfo info;
                        for (ushort i = 0; i < listSize; i++)
                        {
                            info = new AthleticInfo();
                            info.charID = BitConverter.ToUInt64(cmd, position);
                            position += sizeof(ulong);
                            ushort nameLen = BitConverter.ToUInt16(cmd, position);
                            position += sizeof(ushort);
                            info.name = nameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd, position, nameLen) : string.Empty;
                            position += nameLen;
                            info.headIcon = BitConverter.ToUInt16(cmd, position);
                            position += sizeof(ushort);
                            info.score = BitConverter.ToUInt32(cmd, position);
                            position += sizeof(uint);
                            uint winTimes = BitConverter.ToUInt32(cmd, position);
                            position += sizeof(uint);
                            uint loseTimes = BitConverter.ToUInt32(cmd, position);
                            position += sizeof(uint);
                            // Win rate is a truncated whole percent. 3 wins and 1 loss give 300 /
                            // 4 = 75, and 2 and 1 give 200 / 3 = 66. Zero games give 0, which
                            // avoids dividing by zero.
                            if (loseTimes + winTimes == 0)
                                info.persend = 0;
                            else
                                info.persend = (int)(winTimes * 100 / (loseTimes + winTimes));

                            info.maxInstanceNum = BitConverter.ToUInt32(cmd, position);
                            position += sizeof(uint);

                            GlobalRef.s_ri.AthleticInfoList.Add(info);
                        }
                    }
                    else
                    {
                        Debug.LogError("AthleticList Error: " + ret);
                    }
                    break;
                }
            case (byte)DATA.athletic.SUBCMD_CHALLENGE:
                {
                    int position = 4;
                    byte ret = cmd[position++];
                    if (ret == 0)
                    {
                        // Fight type, opponent score and opponent level are all stored in s_ri
                        // before the branch below, whichever path it takes.
                        GlobalRef.s_ri.m_currentFightType = (byte)DATA.MapTypeCode.ThreeRoleMatch;
                        GlobalRef.s_ri.m_oppMaxInstanceScore = (int)BitConverter.ToUInt32(cmd, position);
                        position += sizeof(uint);
                        GlobalRef.s_ri.m_oppHeroLevel = BitConverter.ToInt16(cmd, position);
                        position += sizeof(short);
						Debug.LogError("oppMaxInstanceScore =" + GlobalRef.s_ri.m_oppMaxInstanceScore + "oppHeroLevel = " +GlobalRef.s_ri.m_oppHeroLevel );
                        if(GlobalRef.s_ri.m_objInstance != null)
                        {
		                    GlobalRef.s_ri.m_objInstance.Test();
                        }
                        else
                        {
                            GlobalRef.LoadSceneLevel("Fight");
                        }
                    }
                    else
                    {
                        Debug.LogError("AthleticList Error: " + ret);
                    }
                    break;
                }
            default:
                Debug.LogError("该协议不存在");
                break;
        }

        return true;
    }
}
