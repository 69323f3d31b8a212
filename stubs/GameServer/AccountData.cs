namespace GameServer
{
    public class AccountData
    {
        public string Name;
        public string Password;
        public ushort PlatformType;
        public ulong RoleId;
    }
}
