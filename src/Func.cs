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
	        for (var i = start; i > lineStart; i--)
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
	            if (i == lineStart+1)
	            {
	                result.AppendLine(txt.Substring(lineStart,start+1-lineStart));
	                lineStart = start+1;
	            }
	        }
	        start = Mathf.Min(lineLength+lineStart, txt.Length)-1;
	    }
	    return result.ToString();
	}
}
