using System;

/// <summary>
/// One cleared stage as the instance list reply gives it (ParseInstance case 1), an element of
/// RoleInfo.m_instances. A struct, because that reply writes the array elements in place.
/// </summary>
public struct PassedInstanceInfo
{
	public ushort instanceId;
	public ushort chapterId;
}
