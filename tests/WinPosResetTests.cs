/*
 * Runs the built WinPosReset program as a separate process on a psm_stt.xml in a temporary folder,
 * then checks its console messages and the files it leaves behind. The constructor copies the
 * program's dll and runtime config next to the settings file, while Run starts it from the system
 * temp folder. Run also checks that the program waits for a key press and exits with code 0.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

public class WinPosResetTests : IDisposable
{
	readonly string dir = Directory.CreateTempSubdirectory("winpos").FullName;

	public WinPosResetTests()
	{
		foreach (string file in new[] { "WinPosReset.dll", "WinPosReset.runtimeconfig.json" })
			File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(dir, file));
	}

	public void Dispose() => Directory.Delete(dir, true);

	string Settings => Path.Combine(dir, "psm_stt.xml");

	// Starts the program in a terminal from another folder, as its user does, and presses a key.
	string Run()
	{
		// Single quotes keep a path containing spaces as one word for the shell that script runs
		// the command in.
		string command = "dotnet '" + Path.Combine(dir, "WinPosReset.dll") + "'";
		// script gives the program a pseudo-terminal; -q keeps script quiet, -e passes on the
		// program's exit code, and the typescript is discarded to /dev/null.
		var start = new ProcessStartInfo("script", new[] { "-qec", command, "/dev/null" })
		{
			WorkingDirectory = Path.GetTempPath(),
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		using var process = Process.Start(start);
		// Reading starts before the waits, so a full output pipe cannot block the program.
		var output = process.StandardOutput.ReadToEndAsync();
		Assert.False(process.WaitForExit(2_000), "the program closed before a key was pressed");
		process.StandardInput.Write("x");
		process.StandardInput.Close();
		bool exited = process.WaitForExit(60_000);
		if (!exited)
			process.Kill(true);
		Assert.True(exited, "the program did not close on a key");
		Assert.Equal(0, process.ExitCode);
		return output.Result;
	}

	[Fact]
	public void ResetsFirstWinPosAndKeepsBackup()
	{
		// Only the first WinPos must be reset, and the backup must match the original text
		// exactly.
		const string original = "<Settings><WinPos>10:20:30:40</WinPos><WinPos>1:2:3:4</WinPos></Settings>";
		File.WriteAllText(Settings, original);

		string output = Run();

		Assert.Contains("Бэкап создан: psm_stt.xml.bak", output);
		Assert.Contains("Тег <WinPos> успешно обновлён на 0:0:0:0", output);
		Assert.Equal(original, File.ReadAllText(Settings + ".bak"));
		Assert.Equal(new[] { "0:0:0:0", "1:2:3:4" }, XDocument.Load(Settings).Root.Elements("WinPos").Select(e => e.Value));
	}

	[Theory]
	[InlineData(null, "Файл psm_stt.xml не найден по пути: ")]
	[InlineData("<Settings><Other /></Settings>", "Элемент <WinPos> не найден в файле.")]
	[InlineData("<Settings>", "Произошла ошибка: ")]
	public void LeavesFileAsItWasWhenItCannotReset(string content, string message)
	{
		if (content != null)
			File.WriteAllText(Settings, content);

		Assert.Contains(message, Run());

		if (content == null)
			Assert.False(File.Exists(Settings));
		else
			Assert.Equal(content, File.ReadAllText(Settings));
	}
}
