/// <summary>
/// An item dropped by a stage (Reward lists them; nothing fills the list yet).
/// </summary>
public class InstanceRewardEquip
{
}
