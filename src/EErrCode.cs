/// <summary>
/// Resource updater errors (ResourceUpdater.mErrCode; 65536 is no error).
/// </summary>
public enum EErrCode
{
	E_DLRES = 1,	//download failed
	E_IntiRes = 2,	//init failed
}
