/*
 * Member and alliance records for HacMocNhai. A ThanhVienHacMocNhai entry records one joined
 * member: level, rank, HacMocLenh spent and join time. HacMocNhaiLienMinhDoc groups an alliance's
 * wave progress, its HacMocLenh, its member list and its battle entries. Those battle entries
 * reuse the nested battle type from HTTPHacMocNhaiBattleResponse.
 */
using System;
using System.Collections.Generic;

public class ThanhVienHacMocNhai
{
    public int Aid { get; set; }
    public string Name { get; set; }
    public string NVDaiDien{ get; set; }
    public int Level { get; set; }
    public int LuanKiemHang{ get; set; }
    public int HacMocLenhUsed { get; set; }
    public DateTime ThoiGianThamGia { get; set; }
}

public class HacMocNhaiLienMinhDoc
{
    /// <summary>
    /// The constructor sets every counter to zero, the name to an empty string and both lists to
    /// new empty lists. Callers can then add members or battles right away without null checks.
    /// </summary>
    public HacMocNhaiLienMinhDoc(int id)
    {
        Id = id;
        Wave = 0;
        BestWave = 0;
        Battle = new List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle>();

        HacMocLenh = 0;
        Level = 0;
        SoLuongThanhVien = 0;
        Name = string.Empty;
        ThanhVienThamGia = new List<ThanhVienHacMocNhai>(); 
    }
    
    public int Id { get; set; }
    public string Name { get; set; }
    public int Wave { get; set; }
    public int BestWave { get; set; }
    public int HacMocLenh { get; set; }
    public int Level { get; set; }
    public int SoLuongThanhVien { get; set; }
    public List<ThanhVienHacMocNhai> ThanhVienThamGia { get; set; }
    public List<HTTPHacMocNhaiBattleResponse.HTTPHacMocNhaiBattle> Battle { get; set; }
}
