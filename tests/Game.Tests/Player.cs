using System;
using System.Diagnostics;
using System.IO;

// Plays a scene in the example host, in a process of its own, as a user types the commands.
static class Player
{
	public static string Play(string scene, params string[] commands)
	{
		var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") {
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add(scene);
		using Process host = Process.Start(start);
		host.StandardInput.Write(string.Join("\n", commands) + "\n");
		host.StandardInput.Close();
		string output = host.StandardOutput.ReadToEnd();
		host.WaitForExit();
		return output;
	}

	// The text after each line, in order, must be found after the one before.
	public static void InOrder(string output, params string[] expected)
	{
		int at = 0;
		foreach (string e in expected) {
			int found = output.IndexOf(e, at, StringComparison.Ordinal);
			if (found < 0) throw new Xunit.Sdk.XunitException("'" + e + "' not found in order in:\n" + output);
			at = found + e.Length;
		}
	}
}
