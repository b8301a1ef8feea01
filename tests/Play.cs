using System;
using System.IO;
using System.Linq;

// Drives the example's scenes as a player would: starts a scene and feeds it input lines, keeping what
// the game printed.
public abstract class Play : IDisposable
{
	readonly TextWriter _console = Console.Out;
	readonly StringWriter _output = new StringWriter();

	protected Play()
	{
		Console.SetOut(_output);
	}

	public void Dispose()
	{
		Console.SetOut(_console);
	}

	// Everything printed since the start, or since the last Clear.
	protected string Output { get { return _output.ToString(); } }

	protected void Clear()
	{
		_output.GetStringBuilder().Clear();
	}

	protected void Start(string scene, params string[] lines)
	{
		Host.Start(scene);
		Do(lines);
	}

	protected void Do(params string[] lines)
	{
		foreach (var line in lines)
			Host.Exec(line);
	}

	// What the screen shows now, as the `show` line prints it.
	protected string Shown()
	{
		int at = _output.GetStringBuilder().Length;
		Host.Exec("show");
		return Output.Substring(at);
	}

	protected string[] Errors()
	{
		return Output.Split('\n').Where(l => l.StartsWith("Error:") || l.StartsWith("failed:")).ToArray();
	}
}
