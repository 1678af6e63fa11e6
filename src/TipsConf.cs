using System;

/// <summary>
/// Tip text config, one per Tips element of TipsConf.xml (TipsConfigManager.LoadTipsConf).
/// </summary>
public class TipsConf
{
	public ushort id;
	public byte TipsType;
	public string TipsInfo;
}
