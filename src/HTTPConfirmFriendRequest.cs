/// <summary>
/// Request data with account id, token, friend id, mail id and an Accepted flag. Each property
/// passes straight through to its own field, so values default to 0, null and false until set.
/// </summary>
public class HTTPConfirmFriendRequest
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

	int mailId;
	public int MailId
	{ 
		get { return mailId; } 
		set { mailId = value; }
	}

	bool accepted;
	public bool Accepted
	{ 
		get { return accepted; } 
		set { accepted = value; }
	}
}
