using System;

/// <summary>
/// Shop item config, one per CommonConf/Shop element of shopConf.xml (ShopConfigManager.Load).
/// </summary>
public class ShopConf
{
	public ushort itemId;
	public float money;
	public uint diamond;
	public byte label;
	public uint coolingtime;
	public string paycode;
}
