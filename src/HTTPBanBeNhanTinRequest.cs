/// <summary>
/// Request data holding an account id, token, friend id and text content; each property reads and
/// writes its own field with no checks, so unset values stay 0 or null.
/// </summary>
public class HTTPBanBeNhanTinRequest
{
	private int _Aid;
	public int Aid
	{ 
		get { return _Aid; } 
		set { _Aid = value; }
	}

	string token;
	public string Token 
	{ 
		get { return token; } 
		set { token = value; }
	}

	int friendId;
	public int FriendId
	{ 
		get { return friendId; } 
		set { friendId = value; }
	}

	string content;
	public string Content
	{ 
		get { return content; } 
		set { content = value; }
	}
}
