namespace GameServer
{
    public class LineData
    {
        public int Id;
        public string Name;
    }
}
