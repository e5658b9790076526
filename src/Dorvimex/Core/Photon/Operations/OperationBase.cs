/*
 * Base type for protobuf-net messages passed as Photon parameters, with helpers that turn a
 * message into a Base64 string and back. Both helpers log any exception and then return an empty
 * string or a default value. Callers therefore see a failure only through the value they get back.
 */
using System;

using System.IO;
using ProtoBuf;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Core.Photon.Operations
{
    [ProtoContract]
    public abstract class OperationBase
    {
        /// <summary>
        /// Current operation id
        /// </summary>
        [ProtoMember(10)]
        public int operationId = -2147483648;
        public static readonly int OperationMaxLength = 32000;

        /// <summary>
        /// Photon parameter keys of an operation: its id (int), its Base64 data part (string),
        /// the part number (int) and whether it is the last part (bool)
        /// </summary>
        public const byte OperationIdKey = 1;
        public const byte DataKey = 2;
        public const byte PartKey = 3;
        public const byte IsLastPartKey = 4;

        protected OperationBase()
        {
        }

        public static string Serialize<T>( OperationBase obj ) where T:OperationBase
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                // The cast requires obj to be a T; a mismatch throws InvalidCastException, which
                // is caught and turned into an empty string.
                Serializer.Serialize<T>(ms, (T)obj);
                string str = System.Convert.ToBase64String(ms.ToArray());
                return str ?? string.Empty;
            }
            catch( Exception e )
            {
                DorvimexLogger.LogError("Serialize Error = " + e.Message);
                return string.Empty;
            }
            
        }

        public static T Deserialize<T>(string str)
        {
            try
            {
                // Null input returns default(T) without logging; malformed Base64 throws
                // FormatException inside the try and also ends as default(T).
                if (str == null)
                {
                    return default(T);
                }
                byte[] b = Convert.FromBase64String(str);
                MemoryStream stream = new MemoryStream(b);

                T obj = Serializer.Deserialize<T>(stream);
                return obj;
            }
            catch( Exception e )
            {
                DorvimexLogger.LogError("Deserialize Error = " + e.Message);
                return default(T);
            }

        }
    }
}
