using System;

/// <summary>
/// Sale activity config, one per heroActivity/saleActivity element of Activity.xml (ActivityConfigManager.Load):
/// the common activity fields and a price.
/// </summary>
public class HeroActivityConf : ActivityConf
{
	public ushort[] priceType;
	public ushort[] priceNum;
}
