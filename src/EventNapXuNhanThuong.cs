/*
 * Plain data holder for a timed event: start and end times, a name, a MinScoin integer and a
 * reward list, all null or default until assigned.
 */
using System;
using System.Collections.Generic;

public class EventNapXuNhanThuong
{
	public EventNapXuNhanThuong()
	{
	}
	public DateTime startTime { get; set; }
	public DateTime endTime{ get; set; }
	public string EventName { get; set; }
	public int MinScoin{get; set;}
	public List<HTTPDanhSachPhanThuongResponse.PhanThuong> listPhanThuong {get;set;}
}
