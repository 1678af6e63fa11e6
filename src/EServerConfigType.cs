/// <summary>
/// Kind of an update resource (VerInfo.type), by file extension.
/// </summary>
public enum EServerConfigType
{
	E_Scene = 1,	//.unity3d
	E_Xml = 2,	//.xml
	E_Bin = 3,	//.bin
}
