using UnityEngine;
using System;
using System.Text;

public class Func : MonoBehaviour {
	
	/// <summary>
	/// Gives null if pRoot has no direct child named pName.
	/// </summary>
	public static GameObject FindChild (GameObject pRoot, string pName) {
		GameObject pRet = null;
		
		Transform pChild = pRoot.transform.FindChild (pName);
		if (pChild != null) pRet = pChild.gameObject;
		
		return pRet;
	}	
	
	public static string BreakText(string txt, int lineLength)
	{
	    StringBuilder result = new StringBuilder();
	    int lineStart=0;
	    int start = lineLength;
	    var exit = false;
	    while (!exit)
	    {
	        // Once the rest fits (with empty txt at once), it is the last line, so empty txt gives one empty line.
	        if (start >= txt.Length)
	        {
	            result.AppendLine(txt.Substring(lineStart));
	            break;
	        }
	        // Back from the limit to the last whitespace; where there is none, forward to the next one.
	        var i = start;
	        while (i > lineStart && !Char.IsWhiteSpace(txt,i))
	            i--;
	        if (i == lineStart)
	            i = start;
	        for (; ; i++)
	        {
	            if (Char.IsWhiteSpace(txt,i))
	            {
	                result.AppendLine(txt.Substring(lineStart,i-lineStart));
	                lineStart = i+1;
	                break;
	            }
	            if (i == txt.Length-1)
	            {
	                result.AppendLine(txt.Substring(lineStart));
	                exit = true;
	                break;
	            }
	        }
	        start = lineLength+lineStart;
	    }
	    return result.ToString();
	}
}
