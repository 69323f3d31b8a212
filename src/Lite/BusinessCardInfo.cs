/*
 * Holds the player fields shown on a business card; CloneSelf copies all six properties into a new
 * instance.
 */
using Protocols;

public class BusinessCardInfo
{
	public ulong RoleId { get; set; }

	public bool IsVIP { get; set; }

	public int Level { get; set; }

	public string RoleName { get; set; }

	public ESex Sex { get; set; }

	public int VIPLevel { get; set; }

	public BusinessCardInfo CloneSelf()
	{
		var info = new BusinessCardInfo
		{
			RoleId = RoleId,
			IsVIP = IsVIP,
			Level = Level,
			RoleName = RoleName,
			Sex = Sex,
			VIPLevel = VIPLevel
		};

		return info;
	}
}
