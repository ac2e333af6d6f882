using System;
using UnityEngine;

namespace StringExt
{
	public static class StringExtension
	{
		//to append a parameter to any URL string
		public static string AppendQueryString(this string url, string key,string value, bool doNotEscape = false)
		{
			//if there already is a '?' in the url then we'll have 
			//to tack ours on with a '&' instead, otherwise, its safe to use '?'
			
			if(url.IndexOf('?') != -1)
				url += "&";
			else
				url += "?";
			
			// Key and value go in unescaped here, so an & or = inside them splits the pair.
			if(doNotEscape)
				url += key + "=" + value;
			else
				url += WWW.EscapeURL(key) + "=" + WWW.EscapeURL(value);
			
			return url;
		}
		
		//get a query value back
		public static string GetQueryStringValue(this string url, string key)
		{
			//find the key=...
			int idx = url.IndexOf(key + "=");
			while(idx > 0 && url[idx-1] != '?' && url[idx-1] != '&')
				idx = url.IndexOf(key + "=", idx + 1);
			
			// Returns the raw text after the first parameter named key without unescaping it; e.g. "a?k=5&b=2"
			// with "k" gives "5". Null means the key was not found.
			if(idx != -1)
			{
				//get to the end of the key=
				idx += key.Length + 1;
				
				//then pull out the value text
				int endIdx = url.IndexOf("&", idx);
				if(endIdx == -1)
					return url.Substring(idx);
				
				return url.Substring(idx, endIdx-idx);
			}
			return null;
		}
	}
}
