/*
 * Reads text commands from standard input after StartGame.Setup has built the game with the save
 * folder given as the first argument ("save" when none), and turns each into a Driver call or an
 * EngineHost pause. The loop ends on quit, at end of input, or once the game asks to quit. An
 * exception from a command is printed and the loop goes on.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start program: `dotnet run --project start [saveFolder]`, then commands on standard input, one a line.
public static class Program
{
	const string Help = @"tap NAME             press, then release, on the named object (names as show prints them)
drag NAME NAME ...   press on the first, move through the others, release
press LABEL          click the GUI button or toggle drawn with that text
click X Y            click a screen point (pixels from the top-left, as show prints places)
key KEY              Escape, Space or LeftArrow: down one frame, up the next
answer yes|no|ok     answer the open dialog
pause on|off         the application loses or regains the screen (OnApplicationPause)
wait SECONDS         run the frames for that long
show                 scene, visible sprites and texts, the last frame's GUI, the open dialog
help                 this list
quit                 end";

	public static int Main(string[] args)
	{
		StartGame.Setup(args.Length > 0 ? args[0] : "save");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with '#' are skipped, so a script can carry its own
			// comments.
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			// Echoing only piped input makes a script's output show each command above its result.
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line.Trim());
			// rest keeps its inner spaces, so tap, press and key get the whole argument text.
			string rest = line.Trim().Substring(w[0].Length).Trim();
			try
			{
				switch (w[0])
				{
					case "tap": Driver.Tap(rest); break;
					case "drag": Driver.Drag(rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); break;
					case "press": Driver.Press(rest); break;
					// A missing coordinate throws IndexOutOfRangeException, which the catch below
					// prints as an error.
					case "click": Driver.Click(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
					case "key": Driver.Key(rest); break;
					case "answer": Driver.Answer(rest); break;
					// Any argument but "off", even none, pauses.
					case "pause": EngineHost.Pause(rest != "off"); break;
					case "wait": Driver.Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
					case "show": Console.Write(Driver.Show()); break;
					case "help": Console.WriteLine(Help); break;
					case "quit": return 0;
					default: Console.WriteLine("unknown command; try help"); break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}
}
