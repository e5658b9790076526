/*
 * Builds three lookup tables from operation code to serializer or deserializer by scanning the
 * assembly for concrete request, response and event classes. Initialize sends each class to the
 * generic Register method that fits it, and that method stores a delegate calling
 * OperationBase.Serialize or Deserialize with the class as type argument. Callers must run
 * Initialize before reading the tables, which stay empty until then.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.PhotonClient.Operations
{
    /// <summary>
    /// The serializers of the operations the client exchanges with the game server, by operation code:
    /// requests are written and responses and events read as Base64 protobuf-net text
    /// (OperationBase.Serialize / Deserialize). The tables are filled from every concrete request,
    /// response and event class of the game, keyed by its Code.
    /// </summary>
    public static class OperationClient
    {
        public static readonly Dictionary<byte, Func<RequestBase, string>> RequestSerializerTable = new Dictionary<byte, Func<RequestBase, string>>();
        public static readonly Dictionary<byte, Func<string, ResponseBase>> ResponseDeserializerTable = new Dictionary<byte, Func<string, ResponseBase>>();
        public static readonly Dictionary<byte, Func<string, EventBase>> EventDesrializerTable = new Dictionary<byte, Func<string, EventBase>>();

        private static bool s_inited = false;

        /// <summary>
        /// Fills the tables (once).
        /// </summary>
        public static void Initialize()
        {
            if (s_inited)
            {
                return;
            }

            foreach (Type type in typeof(OperationClient).Assembly.GetTypes())
            {
                if (type.IsAbstract || type.ContainsGenericParameters)
                {
                    continue;
                }

                string register = null;
                if (typeof(RequestBase).IsAssignableFrom(type))
                {
                    // The checks run in this order, so a class that matches more than one base is
                    // registered only under the first one it matches.
                    register = "RegisterRequest";
                }
                else if (typeof(ResponseBase).IsAssignableFrom(type))
                {
                    register = "RegisterResponse";
                }
                else if (typeof(EventBase).IsAssignableFrom(type))
                {
                    register = "RegisterEvent";
                }
                else
                {
                    continue;
                }

                typeof(OperationClient).GetMethod(register, BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type).Invoke(null, null);
            }

            // The flag is set only after the loop ends. If the scan throws, the tables are left
            // partly filled and the next call scans again, overwriting entries by key instead of
            // failing on duplicates.
            s_inited = true;
        }

        private static void RegisterRequest<T>() where T : RequestBase
        {
            // GetUninitializedObject runs no constructor and no field initializer, so Code must
            // give the right value on a blank object. Two classes with the same Code overwrite
            // each other, and the one that comes later in GetTypes order wins.
            byte code = ((T)RuntimeHelpers.GetUninitializedObject(typeof(T))).Code;
            RequestSerializerTable[code] = request => OperationBase.Serialize<T>(request);
        }

        private static void RegisterResponse<T>() where T : ResponseBase
        {
            byte code = ((T)RuntimeHelpers.GetUninitializedObject(typeof(T))).Code;
            ResponseDeserializerTable[code] = data => OperationBase.Deserialize<T>(data);
        }

        private static void RegisterEvent<T>() where T : EventBase
        {
            byte code = ((T)RuntimeHelpers.GetUninitializedObject(typeof(T))).Code;
            EventDesrializerTable[code] = data => OperationBase.Deserialize<T>(data);
        }
    }
}
