/// <summary>
/// Sub-commands of the task messages (ParseTask).
/// </summary>
public enum ECL_COMMIT_TASK : byte
{
	T2C_GIVE_ACHIEVE_REQ = 1,
	T2C_ADD_ACHIEVE_NTF = 2,
	T2C_INITTASK_REQ = 3,
	T2C_CHANGETASK_NTF = 4,
	T2C_NEWTASK_NTF = 5,
	T2C_COMMITTASK_RET = 6,
	T2C_ACTIVITY_INFO_REQ = 7,
	T2C_ACTIVITY_READ_RET = 8,
}
