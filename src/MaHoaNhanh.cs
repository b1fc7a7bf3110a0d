/*
 * Keeps a bool, float, int or long in scrambled form. Set XORs the value with a fixed constant and
 * a key that changes on every Set, stores the result as a long, and records a one-byte checksum of
 * that stored long. Get recomputes the checksum before unscrambling, so a stored value changed
 * outside Set fails. Subclasses supply only the byte, scramble and unscramble steps.
 */
using System;
using System.Text;
using UnityEngine;

#region Class
public class MaHoaBool : MaHoaNhanh<bool>
{
	public MaHoaBool () { Set ( false ); }
	public MaHoaBool ( bool b ) { Set ( b ); }
	// ma hoa d? li?u g?c thành d?ng byte[]
	protected sealed override byte [] GetBytes ( bool n )
	{
		return BitConverter .GetBytes ( n );
	}
	// Gi?i mã
	protected sealed override bool Crypto_Get ( long n )
	{
		// Any unscrambled value other than 1 reads as false.
		return ( n ^ 0x12345678 ^ tick ) == 1;
	}
	// Mã hóa
	protected sealed override long Crypto_Set ( bool n )
	{
		return ( n ? 1L : 0 ) ^ 0x12345678 ^ tick;
	}
}

public class MaHoaFloat : MaHoaNhanh<float>
{
	public MaHoaFloat () { Set ( 0.0f ); }
	public MaHoaFloat ( float n ) { Set ( n ); }
	
	protected sealed override byte [] GetBytes ( float n )
	{
		return BitConverter .GetBytes ( n );
	}

	protected sealed override float Crypto_Get ( long n )
	{
		byte[] tn0 = BitConverter.GetBytes(n);
		byte[] tn1 = BitConverter.GetBytes(tick);
		for( int i = 0; i < tn0.Length; i ++)
		{
			// All eight bytes of the stored long are XORed, but on little-endian platforms
			// ToSingle reads only the first four, which are the ones Crypto_Set scrambled.
			tn0[i] = (byte)(tn0[i] ^ 18 ^ tn1[i]);
		}
		return BitConverter.ToSingle(tn0, 0);
	}
	// Mã hóa
	protected sealed override long Crypto_Set ( float t )
	{
		byte[] tb = BitConverter.GetBytes(t);
		byte[] tb1 = BitConverter.GetBytes(tick);
		
		for(int i = 0; i < tb.Length; i ++)
		{
			tb[i] = (byte)(tb[i] ^ 18 ^ tb1[i]);
		}
		return (long)BitConverter.ToInt32(tb, 0);
	}
}

public class MaHoaInt : MaHoaNhanh<int>
{
	public MaHoaInt () { Set ( 0 ); }
	public MaHoaInt ( int n ) { Set ( n ); }

	protected override int Crypto_Get ( long n )
	{
		// Masking to the low 32 bits before the cast drops the high bits of tick and of the
		// sign-extended stored long.
		return ( int ) ( ( n ^ 0x12345678 ^ tick ) & 0xFFFFFFFF );
	}
	
	protected override long Crypto_Set ( int t )
	{
		return ( t ^ 0x12345678 ^ ( int)( tick & 0xFFFFFFFF ) );
	}

	protected sealed override byte [] GetBytes ( int n )
	{
		return BitConverter .GetBytes ( n );
	}
}

public class MaHoaLong : MaHoaNhanh<long>
{
	public MaHoaLong () { Set ( 0 ); }
	public MaHoaLong ( long n ) { Set ( n ); }

	protected sealed override byte [] GetBytes ( long n )
	{
		return BitConverter .GetBytes ( n );
	}

	protected override long Crypto_Get ( long n )
	{
		return n ^ 0x12345678 ^ tick;
	}
	
	protected override long Crypto_Set ( long t )
	{
		return t ^ 0x12345678 ^ tick;
	}
}

public class MaHoaNhanh<T>
{
	// Dữ liệu chính là 1 con số, mã hóa thế nào cũng là con số
	protected long mValue ;
	// Checksum. Tổng các byte của giá trị chính
	private byte LRC ;
	protected long tick ;

	public MaHoaNhanh () 
	{ 
	}

	// Giải mã
	protected virtual T Crypto_Get ( long n )
	{
		return default ( T );
	}

	// Mã hóa
	protected virtual long Crypto_Set ( T t )
	{ 
		return 0; 
	}

	// Mã hóa dữ liệu gốc thành dạng byte []
	protected virtual byte [] GetBytes ( T n )
	{ 
		return null; 
	}

	/// <summary>
	/// Adds the eight bytes modulo 256 and returns the two's complement of the sum. A byte sum of 5
	/// gives (5 ^ 255) + 1 = 251, and a sum of 0 gives 256, which the byte cast turns back into 0.
	/// </summary>
	private byte GetChecksum ( long n )
	{
		byte byReturn = 0;
		byte [] by = BitConverter .GetBytes ( n );
		for ( int i=0, l=by .Length; i < l; i++ )
		{
			byReturn += by [i];
			byReturn &= 0xFF;
		}

		byReturn = ( byte ) ( ( byReturn ^ 0xFF ) + 1 );
		byReturn &= 0xFF;
		return byReturn;
	}

	// Lấy giá trị sau khi giải mã
	public T Get ( )
	{
		byte byCheck = GetChecksum ( this .mValue );
		if ( byCheck != this .LRC )
		{
			// The value is reset before throwing, so the checksum matches again and later Get
			// calls return the default.
			Set ( default ( T ) );
			throw new Exception ( "Failed checksum data!!" );
		}
		
		return Crypto_Get (this .mValue );
	}

	// Đưa giá trị vào để mã hóa
	public void Set ( T t )
	{
		// The key is XORed with the current clock ticks on every Set, so the same value is stored
		// differently each time.
		this.tick ^= ( System.DateTime .Now .Ticks );
		this .mValue = Crypto_Set ( t );
		this .LRC = GetChecksum ( this .mValue );
	}

	public void DebugPrint ( )
	{
		Debug .Log ( mValue + " : " + LRC );
	}
}
#endregion Class
