/// <summary>
/// Request payload that sends an eight-slot DoiHinh layout with Aid, Token and a SwapTrangbi flag.
/// The nested doihinh object is created with the request, so callers can set its slots directly.
/// </summary>
public class HTTPSetDoiHinhRequest
{
	/// <summary>
	/// Holds eight int IDs, one per slot. All start at 0, and nothing here tells an empty slot
	/// apart from an ID of 0 or checks for duplicates across slots.
	/// </summary>
	public class doihinh{
		
		private  int slot1;
    	private  int slot2;
    	private  int slot3;
    	private  int slot4;
    	private  int slot5;
    	private  int slot6;
    	private  int slot7;
    	private  int slot8;
		
    	public doihinh()
		{
		}	
		
		public int Slot1_ID { get {return slot1;} set {slot1 = value;}}
		public int Slot2_ID { get {return slot2;} set {slot2 = value;}}
		public int Slot3_ID { get {return slot3;} set {slot3 = value;}}
		public int Slot4_ID { get {return slot4;} set {slot4 = value;}}
		public int Slot5_ID { get {return slot5;} set {slot5 = value;}}
		public int Slot6_ID { get {return slot6;} set {slot6 = value;}}
		public int Slot7_ID { get {return slot7;} set {slot7 = value;}}
		public int Slot8_ID { get {return slot8;} set {slot8 = value;}}	

	}
		
	private int aid;
	private string token = string.Empty;
	/// <summary>
	/// Created eagerly, so DoiHinh is non-null on a new request. The setter can still replace it
	/// with null.
	/// </summary>
	private doihinh dh = new doihinh();
	
	/// <summary>
	/// Defaults to false, so the request leaves SwapTrangbi off unless a caller sets it.
	/// </summary>
	private bool swapTrangbi = false;
	
	public HTTPSetDoiHinhRequest()
	{
	}
	
	public int Aid {get{return aid;} set{aid = value;}}
	public bool SwapTrangbi {get{return swapTrangbi;} set{swapTrangbi = value;}}
	public string Token 		{get{return token;} set{token = value;}}
	public doihinh DoiHinh		{get{return dh;} set{dh = value;}}
}
