// Stand-in for Firebase Analytics (Firebase.Analytics): a parameter keeps its name and value; nothing is sent.
namespace Firebase.Analytics
{
    public class Parameter
    {
        /// <summary>
        /// Only the string overload here; Firebase also takes long and double values.
        /// </summary>
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        internal string Name { get; private set; }
        internal object Value { get; private set; }
    }
}
