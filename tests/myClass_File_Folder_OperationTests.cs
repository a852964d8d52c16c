/*
 * Checks the text helpers. GetEncoding must report the code page a file was written in, and the
 * writers must create missing folders, append or overwrite, and round-trip through ReadData.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

public class myClass_File_Folder_OperationTests : IDisposable
{
    private readonly myClass_File_Folder_Operation operation = new myClass_File_Folder_Operation();
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    [Fact]
    public void GetEncoding_TellsTheEncodingsApart()
    {
        // Dispose deletes this folder, so each test must create it: here directly, and in the next
        // test through DataOutput.
        Directory.CreateDirectory(folder);
        string text = "日本語のテキストです。";
        // The code pages are 20127 ASCII, 65001 UTF-8, 932 Shift_JIS, 51932 EUC-JP, 50220
        // ISO-2022-JP and 1200 UTF-16LE. GetBytes writes no byte order mark.
        var samples = new[]
        {
            Tuple.Create(Encoding.ASCII.GetBytes("plain text"), 20127),
            Tuple.Create(Encoding.UTF8.GetBytes(text), 65001),
            Tuple.Create(Encoding.GetEncoding(932).GetBytes(text), 932),
            Tuple.Create(Encoding.GetEncoding(51932).GetBytes(text), 51932),
            Tuple.Create(Encoding.GetEncoding(50220).GetBytes(text), 50220),
            Tuple.Create(Encoding.Unicode.GetBytes("text " + text), 1200),
        };
        foreach (var sample in samples)
        {
            string file = Path.Combine(folder, sample.Item2 + ".txt");
            File.WriteAllBytes(file, sample.Item1);
            Assert.Equal(sample.Item2, operation.GetEncoding(file).CodePage);
        }
    }

    [Fact]
    public void DataOutput_CreatesTheFolder_AppendsOrOverwrites_AndReadDataReadsItBack()
    {
        var writers = new Action<string, bool, StringBuilder>[]
        {
            operation.DataOutput_Shift_jis,
            operation.DataOutput_utf8,
            (file, is_OverWrite, data) => operation.DataOutput(file, is_OverWrite, data, Encoding.GetEncoding(51932)),
        };
        foreach (var write in writers)
        {
            // A new random subfolder per writer guarantees the folder does not exist beforehand.
            // Passing true overwrites and false appends.
            string file = Path.Combine(folder, Path.GetRandomFileName(), "data.txt");
            write(file, true, new StringBuilder("一行目です\n"));
            write(file, false, new StringBuilder("二行目です\n"));
            Assert.Equal(new[] { "一行目です", "二行目です" }, operation.ReadData(file));

            write(file, true, new StringBuilder("上書きです\n"));
            Assert.Equal(new[] { "上書きです" }, operation.ReadData(file));

            // A bare file name lands in the current directory, which checks that a path with no
            // folder part works.
            write("data.txt", true, new StringBuilder("上書きです\n"));
            File.Delete("data.txt");
        }
    }
}
