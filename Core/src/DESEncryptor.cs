using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Core
{
  /// <summary>
  /// Encrypts the strings kept in settings files (passwords, tokens, card numbers) with the BCL's
  /// DES, as Base64 text; Decrypt gives back the original string.
  /// </summary>
  public class DESEncryptor
  {
    protected static readonly byte[] m_Key = Encoding.ASCII.GetBytes( "RaLdA1i0" );
    protected static readonly byte[] m_IV = Encoding.ASCII.GetBytes( "0i1AdLaR" );

    public static string Encrypt( string sPlain )
    {
      if( string.IsNullOrEmpty( sPlain ) )
        return string.Empty;
      using( DES des = DES.Create( ) )
      using( ICryptoTransform ct = des.CreateEncryptor( m_Key, m_IV ) )
      {
        byte[] data = Encoding.UTF8.GetBytes( sPlain );
        return Convert.ToBase64String( ct.TransformFinalBlock( data, 0, data.Length ) );
      }
    }

    public static string Decrypt( string sCipher )
    {
      if( string.IsNullOrEmpty( sCipher ) )
        return string.Empty;
      using( DES des = DES.Create( ) )
      using( ICryptoTransform ct = des.CreateDecryptor( m_Key, m_IV ) )
      {
        byte[] data = Convert.FromBase64String( sCipher );
        return Encoding.UTF8.GetString( ct.TransformFinalBlock( data, 0, data.Length ) );
      }
    }
  }
}
