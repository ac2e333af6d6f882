using UnityEngine;
using System;
using System.Text;

public class Func : MonoBehaviour {
	
	/// <summary>
	/// Throws if pRoot has no direct child named pName, because FindChild gives null before
	/// .gameObject is read.
	/// </summary>
	public static GameObject FindChild (GameObject pRoot, string pName) {
		GameObject pRet = null;
		
		pRet = pRoot.transform.FindChild (pName).gameObject;
		
		return pRet;
	}	
	
	public static string BreakText(string txt, int lineLength)
	{
	    StringBuilder result = new StringBuilder();
	    int lineStart=0;
	    int start = Mathf.Min(lineLength, txt.Length)-1;
	    var exit = false;
	    while (!exit)
	    {
	        // With empty txt, start is -1 and lands here at once, so the result is one empty line.
	        if (start <= lineStart)
	        {
	            result.AppendLine(txt.Substring(lineStart));
	            break;
	        }
	        for (var i = start; i > lineStart; i++)
	        {
	            if (Char.IsWhiteSpace(txt,i))
	            {
	                result.AppendLine(txt.Substring(lineStart,i-lineStart));
	                // lineStart stays on the whitespace, so the next line starts with that
	                // character.
	                lineStart = i;
	                break;
	            }
	            if (i == txt.Length-1)
	            {
	                result.AppendLine(txt.Substring(lineStart));
	                exit = true;
	                break;
	            }
	        }
	        start = Mathf.Min(lineLength+lineStart, txt.Length)-1;
	    }
	    return result.ToString();
	}
}
