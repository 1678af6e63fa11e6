using System;

/// <summary>
/// Announcement config, one per announce element of Announcement.xml (AnnouncementConfigManager.Load).
/// </summary>
public class AnnouncementConf
{
	public int ID;
	public int Type;
	public int PopupNum;
	/// <summary>
	/// Dates as yyyyMMdd numbers, e.g. 20150301.
	/// </summary>
	public int StartTime;
	public int FinishTime;
	public string Title;
	public string Desc;
}
