using System;

/// <summary>
/// Mail text config, one per Mail element of MailConf.xml (MailConfigManager.Load).
/// </summary>
public class MailConf
{
	public ushort mailId;
	public string strContent;
	public byte mailType;
	public byte Type;
	public uint mailNumber;
}
