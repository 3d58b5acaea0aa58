/*
 * Converts between integers and byte arrays of a chosen length in either byte order, and between
 * strings and UTF-8 bytes. Encoding takes each byte by shifting the value right in 8-bit steps.
 * Decoding ORs the bytes back into place. The public entry points only choose which order to use.
 */
using System.Text;

////////////////////////////////////////////////////////////////////////////////
//
//  aeBinary
//
////////////////////////////////////////////////////////////////////////////////
public class aeBinary
{
    /// <summary>
    /// Byte n holds bits 8n to 8n+7 of the value, so 0x1234 with length 2 gives {0x34, 0x12}.
    /// </summary>
    private static byte[] GetEncodeByLittleEndian( int data, int lenght )
    {
        byte[] result = new byte[lenght];

        for( int n = 0; n < lenght; ++n )
        {
            int value = data >> ( n << 3 );
            result[n] = (byte)( value & 0xff );
        }
        return  result;
    }

    /// <summary>
    /// This mirrors the little-endian case: the first byte gets the highest requested byte, so
    /// 0x1234 with length 2 gives {0x12, 0x34}.
    /// </summary>
    private static byte[] GetEncodeByBigEndian( int data, int lenght )
    {
        byte[] result = new byte[lenght];

        for( int n = 0; n < lenght; n++ )
        {
            int value = data >> ( ( lenght - n - 1 ) << 3 );
            result[n] = (byte)( value & 0xff );
        }
        return  result;
    }
    public static byte[] GetEncodeData( int data, int lenght, bool is_little_endian = true )
    {
        if( is_little_endian )
        {
            return GetEncodeByLittleEndian( data, lenght );
        }
        else
        {
            return GetEncodeByBigEndian( data, lenght );
        }
    }

    private static int GetDecodeByLittleEndianToInt( byte[] data, int offset, int lenght )
    {
        int result = 0;

        for( int n = 0; n < lenght; ++n )
        {
            // Indices outside the array are skipped, so a read that runs past either end leaves
            // those bytes as zero and does not throw.
            if( ( offset + n >= 0 ) && ( offset + n < data.Length ) )
            {
                result |= ( data[offset + n] << ( 8 * n ) );
            }
        }
        return  result;
    }

    /// <summary>
    /// The last of the lenght bytes is the least significant, so {0x12, 0x34} at offset 0 with
    /// length 2 decodes to 0x1234.
    /// </summary>
    private static int GetDecodeByBigEndianToInt( byte[] data, int offset, int lenght )
    {
        int result = 0;

        for( int n = 0; n < lenght; n++ )
        {
            if( ( offset + lenght - n - 1 >= 0 ) && ( offset + lenght - n - 1 < data.Length ) )
            {
                result |= ( data[offset + lenght - n - 1] << ( 8 * n ) );
            }
        }
        return  result;
    }

    public static int GetDecodeDataToInt( byte[] data, int offset, int lenght, bool is_little_endian = true )
    {
        if( is_little_endian )
        {
            return GetDecodeByLittleEndianToInt( data, offset, lenght );
        }
        else
        {
            return GetDecodeByBigEndianToInt( data, offset, lenght );
        }
    }

    public static byte[] AddByteList( byte[] src, byte[] copy )
    {
        return  aeUtillity.ArrayMerge<byte>( src, copy );
    }
    public static byte[] ConvertToByte( string text )
    {
        return  UTF8Encoding.UTF8.GetBytes( text );
    }
    public static string ConvertToString( byte[] buf )
    {
        // A null buffer returns null instead of throwing.
        return ( buf != null ) ? UTF8Encoding.UTF8.GetString( buf ) : null;
    }
}
