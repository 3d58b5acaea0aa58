/*
 * Declares one contract for JSON values that acts as both a list and an ordered dictionary, so
 * arrays and objects can be used the same way. Implementers report the kind of value through the
 * Is checks and GetJsonType, read and write scalars through the Get and Set pairs, test a key or
 * index with IsExistProperty, and produce text with Serialize.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace aeJson
{
    /// <summary>
    /// JSONデータインターフェイス.
    /// ArrayとObjectの使い方を統一化(してみる).
    /// </summary>
    /// <remarks>
    /// <see cref="IList"/>
    /// <see cref="IDictionary"/>
    /// </remarks>
    public interface aeJsonDataInterface : IList, IOrderedDictionary
    {
        bool IsArray();
        bool IsBool();
        bool IsDouble();
        bool IsInt();
        bool IsLong();
        bool IsObject();
        bool IsString();

        bool GetBool();
        double GetDouble();
        int GetInt();
        aeJsonData.eType GetJsonType();
        long GetLong();
        string GetString();
        
        bool IsExistProperty( string property );
        bool IsExistProperty( int property );
        
        void SetBool( bool val );
        void SetDouble( double val );
        void SetInt( int val );
        void SetJsonType( aeJsonData.eType type );
        void SetLong( long val );
        void SetString( string val );

        string Serialize();
    }
}
