using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Dorvimex.Core.Libraries;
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

        private static readonly object s_lock = new object();
        private static bool s_inited = false;

        /// <summary>
        /// Fills the tables (once).
        /// </summary>
        public static void Initialize()
        {
            lock (s_lock)
            {
                if (s_inited)
                {
                    return;
                }

                List<Type> types = new List<Type>(typeof(OperationClient).Assembly.GetTypes());
                types.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));

                foreach (Type type in types)
                {
                    if (type.IsAbstract || type.ContainsGenericParameters)
                    {
                        continue;
                    }

                    string register = null;
                    if (typeof(RequestBase).IsAssignableFrom(type))
                    {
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

                    try
                    {
                        typeof(OperationClient).GetMethod(register, BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type).Invoke(null, null);
                    }
                    catch (Exception e)
                    {
                        Exception inner = (e is TargetInvocationException && e.InnerException != null) ? e.InnerException : e;
                        DorvimexLogger.LogError("OperationClient: cannot register " + type.FullName + ": " + inner.Message);
                    }
                }

                s_inited = true;
            }
        }

        private static void RegisterRequest<T>() where T : RequestBase
        {
            byte code = ((T)RuntimeHelpers.GetUninitializedObject(typeof(T))).Code;
            if (CheckFree(RequestSerializerTable, code, typeof(T)))
            {
                RequestSerializerTable[code] = request => OperationBase.Serialize<T>(request);
            }
        }

        private static void RegisterResponse<T>() where T : ResponseBase
        {
            byte code = ((T)RuntimeHelpers.GetUninitializedObject(typeof(T))).Code;
            if (CheckFree(ResponseDeserializerTable, code, typeof(T)))
            {
                ResponseDeserializerTable[code] = data => OperationBase.Deserialize<T>(data);
            }
        }

        private static void RegisterEvent<T>() where T : EventBase
        {
            byte code = ((T)RuntimeHelpers.GetUninitializedObject(typeof(T))).Code;
            if (CheckFree(EventDesrializerTable, code, typeof(T)))
            {
                EventDesrializerTable[code] = data => OperationBase.Deserialize<T>(data);
            }
        }

        /// <summary>
        /// Whether no class holds this code yet (the first class by name keeps it).
        /// </summary>
        private static bool CheckFree<TValue>(Dictionary<byte, TValue> table, byte code, Type type)
        {
            if (table.ContainsKey(code))
            {
                DorvimexLogger.LogWarning(string.Format("OperationClient: {0} has the code {1} of another {2}; it is not registered", type.FullName, code, type.BaseType.Name));
                return false;
            }
            return true;
        }
    }
}
