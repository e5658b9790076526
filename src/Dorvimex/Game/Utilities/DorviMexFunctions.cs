/*
 * Static helpers that convert integer lists to and from a dot-delimited string and flatten an
 * object graph into Firebase Analytics parameters. ObjectToParamArray seeds an empty list and lets
 * the recursive PutParamToList walk lists, dictionaries and fields, adding one parameter per
 * primitive, string or enum field under a path-style name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using Firebase.Analytics;

namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// Contains some useful functions for global usage
	/// </summary>
	public class DorviMexFunctions
	{
        public DorviMexFunctions() {
        }
		
        /// <summary>
        /// Wraps every number in dots, so [3, 7] becomes ".3.7." and an empty list becomes ".";
        /// ParseStringToIntList reads this form back.
        /// </summary>
        public static string ParseIntListToString(List<int> cards)
        {
            string output = ".";
            for (int i = 0; i < cards.Count; i++)
            {
                output += cards[i];
                output += ".";
            }

            return output;
        }

        public static List<int> ParseStringToIntList(string str)
        {
            //parse list
            List<int> output = new List<int>();
            
            if (str == null || str == string.Empty)
            {
                return output;
            }

            // Leading and trailing dots, spaces and single quotes are trimmed, so ".3.7." becomes
            // "3.7" before splitting, and "." alone yields an empty list.
            char[] split = new char[]{'.', ' ', '\''};
            str = str.Trim(split);
            if (str == string.Empty)
            {
                return output;
            }
            string[] slotStrings = str.Split('.');
            for (int i = 0; i < slotStrings.Length; i++)
            {
                // Each piece must be an integer: a doubled dot such as "3..7" leaves an empty
                // piece, and int.Parse throws FormatException.
                output.Add(int.Parse(slotStrings[i]));
            }

            return output;
        }
        
        //Object --> Parameter[]
        public static Parameter[] ObjectToParamArray(object obj)
        {
            List<Firebase.Analytics.Parameter> paramArray = new List<Firebase.Analytics.Parameter>();
            PutParamToList(paramArray, obj);
            return paramArray.ToArray();
        }
        
        /// <summary>
        /// arrayInfo is the path built so far; list items append [index], dictionary values append
        /// [key], and fields append .name, giving keys like "items[0].id" for a field id inside the
        /// first element of a field items.
        /// </summary>
        private static void PutParamToList(List<Firebase.Analytics.Parameter> parameters, object obj, string arrayInfo = "")
        {
            if (obj == null) 
            {
                return;
            }
            
            if (obj is System.Collections.IList)	//array
            {	
                System.Collections.IList myList = (System.Collections.IList)obj;
                for (int i = 0; i < myList.Count; ++i)
                {
                    string tempInfo = string.Format("{0}[{1}]", arrayInfo, i);
                    PutParamToList(parameters, myList[i], tempInfo);
                }
            }
				else if (obj is System.Collections.IDictionary)	//dictionary
            {	
                System.Collections.IDictionary myDict = (System.Collections.IDictionary) obj;
                foreach (System.Collections.DictionaryEntry pair in myDict)
                {
                    string tempInfo = string.Format("{0}[{1}]", arrayInfo, pair.Key);
                    PutParamToList(parameters, pair.Value, tempInfo);
                }
            }
            else
            {
                //Primitive and string
                BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // DeclaredOnly means fields inherited from a base class are not visited, while
                // private fields are included.
                FieldInfo[] myInfo = obj.GetType().GetFields(flags);
                for (int i = 0; i < myInfo.Length; ++i)
                {
                    // Leaf fields become one parameter holding the value's ToString, or an empty
                    // string when null; any other field type is recursed into under its extended
                    // path, and a null value there adds nothing.
                    if (myInfo[i].FieldType.IsPrimitive || myInfo[i].FieldType == typeof(string) || myInfo[i].FieldType.IsEnum)
                    {
                        string keyName = string.Empty;
                        if (arrayInfo != string.Empty)
                        {
                            keyName = string.Format("{0}.{1}", arrayInfo, myInfo[i].Name);
                        } 
                        else 
                        {
                            keyName = myInfo[i].Name;
                        }

                        string value = string.Empty;
                        if (myInfo[i].GetValue(obj) != null) 
                        {
                            value = myInfo[i].GetValue(obj).ToString();
                        }
                        Firebase.Analytics.Parameter parameter = new Firebase.Analytics.Parameter(keyName, value);
                        parameters.Add(parameter);
                    }
                    else
                    {
                        string tempInfo = string.Empty;
                        if (arrayInfo != string.Empty) 
                        {
                            tempInfo = string.Format("{0}.{1}", arrayInfo, myInfo[i].Name);
                        }
                        else 
                        {
                            tempInfo = myInfo[i].Name;
                        }
                        PutParamToList(parameters, myInfo[i].GetValue(obj), tempInfo);
                    }
                }
            }
        }
	}
}
