/*
 * Holds a secret-zone drop row that inherits every field and tag of ItemDropLibraryExConf.
 */
using ProtoBuf;
namespace StaticData
{
	[ProtoContract]
	public class SecretZoneDropConf : ItemDropLibraryExConf
	{
	}
}
