/// <summary>
/// A hero dropped by a stage (Reward lists them; nothing fills the list yet).
/// </summary>
public class InstanceRewardPet
{
}
