/// <summary>
/// A platform friend who also plays the game.
/// </summary>
public class TGamePlayerInfo
{
	public string platformId = string.Empty;
	public ulong charId;
	public string name = string.Empty;
	public uint offlineTime;
	public ushort heroId;
	public uint Value;
	public byte isStamina;
	public ulong totalStar;
	public uint endlessInstanceMaxScore;
}
