using System.IO;

// The tests' way of giving start/ its input: commands separated by ';', as lines of standard input.
static class play {
	internal static string run(string commands) {
		StringWriter output = new StringWriter();
		runner.run(new StringReader(commands.Replace(';', '\n')), output);
		return output.ToString();
	}
}
