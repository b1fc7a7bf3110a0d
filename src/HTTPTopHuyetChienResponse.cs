/*
 * HuyetChien leaderboard reply. It holds four MonPhaiInfo lists grouped by NPC level 5 to 8, plus
 * the player's XepHang, a DuDoan value and the error fields.
 */
using System.Collections.Generic;

public class HTTPTopHuyetChienResponse
{
	public HTTPTopHuyetChienResponse()
	{
	}
    
    public class MonPhaiInfo
    {
        public MonPhaiInfo()
        {
            
        }
        public int MonPhaiId { get; set; }
		public string Name { get; set; }
		public int Level { get; set; }
        public int NPCLevel { get; set; }
		public int XepHang { get; set; }
        public int XongQuan { get; set; }
        public int Sao { get; set; }
        public int SoNgayVaoBang { get; set; }
    }
    
    /// <summary>
    /// Each of these four lists is null unless the reply assigns it. Code that reads them should
    /// allow a level with no list.
    /// </summary>
    public List<MonPhaiInfo> topNPCLevel5 { get; set; }
    public List<MonPhaiInfo> topNPCLevel6 { get; set; }
    public List<MonPhaiInfo> topNPCLevel7 { get; set; }
    public List<MonPhaiInfo> topNPCLevel8 { get; set; }
    public int XepHang { get; set; }
    public int DuDoan { get; set; }
    public HTTP_ERROR_CODE ErrorCode { get; set; }
    public string ErrorMsg { get; set; }
}
