using System;

/// <summary>
/// One monster of a stage (InstanceConf.monsters). A struct: InstanceConfigManager fills the array
/// elements in place without new.
/// </summary>
public struct EnemyMonsterConf
{
	public ushort id;
	public byte level;
	public float stepLimit;
}
