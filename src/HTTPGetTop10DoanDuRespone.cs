using System.Collections.Generic;

/// <summary>
/// The Doan Du ranking: the top players by count, first place first.
/// </summary>
public class HTTPGetTop10DoanDuRespone
{
    public HTTPGetTop10DoanDuRespone()
    {
    }

    public List<TopDoanDuUser> UserList { get; set; }

    public HTTP_ERROR_CODE ErrorCode { get; set; }

    public string ErrorMsg { get; set; }

    public class TopDoanDuUser
    {
        public TopDoanDuUser()
        {
        }

        public string DisplayName { get; set; }

        public int DoanDuCount { get; set; }
    }
}
